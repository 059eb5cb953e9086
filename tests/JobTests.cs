/*
 * Each test writes story files into a new temporary folder, builds the scene on them, plays frames
 * through PlayerLoop and checks UI texts, audio decks, variables, screen and Steam state, and
 * console output. The constructor points Console at a StringWriter so that warnings can be
 * asserted on. build must run before get, frames or click. click stands for a player clicking past
 * a text: it calls resume, then plays 20 frames of 0.25 s, enough for a short text to finish
 * building.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, each on a fresh scene built as example/ builds it; the stand-ins keep static
/// state, so the tests of this one class run one at a time.
/// </summary>
public class JobTests
{
    Dictionary<string, GameObject> scene;
    StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so output holds only what this test printed.
    /// </summary>
    public JobTests() { Console.SetOut(output); }

    /// <summary>
    /// Writes chapter1.txt and chapter2.txt, and clips a and b of each kind, into a new folder and
    /// builds the scene on it; no frame has played yet.
    /// </summary>
    void build(string chapter1, string chapter2 = "")
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "chapter1.txt"), chapter1);
        File.WriteAllText(Path.Combine(folder, "chapter2.txt"), chapter2);
        foreach (var kind in new[] { "music", "effects", "speech" })
        {
            Directory.CreateDirectory(Path.Combine(folder, kind));
            File.WriteAllText(Path.Combine(folder, kind, "a.wav"), "");
            File.WriteAllText(Path.Combine(folder, kind, "b.wav"), "");
        }
        scene = Program.buildScene(folder);
    }

    void frames(int count, float seconds = 0.25f)
    {
        for (int i = 0; i < count; i++) PlayerLoop.playFrame(seconds);
    }

    T get<T>(string obj) { return scene[obj].GetComponent<T>(); }

    visualsBase ui { get { return get<visualsBase>("UI"); } }
    audioBase sound { get { return get<audioBase>("Game"); } }
    string text(int i) { return ui.setTexts[i].text.text; }
    string[] choices() { return ui.choiceTexts.Select(t => t.text).ToArray(); }

    void click()
    {
        get<programLogistics>("Game").resume();
        frames(20);
    }

    [Fact]
    public void storyRunsLineByLine()
    {
        build("music|a\ntext|Hello there|Ann\nbogus\neffect|b\nspeech|a\ntext|Bye|Bob\n", "text|Second");
        // Start runs in the first frame at time 0.5, so after the second frame 0.5 s have passed:
        // 500 / 100 gives 5 characters, Hello, while the speaker at 30 ms already shows Ann whole.
        ui.setTexts[0].buildDelay = 100;
        frames(2, 0.5f);
        Assert.Equal("Hello", text(0));
        Assert.Equal("Ann", text(1));
        // Four more frames make 2.5 s, or 25 characters, capped at the 11 characters of Hello
        // there.
        frames(4, 0.5f);
        Assert.Equal("Hello there", text(0));
        Assert.True(sound.music.isPlaying);
        Assert.Equal("a", sound.music.clip.name);
        Assert.Null(sound.effect.clip);

        click();
        // The click runs bogus (a warning), then effect and speech, and stops at the second text.
        Assert.Contains("Warning: Unknown command 'bogus'", output.ToString());
        Assert.Equal("b", sound.effect.clip.name);
        Assert.Equal("a", sound.speech.clip.name);
        Assert.Equal("Bye", text(0));
        Assert.Equal("Bob", text(1));
    }

    [Fact]
    public void choicesAndJumps()
    {
        build("choice|left|Go left|right|Go right\nlabel|left\ntext|Left\nlabel|right\ntext|Right\ngoto|end\n" +
              "text|Skipped\nlabel|end\ntext|End\ngoto|nowhere\ntext|Never\n");
        frames(1);
        Assert.Equal(new[] { "Go left", "Go right", "" }, choices());
        click();
        ui.choose(2);
        Assert.Equal("", text(0));
        Assert.Contains("Warning: No choice 2", output.ToString());

        ui.choose(1);
        frames(20);
        Assert.Equal(new[] { "", "", "" }, choices());
        Assert.Equal("Right", text(0));
        click();
        Assert.Equal("End", text(0));
        // goto|nowhere warns and moves past the last line, so Never never shows and End stays.
        click();
        Assert.Equal("End", text(0));
        Assert.Contains("Warning: Label 'nowhere' not found", output.ToString());
    }

    [Fact]
    public void notificationsReachTheEngine()
    {
        // The gosub to help records the line after notify|story|help. Its chapter2 notify starts
        // chapter2 inside the running loop, so Two shows, and return then reloads chapter1 at text
        // Back.
        build("notify|options|textDelay|7\nnotify|story|ending|\nnotify|story|help|\ntext|Back\n" +
              "accept|story|ending|1\nnotify|story|ending|\nlabel|help\nnotify|story|chapter2|\n",
              "text|Two\nreturn\nlabel|ending\ntext|Ending\n");
        frames(20);
        Assert.Equal("7", get<varDB>("Game").readDB("textDelay"));
        Assert.Contains("Notify 'ending' not enabled", output.ToString());
        Assert.Equal("Two", text(0));
        click();
        Assert.Equal("Back", text(0));
        // After the accept line, the same ending notify that warned before is expected to reach
        // label ending in chapter2.
        click();
        Assert.Equal("Ending", text(0));

        var story = get<notifyReceiver>("Story");
        story.onNotify("chapter2", "");
        frames(20);
        Assert.Equal("Two", text(0));
        // next resumes past Two: the gosub stack was already emptied, so return only warns and the
        // program goes on to label ending.
        story.onNotify("next", "");
        frames(20);
        Assert.Contains("Warning: return without gosub", output.ToString());
        Assert.Equal("Ending", text(0));
        scene["UI"].SetActive(false);
        story.onNotify("show", "");
        Assert.True(scene["UI"].activeSelf);

        story.logistics = null;
        story.onNotify("chapter2", "");
        Assert.Contains("Warning: No program logistics to communicate, ignoring!", output.ToString());
    }

    [Fact]
    public void optionsApplyAndSkip()
    {
        build("notify|options|textDelay|40\nnotify|options|musicVolume|50\nnotify|options|sfxVolume|25\n" +
              "notify|options|setOptions|\ntext|A\ntext|A long text shown whole\nchoice|x|X\nlabel|x\ntext|C\n");
        frames(1);
        // The assertions expect the option values as fractions: 50 gives 0.5.
        Assert.Equal(40, ui.setTexts[0].buildDelay);
        Assert.Equal(0.5f, sound.musicVolume);
        Assert.Equal(0.25f, sound.effect.volume);

        get<DHOptionsSetter>("Options").onNotify("skipToNextChoice", "");
        // Frames of 1 ms are far too short to build text at 40 ms per character, so a whole text
        // shows that skipping took effect: while skipping, visualsBase resumes every frame and
        // shows each new text whole, until showChoices turns skipping off.
        frames(4, 0.001f);
        Assert.Equal("A long text shown whole", text(0));
        Assert.Equal("X", choices()[0]);

        // The sound handler is removed before the first frame, so Start runs without one; the
        // story is expected to pass setOptions and reach its text.
        build("notify|options|setOptions|\ntext|No sound\n");
        get<programLogistics>("Game").soundHandler = null;
        frames(1);
        Assert.Equal("No sound", text(0));
    }

    [Fact]
    public void musicCrossfades()
    {
        build("music|a\ntext|1\nmusic|b\ntext|2\nmusic|b\nmusic|\r\ntext|3\n");
        sound.crossFade = true;
        frames(8);
        get<programLogistics>("Game").resume();
        // Half a second after music b starts, both decks are expected at volume 0.5, b on music
        // and a on musicSlaveDeck.
        frames(2);
        Assert.Equal("b", sound.music.clip.name);
        Assert.Equal(0.5f, sound.music.volume);
        Assert.Equal("a", sound.musicSlaveDeck.clip.name);
        Assert.Equal(0.5f, sound.musicSlaveDeck.volume);

        frames(4);
        click();
        // The repeated music|b line must not start b again, and the blank music line is expected
        // to stop the music.
        Assert.Single(output.ToString().Split('\n'), l => l.Contains("plays b"));
        Assert.False(sound.music.isPlaying);
        Assert.Equal(0.0f, sound.musicSlaveDeck.volume);
    }

    [Fact]
    public void menusSwitchScreensAndScenes()
    {
        build("");
        frames(1);
        var screens = get<MenuNavigation>("Menu").menuScreens;
        Assert.Equal(new[] { true, false }, screens.Select(s => s.activeSelf));
        // OPTIONS is expected to find the screen named Options despite the case; an unknown name
        // leaves the screens as they are.
        Program.call(scene, "Menu InstantTransitionTo OPTIONS");
        Assert.Equal(new[] { false, true }, screens.Select(s => s.activeSelf));
        Program.call(scene, "Menu InstantTransitionTo nowhere");
        Assert.Equal(new[] { false, true }, screens.Select(s => s.activeSelf));

        Program.call(scene, "Menu LoadSceneName Credits");
        Program.call(scene, "Menu LoadSceneIndex 2");
        Assert.Contains("[Scene Credits loads]", output.ToString());
        Assert.Contains("[Scene 2 loads]", output.ToString());
        Program.call(scene, "Menu QuitGame");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void graphicsSettings()
    {
        build("");
        frames(1);
        var graphics = get<MenuSystemGraphics>("Menu");
        var dropdown = graphics.ResolutionDropDowns[0];
        var listed = dropdown.options.Select(o => o.text).ToArray();
        // Screen.resolutions lists seven modes, with 1920x1080 and 1280x720 twice; the dropdown is
        // expected to show the five distinct sizes, ordered by width, then height.
        Assert.Equal(new[] { "800x600", "1024x768", "1280x720", "1280x1024", "1920x1080" }, listed);
        Assert.Equal(Screen.currentResolution.width + "x" + Screen.currentResolution.height, listed[dropdown.value]);
        Assert.Equal(QualitySettings.GetQualityLevel(), graphics.QualityDropdowns[0].value);
        Assert.DoesNotContain("[Screen", output.ToString());
        Assert.DoesNotContain("[Quality", output.ToString());

        graphics.SetFullScreen(false);
        // Index 2 counts in the dropdown's list, giving 1280x720, not in Screen.resolutions, where
        // index 2 is 1920x1080.
        graphics.SetResolution(2);
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal(720, Screen.currentResolution.height);
        Assert.False(Screen.fullScreen);
        graphics.SetQualityIndex(1);
        Assert.Equal(1, QualitySettings.GetQualityLevel());

        // PlayerLoop.reset does not touch Screen's static state, so windowed mode survives the
        // rebuild and SetResolution(0) is expected to keep it.
        build("");
        frames(1);
        get<MenuSystemGraphics>("Menu").SetResolution(0);
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void achievementsGoToSteam()
    {
        build("");
        bool achieved;
        var module = get<achievementModule>("Game");
        module.unlockAchievement("WIN");
        SteamUserStats.GetAchievement("WIN", out achieved);
        Assert.True(achieved);
        module.resetAllAchievements();
        SteamUserStats.GetAchievement("WIN", out achieved);
        Assert.False(achieved);

        SteamAPI.clientRunning = false;
        try
        {
            build("");
            get<achievementModule>("Game").unlockAchievement("LOST");
            SteamUserStats.GetAchievement("LOST", out achieved);
            Assert.False(achieved);
            Assert.Contains("Warning: Steam not initialised! Achievement not recorded!", output.ToString());
        } finally
        {
            SteamAPI.clientRunning = true;
        }
    }

    [Fact]
    public void haltMarksExitableAndEndGameQuits()
    {
        build("");
        frames(1);
        Assert.Equal("1", get<varDB>("Game").readDB("exitable"));
        get<gameEndingModule>("Game").endGame();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void readerGivesLinesAndCells()
    {
        build("text|a|b\nmusic|x", "y");
        var reader = get<CSVReader>("Game");
        string name = "";
        var lines = reader.readFile("chapter2", ref name);
        Assert.Equal("chapter2", name);
        Assert.Equal(new[] { "y" }, lines[0]);
        lines = reader.readFile("", ref name);
        Assert.Equal("chapter1", name);
        Assert.Equal(new[] { "text|a|b", "music|x" }, lines.Select(l => string.Join("|", l)));
        // A missing file gives null and clears name; notifyCommandHandling returns on null without
        // running anything.
        Assert.Null(reader.readFile("missing", ref name));
        Assert.Equal("", name);
    }
}
