using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The user interface: a text line's cells build up in the text sets, a choice line's captions show
/// in the choice texts until one is chosen.
/// </summary>
public class visualsBase : MonoBehaviour
{
    public programLogistics logistics;

    [Serializable]
    public class textSet
    {
        public Text text;
        public int buildDelay = 0;   // milliseconds per character; 0 shows the whole cell at once
    }

    public List<textSet> setTexts;
    public List<Text> choiceTexts;

    private List<string> shownLine = new List<string>();
    private float buildStart = 0.0f;
    private bool showWhole = false;
    private bool skipping = false;
    private List<string> choiceLabels = new List<string>();

    /// <summary>
    /// setTexts[0] gets the first cell after the command, setTexts[1] the second, and so on.
    /// </summary>
    public void showText(List<string> cells)
    {
        shownLine = cells;
        buildStart = Time.time;
        showWhole = skipping;
    }

    /// <summary>
    /// cells are the command, then a label and a caption per choice; unused choice texts are emptied.
    /// </summary>
    public void showChoices(List<string> cells)
    {
        skipping = false;
        choiceLabels.Clear();
        for (int i = 0; i < choiceTexts.Count; i++)
        {
            choiceTexts[i].text = programLogistics.cell(cells, 2 * i + 2);
            if (2 * i + 1 < cells.Count) choiceLabels.Add(cells[2 * i + 1]);
        }
    }

    /// <summary>
    /// A choice's button calls this: the choices are emptied and the program goes on at its label.
    /// </summary>
    public void choose(int index)
    {
        if (index < 0 || index >= choiceLabels.Count)
        {
            Debug.LogWarning("No choice " + index + " to choose");
            return;
        }

        string label = choiceLabels[index];
        showChoices(new List<string>());
        logistics.notifyCommandHandling(string.Empty, label, false);
    }

    public void reveal()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// "skipToNextChoice": texts show whole and the program goes on each frame until a choice shows.
    /// </summary>
    public void specialOptions(string option, string value)
    {
        if (option == "skipToNextChoice")
        {
            skipping = true;
        } else
        {
            Debug.LogWarning("Special option '" + option + "' unknown");
        }
    }

    /// <summary>
    /// Each text shows one more character per buildDelay since showText.
    /// </summary>
    void Update () 
    {
        if (skipping) logistics.resume();

        for (int i = 0; i < setTexts.Count; i++)
        {
            string full = programLogistics.cell(shownLine, i + 1);
            int delay = showWhole ? 0 : setTexts[i].buildDelay;
            int count = delay <= 0 ? full.Length : Math.Min(full.Length, (int)((Time.time - buildStart) * 1000 / delay));
            setTexts[i].text.text = full.Substring(0, count);
        }
    }
}
