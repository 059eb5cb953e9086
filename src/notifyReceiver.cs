/*
 * Base receiver that maps notification keys to configured actions on the program logistics object.
 * onNotify looks the key up in the notifications list. An enabled entry first stores the passed
 * value in its variable and then, by type, starts a program file, jumps to a label, runs a gosub,
 * resumes or reveals the interface. notifyAccept switches an entry on or off by key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class notifyReceiver : MonoBehaviour {   
    public programLogistics logistics;
    private bool inited = false;

    /// <summary>
    /// Falls back to a programLogistics component on the same GameObject when none is assigned.
    /// </summary>
    protected void initReceiver()
    {
        if (inited) return;
        
        if (logistics == null)
        {
            logistics = GetComponent<programLogistics>();
        }
    }

	[Serializable]
	public class notification
	{
		public string key = "default";
		public bool enabled = false;
		public notifyType type;
		public string variableName;
		public string labelName;
		public string filename;
	}

	public List <notification> notifications;

    void executeNotification(notification n, string value)
    {
        if (n == null) return;

        if (!n.enabled) 
        {
            Debug.LogWarning("Notify '" + n.key + "' not enabled! Ignoring...");
            return;
        }

        // An empty value leaves the variable untouched, so a key can trigger its action without
        // writing memory.
        if (value != string.Empty && logistics != null) logistics.setMemVal(n.variableName, value);

        switch(n.type)
        {
            case (notifyType.setVariable) :
                 break;

            case (notifyType.commandStart) :
                  if (n.filename != string.Empty) 
                  {
                      // The third argument is true only in the gosub case below, which passes no
                      // filename.
                      logistics.notifyCommandHandling(n.filename, string.Empty, false);
                  } else
                  {
                      Debug.LogWarning("No filename specified for '" + n.key + "'");
                  }
                break;

            case (notifyType.commandStartAt) :
                  logistics.notifyCommandHandling(n.filename, n.labelName, false);
                break;

            case (notifyType.commandGosub) : 
                  logistics.notifyCommandHandling(string.Empty, n.labelName, true);
                break;

            case (notifyType.resume) :
                    logistics.resume();
                break;

            case (notifyType.reveal) :
                   // Without an interface, the receiver's own GameObject is activated instead.
                   if (logistics != null && logistics.userInterface != null)
                   {
                       logistics.userInterface.reveal();
                   } else
                   {
                       this.gameObject.SetActive(true);
                   }
                break;

            default:
                Debug.LogWarning("Notification type '" + n.type + "' not yet implemented in receiver.");
                break;
        }
    }

    private notification findMe(string key)
    {
        foreach (var n in notifications)
        {
            if (n.key == key) return n;
        }
        return null;
    }

    virtual public void onNotify(string key, string value)
    {
        initReceiver();

        if (logistics == null) 
        {
            Debug.LogWarning("No program logistics to communicate, ignoring!");
            return;
        }
        
        notification n = findMe(key);

        // Unknown keys are ignored without a warning.
        if (n != null)
        {
             executeNotification(n, value);
        }
    }
    
    public void notifyAccept(string key, int val)
    {
        notification n = findMe(key);
        
        if (n != null) 
        {
            // Only exactly 1 enables the entry; any other value, such as 0 or 2, disables it.
            n.enabled = (val == 1);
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
