/*
 * Drives the settings screen by key presses and checks what it shows. It also checks what Settings
 * keeps in PlayerPrefs and what it applies to the screen, quality, input, volume and localized
 * texts. Because Settings is static, Dispose writes back known values after every test and saves
 * them with apply. The values it writes are the ones the first test expects to see: English, Off,
 * 1280x720, Normal and Inverted axes, 5, Fantastic and Mouse & Keyboard. Tests reach the screen
 * through OpenSettingsFromMenu, read displayed values with Field and follow the menu's State name.
 */
using System;
using System.IO;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Utils.Settings;
using Xunit;

public class SettingsTests : GameTest, IDisposable
{
    // The settings are static and shared by every test: put them back to the stand-in's defaults,
    // saved and applied.
    void IDisposable.Dispose()
    {
        // The base cleanup runs first, then the shared settings are reset.
        base.Dispose();
        Settings.GetSetting<LanguageSettings>().LanguageId = 0;
        Settings.GetSetting<ResolutionSettings>().ResolutionId = 1;
        Settings.GetSetting<ResolutionSettings>().Fullscreen = false;
        Settings.GetSetting<CameraSettings>().InvertXAxis = false;
        Settings.GetSetting<CameraSettings>().InvertYAxis = true;
        Settings.GetSetting<CameraSettings>().CameraSensitivity = 5;
        Settings.GetSetting<PlayerQualitySettings>().QualityLevelId = 5;
        Settings.GetSetting<ControlsSettings>().ControlSchemeId = 0;
        Settings.GetSetting<VolumeSettings>().MasterVolume = 1f;
        Settings.Save(true);
    }

    static string Field(string name)
    {
        // GameObject.Find returns null for an absent name, so a missing field fails here with an
        // exception.
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }

    // Runs the intro into the menu, picks Settings (below Start) and opens it.
    static void OpenSettingsFromMenu()
    {
        Start();
        // 130 frames bring the intro into the menu, S moves down to Settings and Space opens it.
        Frames(130);
        Frames(1, KeyCode.S);
        Frames(1, KeyCode.Space);
    }

    [Fact]
    public void TheSettingsScreenShowsTheStoredValuesAndReturnsToTheMenuThatOpenedIt()
    {
        OpenSettingsFromMenu();
        Assert.Equal("SettingsState", State);
        Assert.Equal("English", Field("Language_Input"));
        Assert.Equal("Off", Field("Fullscreen_Input"));
        Assert.Equal("1280x720", Field("DisplayResolution_Input"));
        Assert.Equal("Normal", Field("CameraX-Axis_Input"));
        Assert.Equal("Inverted", Field("CameraY-Axis_Input"));
        Assert.Equal("5", Field("Camera-Sensitivity_Input"));
        Assert.Equal("Fantastic", Field("Graphics-Quality_Input"));
        Assert.Equal("Mouse & Keyboard", Field("Controls_Input"));

        // E pressed straight away does not leave the screen. After 25 frames input is taken.
        Frames(1, KeyCode.E);
        Assert.Equal("SettingsState", State);
        Frames(25);
        Frames(1, KeyCode.D);
        Frames(1, KeyCode.S);
        Frames(1, KeyCode.D);
        // D changes the language, S moves down and D turns fullscreen on, but only on screen.
        Assert.Equal("Deutsch", Field("Language_Input"));
        Assert.Equal("On", Field("Fullscreen_Input"));
        Frames(1, KeyCode.E);
        Frames(1);
        Assert.Equal("MenuState", State);
        // Leaving with E discards the edits: the stored language is still 0 and fullscreen is
        // still off.
        Assert.Equal(0, Settings.GetSetting<LanguageSettings>().LanguageId);
        Assert.False(Settings.GetSetting<ResolutionSettings>().Fullscreen);

        // Into play, pause, and open the settings of the pause menu.
        Frames(1, KeyCode.W);
        Frames(1, KeyCode.Space);
        Frames(5);
        Frames(1, KeyCode.Escape);
        Frames(1);
        Frames(1, KeyCode.S);
        Frames(1, KeyCode.Space);
        Assert.Equal("SettingsState", State);
        // The pause menu's settings screen shows English again because nothing was saved.
        Assert.Equal("English", Field("Language_Input"));
        Frames(25);
        Frames(1, KeyCode.W);
        Frames(1, KeyCode.D);
        Frames(1, KeyCode.Space);
        Assert.Equal("StartMenuState", State);
        // This exit with Space saves and applies language 1, so the pause menu's resume button now
        // reads in German.
        Assert.Equal(1, Settings.GetSetting<LanguageSettings>().LanguageId);
        Assert.Equal("Fortsetzen", Field("ResumeButton"));
    }

