/*
 * Plays the whole game through the GameTest helpers and checks the flow between states, read
 * through State. Along the way it also checks the loaded scene, menus, cursor, music, pausing,
 * idle reset and the lines written to the metrics log. The constructor records the log's length,
 * so Logged returns only the lines added during the current test, each without its first field.
 * Playing, Shown and Menu are small probes that look up the music source, a panel's first child
 * and the UIMenu component each time they are used.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game flow from the README start: intro, menus, pause, end, idle reset, metrics, music, sandbox.
/// </summary>
public class FlowTests : GameTest
{
    static string LogFile { get { return Path.Combine(Application.persistentDataPath, "metrics.log"); } }
    readonly long logStart;

    /// <summary>
    /// xUnit creates a new instance for each test, so the offset is the log's length when that test
    /// begins, and a missing log counts as empty.
    /// </summary>
    public FlowTests() { logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0; }

    // The metrics lines written since the test began, as "session;message".
    string[] Logged()
    {
        using (var stream = File.OpenRead(LogFile))
        {
            // Starting at the recorded offset leaves out lines written by earlier tests.
            stream.Seek(logStart, SeekOrigin.Begin);
            // Keeps the text after the first ';', so "a;3;Session started" becomes "3;Session
            // started", and a line with no ';' comes back whole because IndexOf gives -1.
            return new StreamReader(stream).ReadToEnd().Split('\n', System.StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.TrimEnd('\r').Substring(line.IndexOf(';') + 1)).ToArray();
        }
    }

    static bool Playing(musicEnum music)
    {
        AudioSource source = MusicManager.instance.GetComponent<AudioSource>();
        // True only when the source's clip is the given track's loop and the source is both
        // playing and looping.
        return source.clip == MusicManager.instance.MusicLoops[music] && source.isPlaying && source.loop;
    }

    /// <summary>
    /// A panel counts as shown when its first child is active.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name).transform.GetChild(0).gameObject.activeSelf; }

    /// <summary>
    /// Looked up on each use, since quitting to the menu loads the scene again.
    /// </summary>
    static UIMenu Menu { get { return GameObject.Find("UIMenu").GetComponent<UIMenu>(); } }

    [Fact]
    public void TheIntroStartsASessionHidesTheCursorShowsTheSubtitlesInTurnAndHoldingAKeySkipsIt()
    {
        // The cursor starts visible so the test can see the intro hide it.
        Cursor.visible = true;
        Start();
        Frames(1);

        Assert.Equal("IntroState", State);
        // The session line carries a session number rather than the '-' used for lines outside a
        // session.
        Assert.Contains(Logged(), line => line.EndsWith(";Session started") && !line.StartsWith("-"));
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(Playing(musicEnum.MENU));
        var subtitles = SubtitleManager.instance.Subtitles;
        // Each of the four subtitles is the only one enabled, in turn, for 25 frames.
        for (int shown = 0; shown < 4; shown++)
        {
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i == shown), subtitles.Select(text => text.enabled));
            Frames(25);
        }
        Assert.Equal("IntroState", State);

        Host.Reset();
        Start();
        // Holding A for 40 frames shows the skip hint, and 15 more frames, 55 in all, reach the
        // menu.
        Frames(40, KeyCode.A);
        Assert.Equal("IntroState", State);
        Assert.True(GameObject.Find("SkipHint").activeSelf);
        Frames(15, KeyCode.A);
        // The fade alone reaches the menu only at frame 125.
        Assert.Equal("MenuState", State);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.Contains("-;Intro state exited", Logged());
    }

    [Fact]
    public void TheMainMenuMovesOneStepAPushOpensCreditsAndSettingsAndStartsPlay()
    {
        Start();
        Frames(130);

        // Holding S for 5 frames moves the selection one step, to SettingsButton. A released frame
        // is needed before DownArrow moves it again, to the credits.
        Frames(5, KeyCode.S);
        Assert.Equal("SettingsButton", Menu.GetSelectedButton().name);
        Assert.True(Menu.GetSelectedButton().GetComponent<UIMenuButton>().Highlight.activeSelf);
        Frames(1);
        Frames(1, KeyCode.DownArrow);
        Frames(1, KeyCode.E);
        Assert.Equal("CreditsState", State);
        Assert.True(Shown("CREDITS"));
        Assert.False(Menu.GetSelectedButton().activeSelf);
        // The Space that closes the credits does not open them again.
        Frames(1, KeyCode.Space);
        Frames(2);
        Assert.Equal("MenuState", State);
        Assert.False(Shown("CREDITS"));
        Assert.True(GameObject.Find("Bobo").GetComponent<Animator>().GetBool("IsPlayingIntro"));

        // Up goes back to settings, which Space opens, and E closes them after 30 frames.
        Frames(1, KeyCode.UpArrow);
        Frames(1, KeyCode.Space);
        Assert.Equal("SettingsState", State);
        Assert.True(Shown("SETTINGS"));
        Frames(30);
        Frames(1, KeyCode.E);
        Assert.Equal("MenuState", State);

        Frames(1);
        // After a released frame, W selects the top button and Space starts play, with level
        // music, Bobo's intro animation off and camera control on.
        Frames(1, KeyCode.W);
        Frames(1, KeyCode.Space);
        Assert.Equal("PlayState", State);
        Assert.True(Playing(musicEnum.LEVEL1));
        Assert.False(GameObject.Find("Bobo").GetComponent<Animator>().GetBool("IsPlayingIntro"));
        Assert.True(Camera.main.GetComponent<CameraController>().enabled);
        // The vignette starts between 3 and 4 and falls to 0 within 100 frames.
        Assert.InRange(Camera.main.GetComponent<VignetteController>().Vignette, 3f, 4f);
        Frames(100);
        Assert.Equal(0f, Camera.main.GetComponent<VignetteController>().Vignette);
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseMenuOpensSettingsAndQuitsToANewLevel1()
    {
        StartPlaying();
        GameObject bobo = GameObject.Find("Bobo");
        var sound = bobo.AddComponent<AudioSource>();
        // A 60-second clip keeps playing through the test, so pausing and resuming its source can
        // be seen.
        sound.clip = AudioClip.Create("Steps", 44100 * 60, 1, 44100, false);
        sound.Play();
        var pausable = bobo.AddComponent<Pausable>();
        var camera = Camera.main;

        Frames(1, KeyCode.Escape);
        // Escape during play opens the pause menu, StartMenuState, which pauses Pausable
        // components and audio and turns camera control off.
        Assert.Equal("StartMenuState", State);
        Assert.True(Menu.ButtonsStartMenu[0].activeSelf);
        Assert.False(Menu.ButtonsMainMenu[0].activeSelf);
        Assert.True(pausable.IsPaused);
        Assert.False(sound.isPlaying);
        Assert.False(camera.GetComponent<CameraController>().enabled);
        // Under the pause menu no character walks or takes control.
        Vector3 position = bobo.transform.position;
        // 99 frames of D and a Shift leave Bobo in place and still the active player, with the
        // vignette held at 4.
        Frames(99, KeyCode.D);
        Frames(1, KeyCode.LeftShift);
        Assert.Equal(position, bobo.transform.position);
        Assert.Equal(bobo, PlayerManager.instance.GetActivePlayer());
        Assert.Equal(4f, camera.GetComponent<VignetteController>().Vignette);

        Frames(1, KeyCode.Escape);
        Assert.Equal("PlayState", State);
        Assert.False(Menu.ButtonsStartMenu[0].activeSelf);
        Assert.True(sound.isPlaying);
        Assert.True(camera.GetComponent<CameraController>().enabled);

        Frames(1);
        // After a released frame Escape pauses again, and S then E opens settings. Space then
        // returns to the pause menu with its second button selected and the sound still paused.
        Frames(1, KeyCode.Escape);
        Frames(1);
        Frames(1, KeyCode.S);
        Frames(1, KeyCode.E);
        Assert.Equal("SettingsState", State);
        Frames(30);
        Frames(1, KeyCode.Space);
        Assert.Equal("StartMenuState", State);
        Assert.True(Menu.ButtonsStartMenu[1].activeSelf);
        Assert.False(sound.isPlaying);

        Frames(1);
        // S moves down a button and Space quits: two frames later the menu is up and the old Bobo
        // is gone with the reloaded scene. The log ends with the return to the menu, the end of
        // the session and the menu's entry outside any session.
        Frames(1, KeyCode.S);
        Frames(1, KeyCode.Space);
        Frames(2);
        Assert.Equal("MenuState", State);
        Assert.True(bobo == null);
        Assert.True(Menu.ButtonsMainMenu[0].activeSelf);
        string[] logged = Logged();
        Assert.EndsWith(";Entering menu state by user input", logged[logged.Length - 3]);
        Assert.EndsWith(";Session ended", logged[logged.Length - 2]);
        Assert.Equal("-;Menu state entered", logged.Last());
    }

    [Fact]
    public void TheEndPlatformRunsTheCutsceneFadeAndEndGameThenAnyKeyGoesBackToTheMenu()
    {
        StartPlaying();
        // A timeout of 1 would end idle play quickly, so the 60 frames spent in EndGameState below
        // show that the end screen does not reset.
        ExhibitionReset.Instance.Timeout = 1f;
        Image panel = GameObject.Find("EndPanel").GetComponent<Image>();
        Assert.Null(GameObject.Find("EndPlatformRaised"));

        // Before E only the raised platform is missing, and after E, which starts the cutscene,
        // the lowered one is.
        Frames(1, KeyCode.E);
        Assert.Equal("CutsceneState", State);
        Assert.Null(GameObject.Find("EndPlatformLowered"));
        // After 25 frames the end panel is about half faded in, and after 55 the EndGame state and
        // scene are reached, with the end logged just before the session closes.
        Frames(25);
        Assert.InRange(panel.color.a, 0.4f, 0.6f);
        Frames(30);
        Assert.Equal("EndGameState", State);
        Assert.Equal("EndGame", Application.loadedLevelName);
        string[] logged = Logged();
        Assert.EndsWith(";Endgame reached", logged[logged.Length - 2]);
        Assert.EndsWith(";Session ended", logged[logged.Length - 1]);
        Frames(60);
        Assert.Equal("EndGameState", State);

        // Any key, here X, then one more frame return to the menu in a freshly loaded Level1.
        Frames(1, KeyCode.X);
        Frames(1);
        Assert.Equal("MenuState", State);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(Menu.ButtonsMainMenu[0].activeSelf);
    }

    [Fact]
    public void IdlePlayGoesBackToTheMenuButTheIntroAndMenuNeverReset()
    {
        Start();
        ExhibitionReset.Instance.Timeout = 1f;
        // 200 frames with a timeout of 1 still leave the game in the menu, with no idle timeout
        // logged.
        Frames(200);
        Assert.Equal("MenuState", State);
        Assert.DoesNotContain(Logged(), line => line.EndsWith(";Idle timeout reached"));

        // E does not count as input, so only the menu's ResetTime restarts the count; a jump
        // part way restarts it again.
        Frames(1, KeyCode.E);
        Frames(30);
        Frames(1, KeyCode.Space);
        // Counted from the jump, the checks come at 46 and 56 frames. At one 1/50 s step a frame,
        // a timeout of 1 is 50 frames and falls between them.
        Frames(45);
        Assert.Equal("PlayState", State);
        Frames(10);
        Assert.Equal("MenuState", State);
        Assert.Contains(Logged(), line => line.EndsWith(";Idle timeout reached"));
    }

    [Fact]
    public void MetricsLogEveryStateChangeTheEndAndTheQuitFromTheMainMenuInTheirSessions()
    {
        // The script mirrors the frame counts used elsewhere: it waits into the menu, plays with
        // Space, pauses and resumes with Escape, and presses E for the end. It then presses X back
        // to the menu, gives three separated S presses down to the last button and ends with Space
        // to quit.
        Program.Run(new StringReader("x130\nSpace\nx40\nEscape\nx5\nEscape\nx5\nE\nx120\nX\nx5\nS\n\nS\n\nS\n\nSpace\nx5\n"), false);

        // The first new line is skipped. The intro's session number is read from the next line,
        // and play's session is the one after it.
        string[] logged = Logged().Skip(1).ToArray();
        int intro = int.Parse(logged[0].Split(';')[0]);
        string play = (intro + 1) + ";";
        Assert.Equal(new[]
        {
            intro + ";Session started", intro + ";Session ended", "-;Intro state exited", "-;Menu state entered",
            play + "Session started", play + "Menu state exited", play + "Play state entered", play + "Play state exited",
            play + "Start menu state entered", play + "Start menu state exited", play + "Play state entered",
            play + "Play state exited", play + "Endgame reached", play + "Session ended", "-;Menu state entered",
            "-;Menu state exited", "-;Application quit by user", "-;Session ended",
        }, logged);
        // Quitting from the main menu sets the host's quit request.
        Assert.True(Host.QuitRequested);

        // The next run's session follows the last one of this run.
        NextRun("\n");
        // With the intro at n and play at n + 1, the next run's first session is n + 2.
        Assert.Equal((intro + 2) + ";Session started", Logged().Last());
    }

    [Fact]
    public void TheMenuPutsItsMusicBackAndPlayAndPauseSwitchIt()
    {
        Start();
        Frames(130);
        // Level music forced while in the menu is replaced by menu music within a frame.
        MusicManager.instance.SetMusic(musicEnum.LEVEL1);
        Frames(1);
        Assert.True(Playing(musicEnum.MENU));

        // Space starts play with level music, and Escape's pause menu brings back the menu music.
        // A second Escape, after a released frame, resumes the level track.
        Frames(1, KeyCode.Space);
        Assert.True(Playing(musicEnum.LEVEL1));
        Frames(1, KeyCode.Escape);
        Assert.True(Playing(musicEnum.MENU));
        Frames(1);
        Frames(1, KeyCode.Escape);
        Assert.True(Playing(musicEnum.LEVEL1));
    }

    [Fact]
    public void TheSandboxStartsInLevel1WithOnlyTheFirstPlayerControllable()
    {
        // Start(true) gives SandboxPlayState in Level1, where 50 frames of D move Bobo past x 1
        // while Ugh stays uncontrollable.
        Start(true);
        Frames(50, KeyCode.D);

        Assert.Equal("SandboxPlayState", State);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(GameObject.Find("Bobo").GetComponent<PlayerInputController>().IsControllable);
        Assert.False(GameObject.Find("Ugh").GetComponent<PlayerInputController>().IsControllable);
        Assert.True(GameObject.Find("Bobo").transform.position.x > 1f);
    }
}
