using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The story's variables, stored as strings by name.
/// </summary>
public class varDB : MonoBehaviour
{
    private Dictionary<string, string> db = new Dictionary<string, string>();

    /// <summary>
    /// Gives string.Empty for a variable that was never written.
    /// </summary>
    public string readDB(string key)
    {
        string value;
        return db.TryGetValue(key, out value) ? value : string.Empty;
    }

    public void writeDB(string key, string value)
    {
        db[key] = value;
    }

    public void writeDB(string key, int value)
    {
        writeDB(key, value.ToString());
    }
}
