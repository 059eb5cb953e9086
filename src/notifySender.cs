/*
 * Routes a notification to receivers by object key. sendNotify finds the entry whose key matches
 * obj and calls onNotify on each of its receivers with the command and value. An unknown key sends
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class notifySender : MonoBehaviour {

    [Serializable]
    public class notifyDatabaseEntry
    {
        public string key;

        public List<notifyReceiver> receivers;
    }

    public List<notifyDatabaseEntry> notifiableObjects;

    public notifyDatabaseEntry findMe(string key)
    {
        foreach (var entry in notifiableObjects)
        {
            if (entry.key == key) return entry;
        }
        return null;
    }

    public void sendNotify(string obj, string comm, string value)
    {
        notifyDatabaseEntry d = findMe(obj);
        if (d == null) return;
        
        foreach (var r in d.receivers)
        {
            r.onNotify(comm, value);
        }
    }


	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
