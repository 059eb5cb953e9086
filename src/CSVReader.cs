/*
 * Turns one text asset into a table of rows by splitting its text on newlines and each row on '|'
 * into cells. Callers pass a program name, or nothing to take the first asset in sourceFiles. The
 * two-argument overload also returns the name of the asset it read, or an empty string when none
 * was found.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour that reads source text files into lines of '|'-separated cells for the interactive novel engine.
/// </summary>
public class CSVReader : MonoBehaviour
{
	// variables
	const char lineDelimiter = '\n';
	const char cellDelimiter = '|';
	public List<TextAsset> sourceFiles;
	public bool outputFileOnDebug = false;

    /// <summary>
    /// Linear search by asset name: the first match wins when names repeat, and null means no asset
    /// matched.
    /// </summary>
    TextAsset findFile(string fileName)
    {
        foreach (var ta in sourceFiles)
        {
            if (ta.name == fileName) return ta;
        }
        return null;
    }

    public List<List<string>> readFile(string programLoad = "")
    {
        string programName = string.Empty;
        return readFile(programLoad, ref programName);
    }

	public List<List<string>> readFile(string programLoad, ref string retProgramName)
	{
        TextAsset tf;

        if (programLoad == string.Empty) 
        {
            tf = sourceFiles.Count > 0 ? sourceFiles[0] : null;
        } else
        {
            tf = findFile(programLoad);
        }

        if (tf == null) 
        {
            Debug.Log ("No Sourcefile specified! Aborting.");
            retProgramName = string.Empty;
            return null;
        }
        
        retProgramName = tf.name;

		List<List<string>> lines = new List<List<string>>();

        // Only '\n' splits rows, so Windows line endings leave a trailing '\r' in the last cell of
        // each row, and a final newline adds a row holding one empty cell.
        string[] lineStrings = tf.text.Split(lineDelimiter);
        foreach (var ls in lineStrings)
        {
            lines.Add(new List<string>(ls.Split(cellDelimiter)));
        }

		if (outputFileOnDebug) 
		{
			foreach(var l in lines)
			{
				string s = string.Empty;
				foreach (var c in l) 
				{
					s += c + "/";
				}

				Debug.Log ("csv line: " + s);
			}
		}

        return lines;
	}

	void Start () 
	{
	}
}