    [Fact]
    public void SavedSettingsAreAppliedAndLoadedFromThePlayerPrefsFile()
    {
        InputDevice pad = new InputDevice("Pad");
        InControl.InputManager.AttachDevice(pad);
        OpenSettingsFromMenu();
        Assert.Equal(new[] { "Mouse & Keyboard", "Controller" }, GameObject.Find("Controls_Input").GetComponent<GameSetting>().GameSettingsList);
        Frames(25);
        // Fullscreen on, the next resolution, camera X inverted, sensitivity 6, quality one lower.
        foreach (KeyCode key in new[] { KeyCode.S, KeyCode.D, KeyCode.S, KeyCode.D, KeyCode.S, KeyCode.D, KeyCode.S, KeyCode.S, KeyCode.D, KeyCode.S, KeyCode.A })
        {
            Frames(1, key);
            // An empty frame after each key makes the next press count as a new one.
            Frames(1);
        }
        Frames(1, KeyCode.Space);
        Assert.Equal("MenuState", State);
        // The next resolution after 1280x720 is 1920x1080, and quality drops from 5 to 4.
        Assert.Equal(1920, Screen.width);
        Assert.True(Screen.fullScreen);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
        Frames(1, KeyCode.Keypad6);
        // Keypad6 with sensitivity 6 and the X axis inverted reads as -6.
        Assert.Equal(-6f, InputManager.instance.Controls.SecondaryAxisHorizontal);

        // The controller scheme: InputManager switches to the gamepad's Controls.
        Frames(1, KeyCode.Space);
        Frames(25);
        Frames(1, KeyCode.S);
        Frames(1, KeyCode.D);
        Frames(1, KeyCode.Space);
        Frames(1);
        pad.SetControl(InputControlType.RightStickX, 0.5f);
        // Right stick 0.5 at sensitivity 6, inverted, gives -3.
        Assert.IsType<ControllerTargetPlatform>(InputManager.instance.Controls);
        Assert.Equal(-3f, InputManager.instance.Controls.SecondaryAxisHorizontal);

        // The next run, with no gamepad, shows what this one saved on its settings screen.
        Func<string, string> next = NextRun("x130\nS\nSpace\n");
        Assert.Equal("On", next("Fullscreen_Input"));
        Assert.Equal("1920x1080", next("DisplayResolution_Input"));
        Assert.Equal("Inverted", next("CameraX-Axis_Input"));
        Assert.Equal("6", next("Camera-Sensitivity_Input"));
        Assert.Equal("Beautiful", next("Graphics-Quality_Input"));
        // The next run has no gamepad, so the saved controller scheme shows as Mouse & Keyboard.
        Assert.Equal("Mouse & Keyboard", next("Controls_Input"));
    }

    [Fact]
    public void StoredValuesBeyondTheirOptionsAreClampedWhenTheNextRunLoadsThem()
    {
        // A controller scheme saved while a gamepad was attached, and values no option has.
        PlayerPrefs.SetInt("ControlScheme", 1);
        PlayerPrefs.SetInt("Language", 5);
        PlayerPrefs.SetInt("QualityLevel", 9);
        Settings.Load();
        OpenSettingsFromMenu();
        Assert.Equal("SettingsState", State);
        // Language 5 comes out as Deutsch, the last of the two languages, and quality 9 comes out
        // as Fantastic, the highest level.
        Assert.Equal("Deutsch", Field("Language_Input"));
        Assert.Equal("Fantastic", Field("Graphics-Quality_Input"));
        Assert.Equal("Mouse & Keyboard", Field("Controls_Input"));
    }

