/*
 * Checks a range of game components by building small scenes, stepping frames and asserting on the
 * results. The components covered are break-room weapons, an attractor, audio objects, ambient
 * effects, the intro camera, debug keys, save/load, labels and two image effects. Each test
 * creates its objects inside a Scene callback using the helpers Clip, Add and Box. It then
 * advances with Frames, optionally holding a key, and checks positions, flags, animator parameters
 * and material values. Locals are declared null outside the callback so the test body can read
 * them once the scene exists.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Utils;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class MiscTests : GameTest
{
    /// <summary>
    /// One second of mono audio: 44100 samples at 44100 samples per second, not streamed. The name
    /// matters because later checks find objects by it, such as "AudioObject PneumaticOn".
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    /// <summary>
    /// Makes the named object through Levels.Make with an optional parent and position, then
    /// returns the new component rather than the object. Callers set its fields directly and reach
    /// the object through gameObject.
    /// </summary>
    static T Add<T>(string name, Vector3 position = default(Vector3), Transform parent = null) where T : Component { return Levels.Make(name, parent, position).AddComponent<T>(); }

    /// <summary>
    /// Returns the collider instead of the object so callers can set its size inline.
    /// </summary>
    static BoxCollider Box(GameObject go, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Passes when the two points are less than 0.01 units apart. On failure it reports the actual
    /// vector.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString()); }

    [Fact]
    public void BreakRoomWeaponsLockOnToTheFirstPlayerInAndStandDownForAWalker()
    {
        PausenRaumManager room = null;
        PausenraumWeaponController gun = null;
        LaserWeaponController laser = null;
        WalkAwayToPosition walker = null;
        Scene(() =>
        {
            Levels.BuildLevel1(true);
            // With the trigger sized 4x2x2 at (3,1,0), the room spans x 1 to 5, y 0 to 2 and z -1
            // to 1. The walker starts at x 6.5, outside the room, and its target (4,1,0) lies
            // inside.
            room = Add<PausenRaumManager>("BreakRoom", new Vector3(3, 1, 0));
            Box(room.gameObject, true).size = new Vector3(4, 2, 2);
            gun = Add<PausenraumWeaponController>("Gun", new Vector3(3, 3, 0), room.transform);
            gun.gameObject.AddComponent<Animator>();
            gun.EndBone = Levels.Make("EndBone", gun.transform, new Vector3(3, 2.5f, 0)).transform;
            gun.TargetParent = room.transform;
            gun.Pneumatic_On = Clip("PneumaticOn");
            gun.Pneumatic_Off = Clip("PneumaticOff");
            laser = Add<LaserWeaponController>("Laser", new Vector3(3, 3, 2), room.transform);
            laser.Pneumatic_On = laser.Pneumatic_Off = gun.Pneumatic_Off;
            laser.LaserStaebe = new[] { Levels.Make("Stick", null, new Vector3(0, 3, 2)) };
            room.Weapons.AddRange(new[] { gun, laser });
            walker = Add<WalkAwayToPosition>("Walker", new Vector3(6.5f, 1, 0));
            Box(walker.gameObject);
            walker.TargetPosition = new Vector3(4, 1, 0);
        });
        var ugh = GameObject.Find("Ugh").transform;

        // Ugh stands in the room: the weapons lock on to him.
        Assert.Equal(1, room.NumberOfCharactersInside);
        Assert.True(gun.LockOn && laser.LockOn && gun.GetComponent<Animator>().GetBool("LockOn"));
        Assert.NotNull(GameObject.Find("AudioObject PneumaticOn"));

        // Bobo walks in and out; Ugh stays, so the weapons stay on him.
        Frames(25, KeyCode.RightArrow);
        // Twenty-five frames to the right bring Bobo inside the room, raising the count to 2.
        // Another 20 frames take him past x 5 and back out.
        Assert.Equal(2, room.NumberOfCharactersInside);
        Frames(20, KeyCode.RightArrow);
        Assert.Equal(1, room.NumberOfCharactersInside);
        Frames(40);
        Assert.True(gun.LockOn && Vector3.Angle(gun.EndBone.up, ugh.position - gun.EndBone.position) < 2);
        Near(new Vector3(3, 3, 2), laser.LaserStaebe[0].transform.position);

        // The clone is expected to be appended as room.Weapons[2] and parented to the room. It
        // should sit at (3,2,0), one unit below the gun at (3,3,0), turned to 30 degrees about z,
        // with IsChild set.
        gun.SpawnChild(new Vector3(0, 1, 0), 2);
        var child = room.Weapons[2];
        Assert.Same(room.transform, child.transform.parent);
        Near(new Vector3(3, 2, 0), child.transform.position);
        Assert.Equal(30, child.transform.eulerAngles.z, 3);
        Assert.True(child.GetComponent<Animator>().GetBool("IsChild"));

        // Ugh, the last one, leaves: all stand down, the clone too; the stick slides back.
        ugh.position = new Vector3(-10, 0, 0);
        Frames(30);
        Assert.False(gun.LockOn || laser.LockOn || child.LockOn || gun.GetComponent<Animator>().GetBool("LockOn"));
        Near(new Vector3(0, 3, 2), laser.LaserStaebe[0].transform.position);

        // Bobo walks back in; a walker coming in stands the weapons down.
        Frames(20, KeyCode.LeftArrow);
        Assert.True(gun.LockOn);
        // The walker now heads from x 6.5 to its target at x 4, inside the room. The weapons are
        // expected to stand down even though Bobo is still in the room.
        walker.Active = true;
        Frames(50);
        Assert.False(gun.LockOn || laser.LockOn);
    }

    [Fact]
    public void PausenRaumAttractorTurnsWeaponsInRangeAndPullsTheCloseOnesToItself()
    {
        PausenRaumAttractor attractor = null;
        Scene(() =>
        {
            attractor = Add<PausenRaumAttractor>("Attractor", new Vector3(5, 0, 0));
            attractor.LookAtDistance = 5;
            attractor.WiggleDistance = 2;
            // Seen from the attractor at x 5, the weapons are 1, 3 and 15 units away. The first is
            // within both LookAtDistance 5 and WiggleDistance 2. The second is within
            // LookAtDistance only, and the third is within neither.
            attractor.Weapons = new[] { 6f, 8f, 20f }.Select(x => Add<Rigidbody>("Weapon", new Vector3(x, 0, 0)).gameObject).ToArray();
        });
        var weapons = attractor.Weapons.Select(w => w.GetComponent<Rigidbody>()).ToArray();

        // The two weapons within 5 units face -x, toward the attractor. The one 15 units away
        // keeps its default forward.
        Near(Vector3.left, weapons[0].transform.forward);
        Near(Vector3.left, weapons[1].transform.forward);
        Near(Vector3.forward, weapons[2].transform.forward);
        // Pulled in, not pushed away.
        Assert.True(weapons[0].velocity.x < 0);
        Near(Vector3.zero, weapons[1].velocity);
    }

    [Fact]
    public void AudioObjectsPlayAtAPointOrOnAParentAndGoWhenDoneButStayWhilePaused()
    {
        var clip = Clip("Beep");
        var speaker = Levels.Make("Speaker", null, new Vector3(1, 2, 3)).transform;
        // Three overloads are used: at a world point, attached to a parent with a local offset,
        // and with no position.
        var atPoint = AudioManager.PlayAudioClip(clip, new Vector3(4, 0, 0));
        var onParent = AudioManager.PlayAudioClip(clip, speaker, Vector3.up);
        var stopped = AudioManager.PlayAudioClip(clip);
        Near(new Vector3(4, 0, 0), atPoint.transform.position);
        // Speaker (1,2,3) plus Vector3.up gives (1,3,3).
        Near(new Vector3(1, 3, 3), onParent.transform.position);
        Assert.Same(speaker, onParent.transform.parent);

        stopped.Stop();
        Frames(20);
        // Comparing with == uses Unity's equality, which also treats a destroyed object as null,
        // so this catches the AudioObject removing itself after Stop.
        Assert.True(stopped == null);
        Pausable.PauseAll();
        // The 60 paused frames are not counted against the one-second clip.
        Frames(60);
        Assert.False(atPoint == null);
        Pausable.ResumeAll();
        Frames(25);
        Assert.False(atPoint == null);
        Frames(10);
        // Together with the 20 frames before the pause, 45 running frames leave the objects alive
        // and 55 remove both.
        Assert.True(atPoint == null && onParent == null);
    }

    [Fact]
    public void AmbientPiecesPulseScrollBobResetShowTheInfoScreenAndIgnoreTheirCollider()
    {
        Light light = null;
        var lcd = new Material();
        Transform floater = null, boulder = null, visitor = null;
        Animator screen = null;
        Scene(() =>
        {
            var pulse = Add<PulseLight>("Lamp");
            light = pulse.gameObject.AddComponent<Light>();
            light.intensity = 3;
            pulse.MinIntensity = pulse.PulseSpeed = 1;
            var scroll = Add<ScrollLCD>("LCD");
            scroll.gameObject.AddComponent<MeshRenderer>().sharedMaterial = lcd;
            scroll.ScrollSpeed = 0.5f;
            var sinus = Add<SinusFloat>("Floater");
            sinus.Amplitude = sinus.Frequency = 2;
            floater = sinus.transform;
            boulder = Add<Boulder>("Boulder", new Vector3(0, 5, 0)).transform;
            screen = Add<InfoScreenController>("InfoScreen", new Vector3(10, 0, 0)).gameObject.AddComponent<Animator>();
            Box(screen.gameObject, true).size = new Vector3(2, 2, 2);
            // The ghost gets a solid box at the screen's position (10,0,0) and names the screen as
            // its Ugh. The test expects this overlap never to show the screen.
            Box(Add<IgnoreCollisionOnAwake>("Ghost", new Vector3(10, 0, 0)).gameObject).GetComponent<IgnoreCollisionOnAwake>().Ugh = screen.gameObject;
            // At x 20 the visitor is outside the screen's 2-unit trigger, which spans x 9 to 11.
            visitor = Box(Levels.Make("Visitor", null, new Vector3(20, 0, 0))).transform;
        });
        var lights = new float[400];
        var heights = new float[400];
        // The values are sampled once per frame for 400 frames so that the extremes of both waves
        // are captured.
        for (int i = 0; i < 400; i++)
        {
            Frames(1);
            lights[i] = light.intensity;
            heights[i] = floater.position.y;
        }
        // The light swings 2 about 1; the floater bobs within 2 of its start.
        Assert.True(lights.Min() is < -0.9f and >= -1 && lights.Max() is > 2.9f and <= 3);
        Assert.True(heights.Min() is < -0.5f and >= -2 && heights.Max() is > 0.5f and <= 2);
        // An offset of 4 at ScrollSpeed 0.5 corresponds to 8 time units over the 400 frames.
        Assert.Equal(4f, lcd.mainTextureOffset.x, 1);

        boulder.position = new Vector3(3, -25, 0);
        Frames(1);
        // After one frame far below, the boulder is expected back at its start (0,5,0).
        Near(new Vector3(0, 5, 0), boulder.position);

        // The ghost overlapped it from the start; only the visitor shows the screen.
        Assert.False(screen.GetBool("IsVisible"));
        visitor.position = new Vector3(10, 0, 0);
        Frames(1);
        Assert.True(screen.GetBool("IsVisible"));
        visitor.position = new Vector3(20, 0, 0);
        Frames(1);
        Assert.False(screen.GetBool("IsVisible"));
    }

    [Fact]
    public void TheIntroCameraMovesAlongTheGeneratedWallsThenStopsAndZoomsIn()
    {
        Texture2D image = new Texture2D(), bump = new Texture2D();
        IntroCameraMover mover = null;
        Scene(() =>
        {
            // The wall is handed to the generator as a source with two materials, a collider and a
            // child LookAtTarget.
            var wall = Host.Prefab(new GameObject("Wall"));
            wall.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
            Box(wall);
            Levels.Make("LookAtTarget", wall.transform, new Vector3(0, 2, 0));
            var generator = Add<IntroWallGenerator>("Walls");
            generator.NumberOfWalls = 3;
            generator.MoveOffset = Vector3.forward * 10;
            generator.SourceWall = wall;
            generator.Images = new[] { null, image };
            generator.DefaultBump = bump;
            mover = Levels.MakeCamera("Main Camera", Vector3.zero).gameObject.AddComponent<IntroCameraMover>();
            mover.Speed = mover.StopperID = 1;
        });
        Transform first = GameObject.Find("Wall_1").transform, second = GameObject.Find("Wall_2").transform;
        Material[] imaged = first.GetComponent<MeshRenderer>().materials, blank = second.GetComponent<MeshRenderer>().materials;
        Near(new Vector3(0, 0, 20), second.position);
        // Wall_1 carries the image on its second material and the default bump on its first, and
        // it keeps its collider.
        Assert.True(imaged[1].mainTexture == image && imaged[0].GetTexture("_BumpMap") == bump && first.GetComponent<Collider>() != null);
        // Wall_2 gets a fully transparent second material and no collider.
        Assert.True(blank[1].color.a == 0 && second.GetComponent<Collider>() == null);

        Frames(49);
        // After 49 frames at Speed 1, the camera is expected at (0,0,1).
        Near(new Vector3(0, 0, 1), mover.transform.position);
        mover.StopIt(0.5f);
        Frames(30);
        var stoppedAt = mover.transform.position;
        Frames(50);
        // The position is unchanged 50 frames after the one taken 30 frames past StopIt, so the
        // camera has come to rest by then.
        Near(stoppedAt, mover.transform.position);
        // The first wall's child, created at (0,2,0), is expected at (0,6,10) by the end, and the
        // field of view has dropped below 50.
        Near(new Vector3(0, 6, 10), first.GetChild(0).position);
        Assert.True(Camera.main.fieldOfView < 50);
    }

    [Fact]
    public void DebugKeysTeleportBothPlayersTripTheActuatorsAndResetTheLevel()
    {
        GameManager manager = null;
        Lever lever = null, endLever = null;
        PressurePlate plate = null;
        AlienBarrier barrier = null;
        Scene(() =>
        {
            Levels.BuildLevel1(true);
            lever = Add<Lever>("LeverSlot1");
            // Using the actuator's own object for both representations avoids building extra
            // objects for its visual states.
            lever.ActiveRepresentation = lever.NotActiveRepresentation = lever.gameObject;
            plate = Add<PressurePlate>("PressurePlateSlot2");
            plate.NeededMass = 500;
            plate.ActiveRepresentation = plate.NotActiveRepresentation = plate.gameObject;
            barrier = Add<AlienBarrier>("AlienBarrierSlot3");
            barrier.OpenRepresenation = Levels.Make("BarrierOpen", barrier.transform);
            barrier.ClosedRepresentation = Levels.Make("BarrierClosed", barrier.transform);
            Levels.Make("FinalCamPosition", null, new Vector3(50, 0, 0));
            endLever = GameObject.Find("EndLever").GetComponent<Lever>();
            endLever.FeedbackCamera = Add<Camera>("EndFeedbackCamera", new Vector3(6, 5, 0));
            manager = Add<GameManager>("GameManager");
            manager.DebugReset = KeyCode.R;
            manager.TeleportToEnding = KeyCode.End;
            // The slots at x 10, 20 and 30 pair by index with the three actuators on the next line
            // and with keys Alpha1 to Alpha3.
            manager.TeleportPositions = new[] { 10, 20, 30 }.Select(x => Levels.Make("Slot", null, new Vector3(x, 0, 0))).ToArray();
            manager.TeleportActuators = new[] { lever.gameObject, plate.gameObject, barrier.gameObject };
            manager.EndActuators = new Actuator[] { endLever };
        });
        Transform bobo = GameObject.Find("Bobo").transform, ugh = GameObject.Find("Ugh").transform;

        Assert.Equal(2, manager.LanguageIndex);
        manager.SelectedLanguage = GameManager.GameLanguages.ENGLISH;
        Assert.Equal(1, manager.LanguageIndex);

        // Alpha1 is expected to put Bobo at slot 1 (10,0,0), with Ugh placed 10 units from him,
        // and to activate the lever.
        Frames(1, KeyCode.Alpha1);
        Near(new Vector3(10, 0, 0), bobo.position);
        Assert.Equal(10, Vector3.Distance(bobo.position, ugh.position), 3);
        Assert.True(lever.Activated);
        // The pressure plate gets two frames before it is checked.
        Frames(2, KeyCode.Alpha2);
        Assert.True(plate.Activated);
        Frames(1, KeyCode.Alpha3);
        Near(new Vector3(30, 0, 0), bobo.position);
        Assert.True(barrier.Activated && barrier.ClosedRepresentation.activeSelf);

        // End is expected to move Bobo to FinalCamPosition (50,0,0), activate the end lever and
        // leave its feedback camera disabled.
        Frames(1, KeyCode.End);
        Near(new Vector3(50, 0, 0), bobo.position);
        Assert.True(endLever.Activated && !endLever.FeedbackCamera.enabled);

        // Reset: the level is built anew; its second manager gives way to the kept one.
        var kept = manager;
        Frames(1, KeyCode.R);
        Frames(1);
        // The old Bobo is destroyed, as seen through Unity's ==, and a new one stands at the
        // origin.
        Assert.True(bobo == null);
        Near(Vector3.zero, GameObject.Find("Bobo").transform.position);
        Assert.Same(kept, UnityEngine.Object.FindObjectsOfType<GameManager>().Single());
    }

    [Fact]
    public void SaveLoadReadsBackWhatItWroteAndGivesNullWithAWarningForAMissingOrBrokenFile()
    {
        // This is the file SaveFile writes. Overwriting it with text and then deleting it gives
        // LoadFile a broken file and then a missing one.
        string path = Application.dataPath + "/misc.sav";
        var console = Console.Out;
        var log = new StringWriter();
        // Console output is captured so the warnings can be counted, and it is restored before the
        // assertions run.
        Console.SetOut(log);
        SaveLoad.SaveFile("misc.sav", new[] { "Bobo", "Ugh" });
        object saved = SaveLoad.LoadFile("misc.sav");
        File.WriteAllText(path, "broken");
        object broken = SaveLoad.LoadFile("misc.sav");
        File.Delete(path);
        object missing = SaveLoad.LoadFile("misc.sav");
        Console.SetOut(console);

        Assert.Equal(new[] { "Bobo", "Ugh" }, saved);
        Assert.True(broken == null && missing == null);
        // Splitting into 3 pieces means the message appears exactly twice, once for the broken
        // file and once for the missing one.
        Assert.Equal(3, log.ToString().Split("Failed to deserialize a file misc.sav").Length);
    }

    [Fact]
    public void LabeledObjectsAreFoundByOneAnyOrAllLabelsUntilDestroyed()
    {
        GameObject bigRed = null, red = null, blue = null;
        Scene(() =>
        {
            bigRed = Label("BigRed", "red", "big");
            red = Label("Red", "red");
            blue = Label("Blue", "blue");
        });

        // Results come back in creation order.
        Assert.Equal(new[] { bigRed, red }, Labeled.FindGameObjectsContainingLabel("red"));
        Assert.Equal(new[] { bigRed, blue }, Labeled.FindGameObjectsContainingAnyLabels(new[] { "big", "blue" }));
        Assert.Equal(new[] { bigRed }, Labeled.FindGameObjectsContainingAllLabels(new[] { "red", "big" }));
        UnityEngine.Object.Destroy(bigRed);
        Frames(1);
        Assert.Equal(new[] { red }, Labeled.FindGameObjectsContainingLabel("red"));
        // A label that no live object carries gives null, not an empty array.
        Assert.Null(Labeled.FindGameObjectsContainingLabel("big"));
    }

    static GameObject Label(string name, params string[] labels)
    {
        var go = Levels.Make(name);
        go.AddComponent<Labeled>().Labels.AddRange(labels);
        return go;
    }

    [Fact]
    public void TwirlAndVortexHandTheirDistortionToTheRendererWhenTheCameraRenders()
    {
        Twirl twirl = null;
        Vortex vortex = null;
        Scene(() =>
        {
            var camera = Levels.MakeCamera("Camera", Vector3.zero).gameObject;
            twirl = camera.AddComponent<Twirl>();
            twirl.angle = 30;
            twirl.center = new Vector2(0.2f, 0.3f);
            vortex = camera.AddComponent<Vortex>();
        });
        // The material is read through ImageEffectBase's non-public instance property, because the
        // test cannot reach it otherwise.
        var material = typeof(ImageEffectBase).GetProperty("material", BindingFlags.NonPublic | BindingFlags.Instance);
        Material twirled = (Material)material.GetValue(twirl), vortexed = (Material)material.GetValue(vortex);

        Assert.Equal(30, twirled.GetFloat("_Angle"));
        Near(new Vector3(0.2f, 0.3f, 0), twirled.GetVector("_Center"));
        // Twirl's radius was never set, so the test expects (0.3,0.3). Vortex expects angle 50 and
        // radius (0.4,0.4) without any fields set.
        Near(new Vector3(0.3f, 0.3f, 0), twirled.GetVector("_Radius"));
        Assert.Equal(50, vortexed.GetFloat("_Angle"));
        Near(new Vector3(0.4f, 0.4f, 0), vortexed.GetVector("_Radius"));
    }
}
