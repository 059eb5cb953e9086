// Plays the Unity player's part: builds the scene from a story folder, plays frames, and turns typed
// lines into the calls a UI makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each typed line plays frames of 0.05 s until stretchTime is reached, about 100 frames or 5 s
    /// of game time; at 30 ms per character, a text of up to about 166 characters finishes building
    /// within one turn.
    /// </summary>
    const float frameTime = 0.05f;
    const float stretchTime = 5.0f;   // long enough for a text to build and a fade to end

    /// <summary>
    /// Gives no files when the folder is missing, so a story without a music, effects or speech
    /// folder gets an empty collection; ordinal sorting fixes the order however the file system
    /// lists the files.
    /// </summary>
    static IEnumerable<string> files(string folder, string pattern)
    {
        return Directory.Exists(folder) ? Directory.GetFiles(folder, pattern).OrderBy(f => f, StringComparer.Ordinal) : new string[0];
    }

    /// <summary>
    /// Each file becomes a clip that holds only its name without the extension: music/a.wav becomes
    /// clip a.
    /// </summary>
    static List<AudioClip> clips(string folder)
    {
        return files(folder, "*").Select(f => new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToList();
    }

    static notifyReceiver.notification notification(string key, notifyType type, bool enabled, string filename, string labelName)
    {
        return new notifyReceiver.notification { key = key, type = type, enabled = enabled, variableName = type == notifyType.setVariable ? key : string.Empty, filename = filename, labelName = labelName };
    }

    /// <summary>
    /// Builds the scene as the Unity editor would, by GameObject name; programLogistics is added last
    /// so that every other part has started before the story runs.
    /// </summary>
    public static Dictionary<string, GameObject> buildScene(string folder)
    {
        // Must come first: AddComponent registers each component with PlayerLoop, and clearing
        // that list, the time and the quit flag keeps components from an earlier build from
        // playing frames in this one.
        PlayerLoop.reset();
        var game = new GameObject("Game");
        var memory = game.AddComponent<varDB>();
        var reader = game.AddComponent<CSVReader>();
        reader.sourceFiles = files(folder, "*.txt").Select(f => new TextAsset { name = Path.GetFileNameWithoutExtension(f), text = File.ReadAllText(f) }).ToList();
        var sound = game.AddComponent<audioBase>();
        sound.musicCollection = clips(Path.Combine(folder, "music"));
        sound.effectsCollection = clips(Path.Combine(folder, "effects"));
        sound.speechCollection = clips(Path.Combine(folder, "speech"));
        game.AddComponent<adHocHalt>();
        game.AddComponent<achievementModule>();
        game.AddComponent<gameEndingModule>();
        var sender = game.AddComponent<notifySender>();

        var ui = new GameObject("UI");
        var viz = ui.AddComponent<visualsBase>();
        // Order matters: visualsBase fills setTexts[i] from cell i+1 of a text line, so
        // text|Hello|Ann puts Hello in text and Ann in speaker.
        viz.setTexts = new[] { "text", "speaker" }.Select(n => new visualsBase.textSet { text = new Text { name = n }, buildDelay = 30 }).ToList();
        // Choice i shows cell 2i+2 of a choice line, so only the first three choices of a line can
        // show.
        viz.choiceTexts = Enumerable.Range(0, 3).Select(i => new Text { name = "choice " + i }).ToList();

        var options = new GameObject("Options").AddComponent<DHOptionsSetter>();
        options.notifications = new[] { "textDelay", "musicVolume", "sfxVolume" }
            .Select(k => notification(k, notifyType.setVariable, true, string.Empty, string.Empty)).ToList();

        var story = new GameObject("Story").AddComponent<notifyReceiver>();
        story.notifications = new List<notifyReceiver.notification> {
            notification("chapter2", notifyType.commandStart, true, "chapter2", string.Empty),
            notification("ending", notifyType.commandStartAt, false, "chapter2", "ending"),
            notification("help", notifyType.commandGosub, true, string.Empty, "help"),
            notification("next", notifyType.resume, true, string.Empty, string.Empty),
            notification("show", notifyType.reveal, true, string.Empty, string.Empty) };

        sender.notifiableObjects = new List<notifySender.notifyDatabaseEntry> {
            new notifySender.notifyDatabaseEntry { key = "options", receivers = new List<notifyReceiver> { options } },
            new notifySender.notifyDatabaseEntry { key = "story", receivers = new List<notifyReceiver> { story } } };

        var menu = new GameObject("Menu");
        // Only the GameObjects listed at the end go into the returned dictionary, so this screen
        // named Options does not clash with the options GameObject's key.
        menu.AddComponent<MenuNavigation>().menuScreens = new List<GameObject> { new GameObject("Main"), new GameObject("Options") };
        var graphics = menu.AddComponent<MenuSystemGraphics>();
        graphics.ResolutionDropDowns.Add(new Dropdown());
        graphics.QualityDropdowns.Add(new Dropdown());
        graphics.FullScreenToggles.Add(new Toggle());

        var logistics = game.AddComponent<programLogistics>();
        // These are set before any frame, because Start, which loads the first program through
        // reader, only runs in the first playFrame.
        logistics.memory = memory;
        logistics.userInterface = viz;
        logistics.soundHandler = sound;
        logistics.reader = reader;
        logistics.sender = sender;
        viz.logistics = options.logistics = story.logistics = logistics;

        // The keys are the names Game, UI, Options, Story and Menu; ToDictionary throws if two
        // names match.
        return new[] { game, ui, options.gameObject, story.gameObject, menu }.ToDictionary(g => g.name);
    }

    /// <summary>
    /// Calls the public method of that name on a component of the GameObject, as a UI event would:
    /// "OBJECT METHOD [ARG|ARG...]".
    /// </summary>
    public static void call(Dictionary<string, GameObject> scene, string line)
    {
        // Splitting into at most three parts keeps spaces inside the argument part: Menu
        // LoadSceneName Credits gives the single argument Credits, and A|B would give two.
        string[] words = line.Split(' ', 3);
        string[] args = words.Length > 2 ? words[2].Split('|') : new string[0];
        GameObject target;
        scene.TryGetValue(words[0], out target);
        foreach (var c in target == null ? new Component[0] : target.GetComponents<Component>())
        {
            // Matches by name and parameter count only; with a single word, ElementAtOrDefault
            // gives null and nothing matches, so the final message prints.
            var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == words.ElementAtOrDefault(1) && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            try
            {
                // Each argument is converted to its parameter's type, so LoadSceneIndex 2 passes
                // the int 2; only a FormatException is caught and printed.
                m.Invoke(c, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray());
            } catch (FormatException e)
            {
                Console.WriteLine(e.Message);
            }
            // Stops at the first component with a matching method, even when its arguments failed
            // to convert.
            return;
        }
        Console.WriteLine("Nothing in the scene answers '" + line + "'");
    }

    public static void Main(string[] args)
    {
        var scene = buildScene(args.Length > 0 ? args[0] : "example/story");
        var viz = scene["UI"].GetComponent<visualsBase>();
        var shown = new Dictionary<Text, string>();
        string line = null;
        do
        {
            // An empty line acts as a click past a text; resume does nothing while a choice shows,
            // so a choice needs a line such as UI choose 1.
            if (line == string.Empty) scene["Game"].GetComponent<programLogistics>().resume();
            else if (line != null) call(scene, line);

            for (float t = 0; t < stretchTime; t += frameTime) PlayerLoop.playFrame(frameTime);

            foreach (var text in viz.setTexts.Select(s => s.text).Concat(viz.choiceTexts))
            {
                // Empty texts are not printed but are still recorded, so a text that empties and
                // later comes back is printed again.
                if (text.text != string.Empty && text.text != shown.GetValueOrDefault(text)) Console.WriteLine(text.name + ": " + text.text);
                shown[text] = text.text;
            }
        } while (!Application.quitCalled && (line = Console.ReadLine()) != null);
    }
}