    [Fact]
    public void MenuIntroAndCutsceneTextsShowTheOtherLanguageOnceItIsApplied()
    {
        Text intro = null;
        TextMesh menu = null;
        Cutscene cutscene = null;
        Scene(() =>
        {
            intro = new GameObject("IntroText").AddComponent<CSVIntroTextHandler>().GetComponent<Text>();
            // Row picks the CSV row each handler shows: 3 for the intro and 1 for the menu.
            intro.GetComponent<CSVIntroTextHandler>().Row = 3;
            menu = new GameObject("MenuText").AddComponent<CSVMenuTextHandler>().GetComponent<TextMesh>();
            menu.GetComponent<CSVMenuTextHandler>().Row = 1;

            GameObject bubble = Host.Prefab(new GameObject("Bubble"));
            bubble.AddComponent<RectTransform>();
            SpeechBubble speech = bubble.AddComponent<SpeechBubble>();
            speech.Bubble = bubble.AddComponent<Image>();
            speech.Arrow = bubble.AddComponent<RawImage>();
            speech.Text = bubble.AddComponent<Text>();
            cutscene = new GameObject("Cutscene").AddComponent<Cutscene>();
            cutscene.SpeechBubblePrefab = speech;
            // The first line is a header. Each later line holds one language, and each column is
            // one spoken line. The quoted field with doubled quotes comes out as Hello, "friend".
            cutscene.CinematicCSV = new TextAsset("Wave,0\r\n\"Hello, \"\"friend\"\".\",Bye.\r\nHallo.,Tschüss.\r\n");
        });
        Assert.Equal("Only together can they find the way out.", intro.text);
        Assert.Equal("Settings", menu.text);
        Assert.Equal(new[] { "Hello, \"friend\".", "Bye." }, cutscene.Lines);

        // As the settings screen saves and applies.
        Settings.GetSetting<LanguageSettings>().LanguageId = 1;
        Settings.Save(true);
        Assert.Equal("Nur gemeinsam finden sie den Weg hinaus.", intro.text);
        Assert.Equal("Einstellungen", menu.text);
        Assert.Equal(new[] { "Hallo.", "Tschüss." }, cutscene.Lines);
    }

    // An object with a unit box collider at (x, 0, 0).
    static GameObject Box(string name, float x)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider>();
        return go;
    }

    [Fact]
    public void ACavePaintingShowsItsHelpWhileTheActivePlayerReadsItOnePaintingAtATime()
    {
        Text subtitle = null;
        Renderer first = null;
        Scene(() =>
        {
            new GameObject("InputManager").AddComponent<InputManager>();
            new GameObject("PlayerManager").AddComponent<PlayerManager>();
            subtitle = new GameObject("Subtitle").AddComponent<Text>();
            Box("Bobo", 0).AddComponent<PlayerSuperController>();
            Box("Ugh", 10).AddComponent<PlayerSuperController>();
            for (int row = 0; row < 2; row++)
            {
                // The painting's own collider, then its reading area around Bobo.
                GameObject painting = Box("Painting" + row, 0);
                // Besides the unit box from Box, each painting gets a 4-unit box spanning x -2 to
                // 2. That area holds Bobo at 0 but not Ugh at 10.
                painting.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
                MeshRenderer renderer = painting.AddComponent<MeshRenderer>();
                first = first ?? renderer;
                painting.AddComponent<CavePainting>().Row = row;
            }
        });
        // With both paintings covering Bobo, only the first painting's help shows.
        Assert.Equal("Press <b><color=#ffc04dff>Space</color></b> to jump.", subtitle.text);

        first.enabled = false;
        Frames(1);
        // With the first painting's renderer disabled, the second painting's help appears instead.
        Assert.StartsWith("Press <b><color=#ffc04dff>E</color></b> or", subtitle.text);

        // German help for the gamepad.
        InputDevice pad = new InputDevice("Pad");
        InControl.InputManager.AttachDevice(pad);
        Settings.GetSetting<LanguageSettings>().LanguageId = 1;
        Settings.GetSetting<ControlsSettings>().ControlSchemeId = 1;
        Settings.Save(true);
        Frames(1);
        // The German text and the gamepad button appear one frame after the settings are applied.
        Assert.Equal("Drücke <b><color=#ffc04dff>B</color></b>, um zu interagieren.", subtitle.text);

        // Control goes to Ugh, who is outside the reading area.
        pad.SetControl(InputControlType.RightBumper, 1);
        Frames(1);
        Assert.Equal("", subtitle.text);
    }

    [Fact]
    public void TheMasterVolumeIsLoadedClampedSavedAndAppliedThroughTheSettingsCollection()
    {
        PlayerPrefs.SetFloat("MasterVolume", 1.5f);
        VolumeSettings volume = Settings.GetSetting<VolumeSettings>();
        Settings.Load();
        // A stored value of 1.5 is clamped to 1 on load.
        Assert.Equal(1f, volume.MasterVolume);

        volume.MasterVolume = 0.25f;
        Settings.Save();
        // Save is called here without the true used elsewhere, and the listener is set back to 1.
        // After Start runs, a volume of 0.25 is expected.
        AudioListener.volume = 1f;
        Start();
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MasterVolume"));
    }
}
