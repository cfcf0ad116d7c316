/*
 * Builds small levels in code, with managers, a camera, a floor and both players, and places one
 * mechanism in each test. The mechanisms covered are the camera controller and switcher, camera
 * attractors, locks, a pressure plate with a lamp and end trigger, moving and floating platforms,
 * a destroyable rock with Ugh's pentachoron, and translated cutscenes. Players are driven with
 * keys over frames. The tests read positions, animator bools, the game state and which On/Off look
 * of a piece is found. Bobo and Ugh are static fields set on each Level call, so a test must call
 * Level before using them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utils.Settings;
using Xunit;

/// <summary>The level's pieces, built as scenes around the example's managers and players.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// These fields are reassigned by every Level call and refer to the current scene's players.
    /// </summary>
    static GameObject Bobo, Ugh;

    // Managers, camera, floor, Bobo (in control, in the sandbox) at the origin and Ugh at (2, 0, 0).
    static void Level(Action build, Vector3 camera = default(Vector3))
    {
        Scene(() =>
        {
            Levels.BuildManagers(true);
            Levels.MakeCamera("Main Camera", camera == Vector3.zero ? new Vector3(0, 4, -8) : camera).gameObject.AddComponent<CameraController>().IgnoreTags.Add("Player");
            // A 1-unit-high box centred at y -0.5 puts the floor's top at y 0, where the players
            // stand; it is 40 by 40 units.
            Levels.Make("Floor", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
            Levels.Make("ContextualInputHint").AddComponent<RawImage>();
            // The single particles prefab fills both particle slots of both players.
            var particles = Host.Prefab(new GameObject("Particles"));
            Bobo = Levels.Player<BoboActionController>("Bobo", Vector3.zero, 80, particles, particles);
            Ugh = Levels.Player<UghActionController>("Ugh", new Vector3(2, 0, 0), 40, particles, particles);
            // Each player follows the other.
            Bobo.GetComponent<PlayerFollowController>().Target = Ugh;
            Ugh.GetComponent<PlayerFollowController>().Target = Bobo;
            build();
        });
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null)
    {
        var box = Levels.Make(name, parent, position).AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box.gameObject;
    }

    /// <summary>
    /// The actuator is a 0.5 by 1 by 0.5 box whose Interactable is given the character's
    /// controller, and it drives the listed mechanisms. Its On and Off children follow the name +
    /// "On" / "Off" pattern that Shows looks up.
    /// </summary>
    static T Actuator<T>(string name, Vector3 position, GameObject character, params Mechanism[] mechanisms) where T : Actuator
    {
        var go = Box(name, position, new Vector3(0.5f, 1, 0.5f));
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Interactable>().character = character.GetComponent<PlayerSuperController>();
        var actuator = go.AddComponent<T>();
        actuator.Mechanisms.AddRange(mechanisms);
        actuator.ActiveRepresentation = Levels.Make(name + "On", go.transform);
        actuator.NotActiveRepresentation = Levels.Make(name + "Off", go.transform);
        return actuator;
    }

    /// <summary>
    /// The platform travels from start to rise units above it at speed 1, along an ease-in-out
    /// curve from 0 to 1, and has the same On/Off children as an actuator.
    /// </summary>
    static T Platform<T>(string name, Vector3 start, float rise, bool cycle) where T : MovingPlatform
    {
        var platform = Box(name, start, new Vector3(1.5f, 0.5f, 1.5f)).AddComponent<T>();
        platform.StartPosition = start;
        platform.EndPosition = start + Vector3.up * rise;
        platform.Speed = 1;
        platform.Cycle = cycle;
        platform.Curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        platform.ActiveRepresentation = Levels.Make(name + "On", platform.transform);
        platform.NotActiveRepresentation = Levels.Make(name + "Off", platform.transform);
        return platform;
    }

    // Holds the key one frame, then lets go.
    static void Press(KeyCode key)
    {
        Frames(1, key);
        Frames(1);
    }

    /// <summary>
    /// The cutscene is a 2-unit trigger box that reads its lines from the CSV text. Its camera view
    /// sits 2 up and 3 back: Greeting at (3, 0.9, 0) gives (3, 2.9, -3).
    /// </summary>
    static Cutscene Cutscene(string name, Vector3 position, SpeechBubble bubble, string csv)
    {
        var cutscene = Box(name, position, Vector3.one * 2, true).AddComponent<Cutscene>();
        cutscene.SpeechBubblePrefab = bubble;
        cutscene.CinematicCSV = new TextAsset(csv);
        cutscene.CameraPosition = Levels.Make(name + "View", null, position + new Vector3(0, 2, -3)).transform;
        cutscene.CameraTarget = cutscene.transform;
        cutscene.animator = cutscene.gameObject.AddComponent<Animator>();
        return cutscene;
    }

    // Of a piece's two looks only the one for its state shows
    static void Shows(bool on, string name)
    {
        // GameObject.Find only returns active objects, so the hidden look must come back null.
        Assert.Equal(on, GameObject.Find(name + "On") != null);
        Assert.Equal(!on, GameObject.Find(name + "Off") != null);
    }

    static Transform View => Camera.main.transform;

    static bool CameraControlled => Camera.main.GetComponent<CameraController>().enabled;

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Vectors count as equal within 0.05 units, and the message shows both.
        Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected + " / " + actual);
    }

    [Fact]
    public void TheCameraOrbitsBoboAvoidsObstaclesResetsBehindHimAndGivesWayToTheSwitcherFacedByABillboard()
    {
        Transform billboard = null;
        Level(() =>
        {
            var switcher = Levels.Make("CameraSwitcher").AddComponent<CameraSwitcher>();
            switcher.MainCamera = Camera.main;
            // The five views sit at x = -6 + 3i: -6, -3, 0, 3 and 6, all at height 5 and z -5.
            for (int i = 0; i < 5; i++) switcher.cameras.Add(Levels.Make("View" + i, null, new Vector3(-6 + 3 * i, 5, -5)).AddComponent<Camera>());
            billboard = Levels.Make("Billboard", null, new Vector3(0, 1, 5)).transform;
            billboard.gameObject.AddComponent<BillboardOnCamera>();
        }, new Vector3(1, 9, 0));
        var camera = Camera.main.GetComponent<CameraController>();
        Frames(60);
        Assert.Same(Bobo.transform, camera.ActivePlayer);
        // After 60 frames, the camera must reach its highest elevation at a radius of 9.9 to 10.
        Assert.Equal(camera.MaxElevation, camera.Elevation);
        Assert.InRange(camera.Radius, 9.9f, 10f);

        // One turn passes 0, whichever way the X axis setting turns
        Func<float> signed = () => camera.Polar > 180 ? camera.Polar - 360 : camera.Polar;
        // Five frames right and then ten frames left must end at the negative of the first turn,
        // with the polar angle staying inside [0, 360], so the angle wraps across 0.
        Frames(5, KeyCode.Keypad6);
        float turned = signed();
        Assert.NotEqual(0f, turned);
        Assert.InRange(camera.Polar, 0f, 360f);
        Frames(10, KeyCode.Keypad4);
        Assert.InRange(camera.Polar, 0f, 360f);
        Assert.Equal(-turned, signed(), 2);

        // The wall sits at 0.6 of the camera's offset from Bobo at the origin, in the line of
        // sight, so the radius must shrink from about 10 to between 4.5 and 6.
        var wall = Box("Wall", View.position * 0.6f, Vector3.one);
        Frames(1);
        Assert.InRange(camera.Radius, 4.5f, 6f);
        wall.SetActive(false);
        Frames(1);
        // One frame after the wall goes, the radius has not yet grown back past 6.5.
        Assert.InRange(camera.Radius, 4.5f, 6.5f);

        Frames(1, KeyCode.Keypad0);
        Frames(60);
        // The reset must bring the polar angle to 90 and put the camera past z 3.
        Assert.Equal(90f, camera.Polar, 1);
        Assert.True(View.position.z > 3);

        // Key 3 picks View2, at (0, 5, -5), and turns the camera controller off; key 0 turns it
        // back on.
        Press(KeyCode.Alpha3);
        Assert.Equal(new Vector3(0, 5, -5), View.position);
        Assert.False(CameraControlled);
        // The billboard's forward must point from the billboard towards the camera.
        Near((View.position - billboard.position).normalized, billboard.forward);
        Press(KeyCode.Alpha0);
        Assert.True(CameraControlled);
    }

    [Fact]
    public void ACameraAttractorDrawsTheCameraToItsTargetsWhileTheControllablePlayerIsInside()
    {
        CameraAttractor zone = null;
        Level(() =>
        {
            // The trigger zone, 4 by 2 by 2 and centred at z 4, lies in front of Bobo, who walks
            // into it with W.
            zone = Box("Attractor", new Vector3(0, 0.9f, 4), new Vector3(4, 2, 2), true).AddComponent<CameraAttractor>();
            zone.AttractCameraPosition = zone.AttractLookAt = true;
            zone.NewMoveSpeed = 5;
            zone.InputBlockTime = 0.4f;
            // Child order matters: MoveTarget and LookAtTarget come first, and the visualizer is
            // child 2, read at the end of the test. The targets are placed at world positions, as
            // the view checks show.
            Levels.Make("MoveTarget", zone.transform, new Vector3(0, 6, 0));
            Levels.Make("LookAtTarget", zone.transform, new Vector3(0, 0, 6));
            Levels.Make("Visualizer", zone.transform, zone.transform.position).AddComponent<MeshRenderer>();
        });
        var bobo = Bobo.GetComponent<PlayerSuperController>();
        Frames(40, KeyCode.W);
        // Entering blocks the input for InputBlockTime.
        Assert.False(bobo.InputController.IsControllable);
        // After the block ends, the camera must sit at (0, 6, 0) and look towards (0, 0, 6), with
        // the visualizer's renderer turned off.
        Frames(60);
        Assert.True(bobo.InputController.IsControllable);
        Assert.Same(zone, bobo.CurrentCameraAttractor);
        Assert.False(CameraControlled);
        Near(new Vector3(0, 6, 0), View.position);
        Near(new Vector3(0, -6, 6).normalized, View.forward);
        Assert.False(zone.transform.GetChild(2).GetComponent<MeshRenderer>().enabled);

        // Walking back out must clear the attractor and hand the camera back to its controller.
        Frames(20, KeyCode.S);
        Assert.Null(bobo.CurrentCameraAttractor);
        Assert.True(CameraControlled);
    }

    [Fact]
    public void ALockOpensOnlyWhileBobosButtonAndUghsLeverAreBothOn()
    {
        Lock door = null;
        Level(() =>
        {
            door = Levels.Make("Door", null, new Vector3(1, 1, -4)).AddComponent<Lock>();
            door.gameObject.AddComponent<Animator>();
            door.SpecialUghOpening = true;
            // Each actuator stands in front of its own player, at Bobo's x of 0 and Ugh's x of 2,
            // and both drive the same door.
            Actuator<Button>("Button", new Vector3(0, 0.5f, -1.2f), Bobo, door);
            Actuator<Lever>("Lever", new Vector3(2, 0.5f, -1.2f), Ugh, door);
        });
        var animator = door.GetComponent<Animator>();
        // Bobo's button alone must leave the door shut while setting the SpecialUghDoor bool.
        Press(KeyCode.E);
        Assert.False(door.Activated);
        Assert.False(animator.GetBool("Open"));
        Assert.True(animator.GetBool("SpecialUghDoor"));

        Press(KeyCode.LeftShift);
        Shows(false, "Lever");
        // Ugh's lever added to the button must open the door, clear SpecialUghDoor and show the
        // lever's On look; pulling the lever again must shut the door.
        Press(KeyCode.E);
        Assert.True(door.Activated);
        Assert.True(animator.GetBool("Open"));
        Assert.False(animator.GetBool("SpecialUghDoor"));
        Shows(true, "Lever");

        Press(KeyCode.E);
        Assert.False(animator.GetBool("Open"));
        Shows(false, "Lever");
    }

    [Fact]
    public void BothPlayersOnThePressurePlateLightItsLampAfterTheDelayAndHoldTheEndTrigger()
    {
        PressurePlate plate = null;
        EndTrigger end = null;
        var on = new Material();
        Renderer lamp = null;
        Level(() =>
        {
            lamp = Levels.Make("Lamp", null, new Vector3(1, 3, 6)).AddComponent<MeshRenderer>();
            // Slot 1 holds the bulb, and its original material serves as the lamp's off material.
            lamp.sharedMaterials = new[] { new Material(), new Material() };
            var bulb = lamp.gameObject.AddComponent<IndicatorLamp>();
            bulb.LightBulbMaterialID = 1;
            bulb.LightOnMaterial = on;
            bulb.LightOffMaterial = lamp.sharedMaterials[1];
            // The plate and the end trigger share a footprint, 6 by 3 units centred at (1, 4),
            // which spans both players' start x when they walk forward.
            plate = Box("Plate", new Vector3(1, 0, 4), new Vector3(6, 0.2f, 3), true).AddComponent<PressurePlate>();
            plate.NeededMass = 100;
            plate.Mechanisms.Add(bulb);
            plate.ActiveRepresentation = Levels.Make("PlateOn", plate.transform);
            plate.NotActiveRepresentation = Levels.Make("PlateOff", plate.transform);
            end = Box("End", new Vector3(1, 0.9f, 4), new Vector3(6, 2, 3), true).AddComponent<EndTrigger>();
            end.LerpToFeedBackCamera = true;
            end.FeedbackCamera = Levels.Make("EndCamera", null, new Vector3(1, 8, 0)).AddComponent<Camera>();
        });
        // With Bobo walked onto the plate alone, neither the plate nor the end trigger is on.
        Frames(50, KeyCode.W);
        Assert.False(plate.Activated);
        Assert.False(end.Activated);

        Press(KeyCode.LeftShift);
        Frames(40, KeyCode.W);
        // With Ugh walked on too, the plate and end trigger switch on at once, but the lamp must
        // not change until the following 70 frames have passed.
        Assert.True(plate.Activated);
        Shows(true, "Plate");
        Assert.True(end.Activated);
        Assert.NotSame(on, lamp.sharedMaterials[1]);
        Frames(70);
        Assert.Same(on, lamp.sharedMaterials[1]);
        // The end trigger takes the camera to (1, 8, 0), facing Ugh.
        Assert.False(CameraControlled);
        Near(new Vector3(1, 8, 0), View.position);
        Near((Ugh.transform.position - View.position).normalized, View.forward);

        // Walking Ugh off must turn everything off and hand the camera back.
        Frames(40, KeyCode.S);
        Assert.False(plate.Activated);
        Shows(false, "Plate");
        Assert.False(end.Activated);
        Assert.True(CameraControlled);
    }

    [Fact]
    public void BobosLeverRunsThePlatformsWithItsFeedbackCameraAndTheCyclingOneTurnsBackOffUgh()
    {
        MovingPlatform lift = null, cycling = null;
        FloatingPlatform floating = null;
        GameObject boulder = null;
        Level(() =>
        {
            // Bobo rests a contact offset above the lift
            lift = Platform<MovingPlatform>("Lift", new Vector3(0, -0.255f, 0), 1, false);
            // The cycling platform starts 0.25 up and rises 4 units, and the boulder rests on it.
            cycling = Platform<MovingPlatform>("Cycling", new Vector3(4, 0.25f, 0), 4, true);
            Box("TurnBack", new Vector3(3, -0.5f, 0), new Vector3(4, 0.5f, 1.5f), true, cycling.transform).AddComponent<ChangeMovingPlatformDirection>();
            // The boulder's centre is 0.75 above the platform's centre: 0.25 for half the platform
            // plus 0.5 for half the boulder, which is checked on every frame below.
            boulder = Box("Boulder", new Vector3(4, 1, 0), Vector3.one);
            boulder.tag = "Boulder";
            boulder.AddComponent<Rigidbody>();
            floating = Platform<FloatingPlatform>("Floating", new Vector3(-4, 0, 0), 3, false);
            var lever = Actuator<Lever>("Lever", new Vector3(0, 0.5f, -1.2f), Bobo, lift, cycling, floating);
            lever.FeedbackCamera = Levels.Make("FeedbackCamera", null, new Vector3(0, 6, -6)).AddComponent<Camera>();
            lever.FeedbackDuration = 1;
        });
        Frames(1, KeyCode.E);
        // After 24 frames, the feedback camera must show while Bobo rides the lift, parented to
        // it, halfway up at 0.5.
        Frames(24);
        Assert.Equal(new Vector3(0, 6, -6), View.position);
        Assert.Same(lift.transform, Bobo.transform.parent);
        Assert.Equal(0.5f, Bobo.transform.position.y, 2);
        // After 30 more frames, the feedback has ended, and Bobo must stand at the lift's top of 1
        // while the floating platform has risen past 1.5.
        Frames(30);
        Assert.NotEqual(new Vector3(0, 6, -6), View.position);
        Assert.True(CameraControlled);
        Assert.Equal(1f, Bobo.transform.position.y, 2);
        Assert.True(floating.transform.position.y > 1.5f);
        Shows(true, "Lift");
        Shows(true, "Floating");

        // The starting value of 9 is above every height the platform reaches, so the first frame
        // sets lowest.
        float lowest = 9;
        for (int i = 0; i < 60; i++)
        {
            Frames(1);
            lowest = Mathf.Min(lowest, cycling.transform.position.y);
            Assert.Equal(cycling.transform.position.y + 0.75f, boulder.transform.position.y, 2);
        }
        // The lowest point must lie between 2.5 and 3.5, far above the 0.25 start, so the cycling
        // platform reverses on the way down.
        Assert.InRange(lowest, 2.5f, 3.5f);

        // Pulling the lever again brings Bobo back down to 0 and starts lowering the floating
        // platform.
        Frames(1, KeyCode.E);
        Frames(60);
        Assert.Equal(0f, Bobo.transform.position.y, 2);
        Assert.True(floating.transform.position.y < 2.9f);
        Shows(false, "Lift");
        Shows(false, "Floating");
    }

    [Fact]
    public void ThreeHitsBreakARockWhoseResourcesFlyToUghAndShowHisPentachoronEffectAndHint()
    {
        DestroyableRock rock = null;
        PentachoronEffect effect = null;
        RawImage hint = null;
        var one = new Texture2D(1, 1);
        Level(() =>
        {
            // Each resource is a 0.3-unit box with a trigger sphere of radius 2 around it.
            var resource = Host.Prefab(Box("AlienResource", Vector3.zero, Vector3.one * 0.3f));
            var reach = resource.AddComponent<SphereCollider>();
            reach.isTrigger = true;
            reach.radius = 2;
            resource.AddComponent<AlienResource>();
            rock = Box("Rock", new Vector3(2, 0.5f, -1.5f), Vector3.one).AddComponent<DestroyableRock>();
            rock.gameObject.AddComponent<MeshRenderer>();
            rock.AlienResourcePrefab = resource;
            rock.ResourceAmount = 2;
            // The clip lasts one second, at 44100 samples and 44100 Hz in mono; its name reappears
            // in the AudioObject that is looked up below.
            rock.DestroySounds = new[] { AudioClip.Create("RockBreak", 44100, 1, 44100, false) };
            // The rubble starts hidden and is child 0 of the rock, checked after the break.
            Levels.Make("Rubble", rock.transform).SetActive(false);
            var ugh = Ugh.GetComponent<UghActionController>();
            ugh.HasPentachoron = true;
            effect = Levels.Make("PentachoronEffect", Ugh.transform, new Vector3(2, 2, 0)).AddComponent<PentachoronEffect>();
            effect.Ugh = ugh;
            effect.RaiseHeight = effect.RaiseSpeed = 1;
            ugh.PentachoronEffect = effect;
            Levels.Make("Pentachoron", effect.transform).AddComponent<MeshRenderer>();
            hint = Levels.Make("PentachoronHint").AddComponent<RawImage>();
            var icon = hint.gameObject.AddComponent<PentachoronHint>();
            icon.Ugh = ugh;
            icon.NormalOneDisplay = one;
        });
        var pentachoron = effect.transform.GetChild(0).GetComponent<MeshRenderer>();
        Assert.False(pentachoron.enabled);
        Press(KeyCode.LeftShift);
        // Two hits leave the rock visible; the third hides it, shows the rubble, plays the sound
        // and throws a resource to y 2 or higher.
        Press(KeyCode.Q);
        Press(KeyCode.Q);
        Assert.True(rock.GetComponent<MeshRenderer>().enabled);
        Frames(1, KeyCode.Q);
        Assert.False(rock.GetComponent<MeshRenderer>().enabled);
        Assert.True(rock.transform.GetChild(0).gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("AudioObject RockBreak"));
        Assert.True(GameObject.Find("AlienResource(Clone)").transform.position.y >= 2);

        Frames(30);
        // ResourceAmount 2 becomes 2 pentachoron units once the resources reach Ugh.
        Assert.Equal(2, Ugh.GetComponent<UghActionController>().PentachoronUnits);
        Assert.True(pentachoron.enabled);
        Assert.True(effect.transform.position.y > 2);
        Assert.Same(one, hint.texture);
        // Sixty frames later, the pentachoron is hidden again and the effect is back at its start
        // height of 2; after 30 more frames, the hint's texture is cleared.
        Frames(60);
        Assert.False(pentachoron.enabled);
        Assert.Equal(2f, effect.transform.position.y, 1);
        Frames(30);
        Assert.Null(hint.texture);
        Frames(31);
        // Unity's overloaded == is true for a destroyed object, whereas Assert.Null would test for
        // a real null reference.
        Assert.True(rock == null);
    }

    [Fact]
    public void CutscenesStartOnceFromTheirTriggersAndPageThroughTheLinesOfTheCurrentLanguage()
    {
        Cutscene greeting = null, farewell = null;
        var language = Settings.GetSetting<LanguageSettings>();
        int was = language.LanguageId;
        // Language 1 is set while the level is built and restored afterwards; the pages below are
        // still German, so the lines are taken when the scene loads.
        language.LanguageId = 1;
        try
        {
            Level(() =>
            {
                var bubble = Host.Prefab(new GameObject("SpeechBubble")).AddComponent<SpeechBubble>();
                bubble.Bubble = Levels.Make("Bubble", bubble.transform).AddComponent<Image>();
                bubble.Arrow = Levels.Make("Arrow", bubble.transform).AddComponent<RawImage>();
                var text = Levels.Make("Text", bubble.transform);
                text.AddComponent<RectTransform>().sizeDelta = new Vector2(70, 14);
                bubble.Text = text.AddComponent<Text>();
                // Row 0 names the animator bools for the second and third columns; row 1 holds
                // English and row 2 German, one column per page group.
                greeting = Cutscene("Greeting", new Vector3(3, 0.9f, 0), bubble, "0,Wave,Nod\nHi there,Short,Bye\nHallo lieber Freund,Kurz,Tschuess\n");
                var bobo = Bobo.GetComponent<PlayerInputController>();
                greeting.gameObject.AddComponent<CutsceneAutomaticTrigger>().Character = bobo;
                farewell = Cutscene("Farewell", new Vector3(-2.5f, 0.9f, 0), bubble, "0\nSee you\nBis bald\n");
                farewell.EnabledForPlaying = false;
                farewell.gameObject.AddComponent<CutsceneInteractionTrigger>().Character = bobo;
                greeting.EnableCutscenes.Add(farewell);
                // The greeting disables itself and enables the farewell, so it plays once and the
                // farewell only plays after it.
                greeting.DisableCutscenes.Add(greeting);
            });
        }
        finally
        {
            language.LanguageId = was;
        }
        // The page is read from the bubble's Text object, which is gone once the cutscene ends.
        Func<string> page = () => GameObject.Find("Text").GetComponent<Text>().text;
        Press(KeyCode.E);
        // Farewell is not yet enabled, so E starts nothing and the sandbox state remains.
        Assert.Equal("SandboxPlayState", State);

        Frames(20, KeyCode.D);
        Assert.Equal("CutsceneState", State);
        // The 70 by 14 text box shows the long German line one word per page.
        Assert.Equal("Hallo", page());
        Frames(80);
        Assert.False(CameraControlled);
        Near(new Vector3(3, 2.9f, -3), View.position);
        Near((greeting.transform.position - View.position).normalized, View.forward);

        var pages = new[] { "lieber", "Freund", "Kurz", "Tschuess" };
        for (int i = 0; i < pages.Length; i++)
        {
            Press(i == 2 ? KeyCode.Space : KeyCode.E);
            Assert.Equal(pages[i], page());
            // The Wave bool is set from the second column's page, Kurz, and the Nod bool from the
            // third's, Tschuess; Space turns a page as E does.
            Assert.Equal(i >= 2, greeting.animator.GetBool("Wave"));
            Assert.Equal(i >= 3, greeting.animator.GetBool("Nod"));
        }
        Frames(1, KeyCode.E);
        Assert.Equal("PlayState", State);
        Assert.True(CameraControlled);
        Assert.Null(GameObject.Find("Text"));
        Assert.False(greeting.EnabledForPlaying);

        Frames(20, KeyCode.A);
        // Walking left to the farewell and pressing E starts it, since the greeting has enabled
        // it.
        Press(KeyCode.E);
        Assert.Equal("CutsceneState", State);
        Assert.Equal("Bis bald", page());
        // A language change shows the page in the new language.
        language.LanguageId = 0;
        language.Apply();
        // The id is put back right after Apply, so later tests keep the earlier value.
        language.LanguageId = was;
        Assert.Equal("See you", page());
        Press(KeyCode.E);
        Frames(1, KeyCode.E);
        Assert.Equal("PlayState", State);
        Assert.True(farewell.HasBeenPlayed);
    }
}
