using UnityEngine;
using System;

/// <summary>
/// A return point for a gosub: the line number and the name of the program it belongs to.
/// </summary>
[Serializable]
public class gosubEntry
{
    public int lineNumber;
    public string programName = string.Empty;

    /// <summary>
    /// x is the line number, y the program name.
    /// </summary>
    public gosubEntry(int x, string y)
    {
        lineNumber = x; programName = y;
    }
}
