/*
 * Builds each level in code and hands Host one builder per level name. The intro and Level1
 * builders both start with the kept managers, and Level1 makes them only when no GameLogic exists
 * yet, which is the case when the sandbox loads it first. Level1 then adds a camera, a floor, two
 * players that follow each other, the menus, and an end mechanism in which a lever raises a
 * platform whose panel fades in. Some objects are looked up by name afterwards, so creation order
 * and names matter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils.UI;

/// <summary>
/// Builds the levels as their scenes would, from the game's own components, with only the objects
/// that the states and the started components need.
/// </summary>
public static class Levels
{
    public static void Register(bool sandbox)
    {
        // The intro always builds its managers with sandbox off; the flag reaches only Level1.
        Host.RegisterLevel("Intro", () => BuildIntro());
        Host.RegisterLevel("Level1", () => BuildLevel1(sandbox));
        // EndGame holds nothing but a camera tagged as the main one.
        Host.RegisterLevel("EndGame", () => MakeCamera("EndCamera", Vector3.zero));
    }

    /// <summary>
    /// Parent is set before position, and transform.position is in world space, so a parented
    /// object lands at the world point given (zero by default), not at its parent's position.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// The MainCamera tag is what Unity's Camera.main looks for.
    /// </summary>
    public static Camera MakeCamera(string name, Vector3 position)
    {
        var go = Make(name, null, position);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    // The kept managers; the first level loaded holds them.
    public static void BuildManagers(bool sandbox)
    {
        // AddComponent runs GameLogic's Awake at once, but its Start, which picks SandboxPlayState
        // or IntroState from StartInSandbox, runs only before its first frame, so setting the flag
        // right afterwards is in time.
        Make("GameLogic").AddComponent<GameLogic>().StartInSandbox = sandbox;
        Make("InputManager").AddComponent<InputManager>();
        Make("PlayerManager").AddComponent<PlayerManager>();
        Make("ExhibitionReset").AddComponent<ExhibitionReset>();
        // MusicManager requires an AudioSource, so Unity adds one with it. SetMusic looks clips up
        // by key, so each musicEnum it is called with needs an entry here.
        var music = Make("MusicManager").AddComponent<MusicManager>();
        // At 44100 samples per second in stereo, this clip lasts 44100 * 30 / 44100 = 30 seconds
        // and the next one 60; no samples are written into either.
        music.MusicLoops[musicEnum.MENU] = AudioClip.Create("MenuLoop", 44100 * 30, 2, 44100, false);
        music.MusicLoops[musicEnum.LEVEL1] = AudioClip.Create("Level1Loop", 44100 * 60, 2, 44100, false);
        // While disabled its Update does not run, so no subtitle advances until something enables
        // it.
        Make("SubtitleManager").AddComponent<SubtitleManager>().enabled = false;
    }

    static void BuildIntro()
    {
        BuildManagers(false);
        MakeCamera("Main Camera", new Vector3(0, 1, -10));

        var panel = Make("IntroPanel");
        panel.AddComponent<Image>();
        var fade = panel.AddComponent<FadeOutAfterIntro>();
        fade.FadeAfter = 2;
        fade.FadeSpeed = 2;

        // Found by name, so BuildManagers above must run first. The four texts go into Subtitles
        // in row order, so subtitle i shows CSV row i. With DisplayTime 0.5, an enabled manager
        // steps from 0 to 4 in about 2 seconds; at 4, equal to the count, no text shows and the
        // stepping stops.
        var subtitles = GameObject.Find("SubtitleManager").GetComponent<SubtitleManager>();
        subtitles.DisplayTime = 0.5f;
        for (int row = 0; row < 4; row++)
        {
            var text = Make("IntroSubtitle" + row);
            // Text is a UI graphic laid out by a RectTransform, so one is added first in place of
            // the plain Transform.
            text.AddComponent<RectTransform>();
            subtitles.Subtitles.Add(text.AddComponent<Text>());
            text.AddComponent<CSVIntroTextHandler>().Row = row;
        }

        var skip = Make("Skip");
        // The skip control reads this HoldInput as its button, with TimeToActivate set to 1; the
        // hint under it starts hidden.
        var hold = skip.AddComponent<HoldInput>();
        hold.TimeToActivate = 1f;
        skip.AddComponent<SkipController>().SkipButton = hold;
        Make("SkipHint", skip.transform).SetActive(false);
    }

    public static void BuildLevel1(bool sandbox)
    {
        // Checked by name: coming from the intro, the kept GameLogic is still there and no second
        // set is made; loaded first, Level1 makes the managers with the sandbox flag.
        if (GameObject.Find("GameLogic") == null) BuildManagers(sandbox);

        var cam = MakeCamera("Main Camera", new Vector3(0, 4, -8));
        // The camera ignores the Player tag, which Player sets on both characters.
        cam.gameObject.AddComponent<CameraController>().IgnoreTags.Add("Player");
        cam.gameObject.AddComponent<VignetteController>().Vignette = 4;

        // A 40 x 1 x 40 box centred at y = -0.5 spans y -1 to 0, so its top is the y = 0 plane the
        // players start on.
        Make("Floor", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        Make("ContextualInputHint").AddComponent<RawImage>();

        var farticles = Host.Prefab(new GameObject("Farticles"));
        var deadParticles = Host.Prefab(new GameObject("DeadParticles"));
        // Masses 80 and 40, two units apart on x. Each one's follow target is the other;
        // BoboActionController.PlaceCompanion uses that target as the companion it sets down.
        var bobo = Player<BoboActionController>("Bobo", new Vector3(0, 0, 0), 80, farticles, deadParticles);
        var ugh = Player<UghActionController>("Ugh", new Vector3(2, 0, 0), 40, farticles, deadParticles);
        bobo.GetComponent<PlayerFollowController>().Target = ugh;
        ugh.GetComponent<PlayerFollowController>().Target = bobo;

        BuildMenus();
        BuildEnd(bobo.GetComponent<PlayerSuperController>());
    }

    /// <summary>
    /// Every player gets the same components; TAction picks the action controller, the one part
    /// that differs.
    /// </summary>
    public static GameObject Player<TAction>(string name, Vector3 position, float mass, GameObject farticles, GameObject deadParticles) where TAction : PlayerActionController
    {
        var go = Make(name, null, position);
        go.tag = "Player";
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody>().mass = mass;
        var capsule = go.AddComponent<CapsuleCollider>();
        // The centre is lifted 1 unit, the same height the interaction offset below uses.
        capsule.center = new Vector3(0, 1, 0);
        capsule.radius = 0.4f;
        go.AddComponent<PlayerMovementController>();
        var action = go.AddComponent<TAction>();
        action.FarticlesPrefab = farticles;
        action.DeadParticlesPrefab = deadParticles;
        var input = go.AddComponent<PlayerInputController>();
        input.InteractionRadius = 1.5f;
        input.InteractionOffset = new Vector3(0, 1, 0);
        var follow = go.AddComponent<PlayerFollowController>();
        follow.ActionFollowThreshold = 1;
        follow.MovementFollowThreshold = 1;
        // Added last: AddComponent runs each Awake at once, so when this one's Awake runs, all the
        // other player components are already on the object.
        go.AddComponent<PlayerSuperController>();
        return go;
    }

    static void BuildMenus()
    {
        var menu = Make("UIMenu").AddComponent<UIMenu>();
        // Main menu buttons use label rows 0 to 3. The pause list adds Resume on row 4, doing
        // START, and reuses rows 1 and 3, so its settings and quit buttons show the main menu's
        // texts.
        menu.ButtonsMainMenu.Add(MenuButton("StartButton", menu.transform, 0, UIMenuAction.START));
        menu.ButtonsMainMenu.Add(MenuButton("SettingsButton", menu.transform, 1, UIMenuAction.SETTINGS));
        menu.ButtonsMainMenu.Add(MenuButton("CreditsButton", menu.transform, 2, UIMenuAction.CREDITS));
        menu.ButtonsMainMenu.Add(MenuButton("QuitButton", menu.transform, 3, UIMenuAction.QUIT));
        menu.ButtonsStartMenu.Add(MenuButton("ResumeButton", menu.transform, 4, UIMenuAction.START));
        menu.ButtonsStartMenu.Add(MenuButton("PauseSettingsButton", menu.transform, 1, UIMenuAction.SETTINGS));
        menu.ButtonsStartMenu.Add(MenuButton("PauseQuitButton", menu.transform, 3, UIMenuAction.QUIT));

        var credits = Make("CREDITS");
        credits.AddComponent<UIMenuCredits>();
        // Credits text uses row 13, after the settings labels on rows 5 to 12.
        Label("CreditsText", credits.transform, 13);

        var settings = Make("SETTINGS").AddComponent<UIMenuSettings>();
        var sensitivity = new List<string>();
        // Sensitivity options are the 11 strings "0" to "10"; i <= 10 includes the last.
        for (int i = 0; i <= 10; i++) sensitivity.Add(i.ToString());
        Setting(settings, "Language_Input", 5, "English", "Deutsch");
        Setting(settings, "Fullscreen_Input", 6, "Off", "On");
        // No options are given here, so this list stays empty and setting CurrentGameSetting
        // leaves the text unchanged, as no index is in range.
        Setting(settings, "DisplayResolution_Input", 7);
        Setting(settings, "CameraX-Axis_Input", 8, "Normal", "Inverted");
        Setting(settings, "CameraY-Axis_Input", 9, "Normal", "Inverted");
        Setting(settings, "Camera-Sensitivity_Input", 10, sensitivity.ToArray());
        Setting(settings, "Graphics-Quality_Input", 11);
        Setting(settings, "Controls_Input", 12);
    }

    static GameObject Label(string name, Transform parent, int row)
    {
        var go = Make(name, parent);
        go.AddComponent<TextMesh>();
        go.AddComponent<CSVMenuTextHandler>().Row = row;
        return go;
    }

    static GameObject MenuButton(string name, Transform parent, int row, UIMenuAction action)
    {
        var go = Label(name, parent, row);
        var button = go.AddComponent<UIMenuButton>();
        button.UIMenuAction = action;
        button.Highlight = Make(name + "Highlight", go.transform);
        return go;
    }

    static void Setting(UIMenuSettings settings, string name, int labelRow, params string[] options)
    {
        // "Language_Input" gives a label named "Language_Label" on the given row, with the value
        // text as its child. Fields join UIMenuSettings in call order.
        var row = Label(name.Replace("_Input", "_Label"), settings.transform, labelRow);
        var go = Make(name, row.transform);
        go.AddComponent<TextMesh>();
        var setting = go.AddComponent<GameSetting>();
        setting.GameSettingsList.AddRange(options);
        settings.GameSettingsList.Add(setting);
    }

    // The end: Bobo's lever in front of him raises the end platform, whose panel fades in.
    static void BuildEnd(PlayerSuperController bobo)
    {
        var panel = Make("EndPanel");
        panel.AddComponent<Image>();
        // Disabled, FadeInAfter does not run Update, but its Awake already ran and made the panel
        // transparent. Once enabled, with FadeAfter 0 and FadeSpeed 1, it fades in over about a
        // second, then changes to EndGameState once.
        panel.AddComponent<FadeInAfter>().enabled = false;

        var platform = Make("EndPlatform", null, new Vector3(6, 0, 6)).AddComponent<FloatingPlatform>();
        // Read after Make placed the object, so the platform goes from (6, 0, 6) to (6, 3, 6),
        // three units up.
        platform.StartPosition = platform.transform.position;
        platform.EndPosition = platform.StartPosition + new Vector3(0, 3, 0);
        platform.Speed = 0.5f;
        platform.isEndMechanism = true;
        platform.FadeOutPanel = panel;
        // The raised look starts hidden and the lowered one shown, matching the platform's start.
        platform.ActiveRepresentation = Make("EndPlatformRaised", platform.transform);
        platform.ActiveRepresentation.SetActive(false);
        platform.NotActiveRepresentation = Make("EndPlatformLowered", platform.transform);

        var lever = Make("EndLever", null, new Vector3(0, 0.5f, -1.5f));
        lever.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1, 0.5f);
        lever.AddComponent<MeshRenderer>();
        lever.AddComponent<Interactable>().character = bobo;
        var actuator = lever.AddComponent<Lever>();
        // The end platform is the one mechanism in this lever's list.
        actuator.Mechanisms.Add(platform);
        actuator.ActiveRepresentation = Make("EndLeverOn", lever.transform);
        actuator.NotActiveRepresentation = Make("EndLeverOff", lever.transform);
    }
}
