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

    public gosubEntry(int lineNumber, string programName)
    {
        this.lineNumber = lineNumber; this.programName = programName;
    }
}
