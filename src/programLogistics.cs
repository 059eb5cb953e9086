using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The engine: runs a program (a source file read by CSVReader) line by line. A text line waits for
/// resume(); a choice line waits until a choice goes on at its label.
/// </summary>
public class programLogistics : MonoBehaviour
{
    public varDB memory;
    public visualsBase userInterface;
    public audioBase soundHandler;
    public CSVReader reader;
    public notifySender sender;

    public List<gosubEntry> gosubStack = new List<gosubEntry>();

    private List<List<string>> program;
    private string programName = string.Empty;
    private int lineNumber = 0;   // the line that runs next
    private bool waiting = false;
    private bool choosing = false;
    private bool running = false;

	void Start () 
    {
        notifyCommandHandling(string.Empty, string.Empty, false);
	}

    public static string cell(List<string> line, int i)
    {
        return i < line.Count ? line[i] : string.Empty;
    }

    public void setMemVal(string name, string value)
    {
        memory.writeDB(name, value);
    }

    /// <summary>
    /// With gosub, the line that would run next is kept for return first. A non-empty filename, or no
    /// program loaded yet, loads that program; then it runs from the label (empty: the first line).
    /// </summary>
    public void notifyCommandHandling(string filename, string label, bool gosub)
    {
        if (gosub) gosubStack.Add(new gosubEntry(lineNumber, programName));

        if (filename != string.Empty || program == null)
        {
            program = reader.readFile(filename, ref programName);
            if (program == null) return;
        }

        if (goLabel(label)) run();
    }

    /// <summary>
    /// An unknown label gives a warning and ends the program, so nothing runs.
    /// </summary>
    bool goLabel(string label)
    {
        string name = label.Trim();
        lineNumber = name == string.Empty ? 0 : program.FindIndex(l => cell(l, 0).Trim() == "label" && cell(l, 1).Trim() == name);
        if (lineNumber >= 0) return true;

        Debug.LogWarning("Label '" + name + "' not found in '" + programName + "'");
        lineNumber = program.Count;
        return false;
    }

    /// <summary>
    /// Does nothing while a choice is shown.
    /// </summary>
    public void resume()
    {
        if (!choosing) run();
    }

    /// <summary>
    /// Runs lines until one waits or the program ends. Called again from a line that runs (a notify
    /// line's receiver), it only stops the waiting: the loop already running goes on from the
    /// position that call set.
    /// </summary>
    void run()
    {
        waiting = false;
        choosing = false;
        if (running) return;

        running = true;
        while (!waiting && program != null && lineNumber < program.Count)
        {
            runLine(program[lineNumber++]);
        }
        running = false;
    }

    void runLine(List<string> line)
    {
        switch (line[0].Trim())
        {
            case "":
            case "label":
                break;
            case "goto":
                goLabel(cell(line, 1));
                break;
            case "return":
                returnFromGosub();
                break;
            case "text":
                userInterface.showText(line);
                waiting = true;
                break;
            case "choice":
                userInterface.showChoices(line);
                waiting = choosing = true;
                break;
            case "music":
                soundHandler.setMusic(cell(line, 1));
                break;
            case "effect":
                soundHandler.setEffect(cell(line, 1));
                break;
            case "speech":
                soundHandler.setSpeech(cell(line, 1));
                break;
            case "notify":
                sender.sendNotify(cell(line, 1), cell(line, 2), cell(line, 3));
                break;
            case "accept":
                accept(cell(line, 1), cell(line, 2), cell(line, 3));
                break;
            default:
                Debug.LogWarning("Unknown command '" + line[0] + "' in '" + programName + "' line " + lineNumber);
                break;
        }
    }

    void returnFromGosub()
    {
        if (gosubStack.Count == 0)
        {
            Debug.LogWarning("return without gosub in '" + programName + "'");
            return;
        }

        gosubEntry e = gosubStack[gosubStack.Count - 1];
        gosubStack.RemoveAt(gosubStack.Count - 1);
        if (e.programName != programName) program = reader.readFile(e.programName, ref programName);
        lineNumber = e.lineNumber;
    }

    /// <summary>
    /// Has each receiver listed under obj accept the key with value as a number (0 when it is none).
    /// </summary>
    void accept(string obj, string key, string value)
    {
        notifySender.notifyDatabaseEntry d = sender.findMe(obj);
        if (d == null) return;

        int val;
        int.TryParse(value, out val);
        foreach (var r in d.receivers)
        {
            r.notifyAccept(key, val);
        }
    }
}
