/*
 * Tests the input layer from keyboard, mouse, InControl gamepads and touch through to the player,
 * the camera, menus and the game state, and checks idle reset, input blocking and per-platform
 * hint images. Each test drives the engine frame by frame through the base class's Frames and Host
 * calls. It then reads the results off the camera controller, the active player, the animator
 * state and the state's type name. Tests that change saved settings or the platform restore them
 * in finally blocks, so later tests start from the same settings.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Utils.Settings;
using Xunit;

public class InputTests : GameTest
{
    // The signed angle in degrees from one camera polar angle to another
    static float Turn(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

    // A finger at a share of the screen's width
    static Touch Finger(int id, float widthShare, TouchPhase phase, float y = 300)
    {
        // The x position is a share of the current screen width, so the halves of the screen are
        // below and above 0.5.
        return new Touch { fingerId = id, position = new Vector2(Screen.width * widthShare, y), phase = phase };
    }

    // Holds the touches for one frame
    static void Touches(params Touch[] touches)
    {
        // Calling this with no touches sets an empty set, which is how the test lifts every
        // finger.
        Host.SetTouches(touches);
        Frames(1);
    }

    // An on-screen stick as a scene holds it: the stick's image inside its wrapper's image
    static void Stick(string name, OnScreenStick.ScreenSide side)
    {
        // The stick's transform is parented to the wrapper before its components are added,
        // matching the layout the stick sits in within a scene.
        GameObject wrapper = new GameObject(name + "Wrapper");
        wrapper.AddComponent<RectTransform>();
        wrapper.AddComponent<Image>();
        GameObject stick = new GameObject(name);
        stick.transform.parent = wrapper.transform;
        stick.AddComponent<RectTransform>();
        stick.AddComponent<Image>();
        stick.AddComponent<OnScreenStick>().TouchableSide = side;
    }

    [Fact]
    public void KeyboardAndMouseMoveTurnTheCameraJumpAttackFartSwitchPauseAndInteract()
    {
        StartPlaying();
        GameObject bobo = GameObject.Find("Bobo");
        CameraController cam = Camera.main.GetComponent<CameraController>();
        Vector3 start = bobo.transform.position;
        // Holding W for 10 frames must move Bobo more than 0.5 units; the following empty frames
        // release W before the mouse part.
        Frames(10, KeyCode.W);
        Assert.True(Vector3.Distance(start, bobo.transform.position) > 0.5f);
        Frames(5);

        // The mouse turns the camera by its sensitivity, the inversion setting flips it
        CameraSettings settings = Settings.GetSetting<CameraSettings>();
        // The current values are kept so the finally block can put the saved camera settings back
        // for the other tests.
        bool invertX = settings.InvertXAxis;
        int sensitivity = settings.CameraSensitivity;
        float polar = cam.Polar;
        // The mouse x axis stays at 1 for every following frame until it is set back to 0 below.
        Host.SetAxis("mouse x", 1);
        Frames(10);
        float turn = Turn(polar, cam.Polar);
        Assert.NotEqual(0, turn);
        try
        {
            settings.InvertXAxis = !invertX;
            settings.CameraSensitivity = sensitivity * 2;
            settings.Apply();
            polar = cam.Polar;
            Frames(10);
            // Flipping the inversion and doubling the sensitivity must give exactly minus twice
            // the first 10-frame turn, compared to 3 decimals.
            Assert.Equal(-2 * turn, Turn(polar, cam.Polar), 3);
        }
        finally
        {
            settings.InvertXAxis = invertX;
            settings.CameraSensitivity = sensitivity;
            settings.Apply();
        }
        Host.SetAxis("mouse x", 0);
        polar = cam.Polar;
        Frames(10, KeyCode.Keypad6);
        // With the mouse at rest, the keypad turns turn / 0.3 over the same 10 frames: a 3-degree
        // mouse turn means a 10-degree key turn.
        Assert.Equal(turn / 0.3f, Turn(polar, cam.Polar), 3);

        // The middle button swings the camera behind the player
        Host.SetMouseButton(2, true);
        Frames(60);
        Host.SetMouseButton(2, false);
        Frames(1);
        Vector3 back = bobo.transform.forward;
        // The camera's polar angle must match the heading of Bobo's forward vector in the XZ
        // plane, atan2(z, x) in degrees; for example, a forward of (0, 0, 1) gives 90.
        Assert.Equal(0, Turn(cam.Polar, Mathf.Atan2(back.z, back.x) * Mathf.Rad2Deg), 1);

        Frames(1, KeyCode.Space);
        Assert.True(bobo.GetComponent<Rigidbody>().velocity.y > 0);
        Host.SetMouseButton(0, true);
        Frames(1);
        Host.SetMouseButton(0, false);
        Assert.Equal("AttackRight", bobo.GetComponent<Animator>().currentState);
        Frames(1, KeyCode.F);
        // Either of the two animations is accepted for F.
        Assert.Contains(bobo.GetComponent<Animator>().currentState, new[] { "Fart", "Burp" });
        Frames(1, KeyCode.LeftShift);
        Assert.Equal("Ugh", PlayerManager.instance.GetActivePlayer().name);
        Frames(1, KeyCode.RightShift);
        Assert.Equal("Bobo", PlayerManager.instance.GetActivePlayer().name);

        Frames(1, KeyCode.Escape);
        Assert.Equal("StartMenuState", State);
        // The empty frame releases Escape, so the next Escape is a new press rather than a held
        // key.
        Frames(1);
        Frames(1, KeyCode.Escape);
        Assert.Equal("PlayState", State);

        // Back to the lever; the right button pulls it
        Frames(10, KeyCode.S);
        Host.SetMouseButton(1, true);
        Frames(1);
        Assert.Equal("CutsceneState", State);
    }

    [Fact]
    public void AGamepadChosenInTheSettingsPlaysUntilItDetaches()
    {
        InputDevice pad = new InputDevice("Pad");
        InControl.InputManager.AttachDevice(pad);
        ControlsSettings scheme = Settings.GetSetting<ControlsSettings>();
        try
        {
            // Menu: Settings; down to Controls, right to Controller, Space saves
            Start();
            // The 130 frames run the intro into the menu, as StartPlaying does.
            Frames(130);
            // Each step is a key frame followed by an empty frame, so each step moves the
            // selection only one row.
            Frames(1, KeyCode.S);
            Frames(1);
            Frames(1, KeyCode.Space);
            Assert.Equal("SettingsState", State);
            Frames(30);
            for (int i = 0; i < 7; i++)
            {
                Frames(1, KeyCode.S);
                Frames(1);
            }
            Frames(1, KeyCode.D);
            Frames(1);
            // Saving leaves the settings screen, and the controls switch to the controller
            // platform at once.
            Frames(1, KeyCode.Space);
            Frames(1);
            Assert.Equal("MenuState", State);
            Assert.IsType<ControllerTargetPlatform>(InputManager.instance.Controls);

            // The D-pad picks Start again, Action1 runs it
            Press(pad, InputControlType.DPadUp);
            Press(pad, InputControlType.Action1);
            Frames(30);
            Assert.Equal("PlayState", State);

            GameObject bobo = GameObject.Find("Bobo");
            Vector3 start = bobo.transform.position;
            // A stick value of 0.25 must not move Bobo at all in 10 frames, while 0.8 must move
            // him more than 0.4 units.
            pad.SetControl(InputControlType.LeftStickX, 0.25f);
            Frames(10);
            Assert.Equal(start, bobo.transform.position);
            pad.SetControl(InputControlType.LeftStickX, 0.8f);
            Frames(10);
            Assert.True(Vector3.Distance(start, bobo.transform.position) > 0.4f);
            pad.SetControl(InputControlType.LeftStickX, 0);
            Frames(1);

            // A held D-pad steps once
            start = bobo.transform.position;
            pad.SetControl(InputControlType.DPadLeft, 1);
            Frames(10);
            pad.SetControl(InputControlType.DPadLeft, 0);
            float step = Vector3.Distance(start, bobo.transform.position);
            // Ten frames of a held D-pad must give a single small step of between 0.01 and 0.1
            // units.
            Assert.InRange(step, 0.01f, 0.1f);

            Press(pad, InputControlType.Action1);
            Assert.True(bobo.GetComponent<Rigidbody>().velocity.y > 0);
            Press(pad, InputControlType.RightBumper);
            Assert.Equal("Ugh", PlayerManager.instance.GetActivePlayer().name);
            Press(pad, InputControlType.LeftBumper);
            Assert.Equal("Bobo", PlayerManager.instance.GetActivePlayer().name);

            // No frame runs between setting the pad's controls and reading these properties, so
            // the checks expect the platform to read the pad's current values.
            ITargetPlatform controls = InputManager.instance.Controls;
            pad.SetControl(InputControlType.Action2, 1);
            pad.SetControl(InputControlType.Action3, 1);
            pad.SetControl(InputControlType.Action4, 1);
            pad.SetControl(InputControlType.RightTrigger, 0.4f);
            Assert.True(controls.Interaction && controls.Attack && controls.Fart);
            Assert.False(controls.CameraReset);
            // The camera reset lies between trigger values 0.4 and 0.6.
            pad.SetControl(InputControlType.RightTrigger, 0.6f);
            Assert.True(controls.CameraReset);

            // Unplugging the chosen pad must set the saved scheme back to 0 and hand control to
            // the desktop platform after one frame.
            InControl.InputManager.DetachDevice(pad);
            Frames(1);
            Assert.Equal(0, scheme.ControlSchemeId);
            Assert.IsType<DesktopTargetPlatform>(InputManager.instance.Controls);
        }
        finally
        {
            scheme.ControlSchemeId = 0;
            scheme.Save();
        }
    }

    [Fact]
    public void AfterAnUnplugTheRemainingPadOrElseTheKeyboardDrivesTheGameAndTheHelp()
    {
        // Two pads are attached, so one can be unplugged while the other stays.
        InputDevice left = new InputDevice("Left"), used = new InputDevice("Used");
        InControl.InputManager.AttachDevice(left);
        InControl.InputManager.AttachDevice(used);
        ControlsSettings scheme = Settings.GetSetting<ControlsSettings>();
        Text subtitle = null;
        try
        {
            // As the settings screen saves it
            scheme.ControlSchemeId = 1;
            // The scheme is saved before the scene is built, so the managers find the controller
            // scheme as they start.
            scheme.Save(true);
            Scene(() =>
            {
                new GameObject("InputManager").AddComponent<InputManager>();
                new GameObject("PlayerManager").AddComponent<PlayerManager>();
                subtitle = new GameObject("Subtitle").AddComponent<Text>();
                new GameObject("Bobo").AddComponent<BoxCollider>().gameObject.AddComponent<PlayerSuperController>();
                GameObject ugh = new GameObject("Ugh");
                // Ugh stands 10 units away, outside the painting's 4-unit box around the origin,
                // where Bobo stands.
                ugh.transform.position = new Vector3(10, 0, 0);
                ugh.AddComponent<BoxCollider>();
                ugh.AddComponent<PlayerSuperController>();
                // The painting's interaction help, read around Bobo
                GameObject painting = new GameObject("Painting");
                painting.AddComponent<BoxCollider>();
                painting.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
                painting.AddComponent<MeshRenderer>();
                painting.AddComponent<CavePainting>().Row = 1;
            });
            // With the pad scheme, the painting's help names B as its key.
            Assert.Contains(">B<", subtitle.text);

            // The pad in use goes: the other one hands control on
            InControl.InputManager.DetachDevice(used);
            // The second pad alone must now switch players.
            Press(left, InputControlType.RightBumper);
            Assert.Equal("Ugh", PlayerManager.instance.GetActivePlayer().name);

            // The last pad goes: the keyboard hands control back and the help names its key
            InControl.InputManager.DetachDevice(left);
            // With no pad left, the keyboard's Shift switches back, and after one more frame the
            // help names E.
            Frames(1, KeyCode.LeftShift);
            Frames(1);
            Assert.Equal("Bobo", PlayerManager.instance.GetActivePlayer().name);
            Assert.Contains(">E<", subtitle.text);
        }
        finally
        {
            scheme.ControlSchemeId = 0;
            scheme.Save();
        }
    }

    // Presses a gamepad button for one frame
    static void Press(InputDevice pad, InputControlType button)
    {
        pad.SetControl(button, 1);
        Frames(1);
        pad.SetControl(button, 0);
        Frames(1);
    }

    [Fact]
    public void TouchSwipesMoveTheRightStickTurnsAndTapsAct()
    {
        try
        {
            // This platform setting yields MobileTargetPlatform; the (true, true) setting below
            // yields MobileMenuTargetPlatform.
            Host.SetPlatform(true, false);
            Scene(() => new GameObject("InputManager").AddComponent<InputManager>());
            // Holding J, K and Y together for one frame sets Attack, Interaction and Fart on the
            // mobile platform.
            Frames(1, KeyCode.J, KeyCode.K, KeyCode.Y);
            ITargetPlatform controls = InputManager.instance.Controls;
            Assert.IsType<MobileTargetPlatform>(controls);
            Assert.True(controls.Attack && controls.Interaction && controls.Fart);

            // The engine is emptied before the scene is rebuilt under the other platform setting.
            Host.Reset();
            Host.SetPlatform(true, true);
            Scene(() =>
            {
                new GameObject("InputManager").AddComponent<InputManager>();
                Stick("StickLeft", OnScreenStick.ScreenSide.LEFT);
                Stick("StickRight", OnScreenStick.ScreenSide.RIGHT);
            });
            controls = InputManager.instance.Controls;
            Assert.IsType<MobileMenuTargetPlatform>(controls);

            // A swipe to the right on the left half
            Touches(Finger(0, 0.1f, TouchPhase.Began));
            Touches(Finger(0, 0.3f, TouchPhase.Ended));
            // A swipe from 0.1 to 0.3 of the width gives a full right axis and no jump, so a swipe
            // is not taken as a tap.
            Assert.Equal(1, controls.AxisHorizontal);
            Assert.False(controls.Jump);
            Touches();
            Assert.Equal(0, controls.AxisHorizontal);

            // The right stick starts where the finger lands and clamps at its radius
            Transform stick = GameObject.Find("StickRight").transform;
            Touches(Finger(0, 0.8f, TouchPhase.Began));
            Assert.Equal(0, controls.SecondaryAxisHorizontal);
            // The finger moves 10 pixels down and 0.1 of the width right. Each axis is clamped to
            // ±1 on its own, so the y axis reads -0.4, and the knob must stop at 25 pixels right
            // of the landing point, at y 290.
            Touches(Finger(0, 0.9f, TouchPhase.Moved, 290));
            Assert.Equal(new Vector2(1, -0.4f), new Vector2(controls.SecondaryAxisHorizontal, controls.SecondaryAxisVertical));
            Assert.Equal(new Vector3(Screen.width * 0.8f + 25, 290, 0), stick.position);
            Touches();
            // and goes back to its place when the finger lifts.
            Assert.Equal(Vector3.zero, stick.position);

            // A tap on the left half must set Jump and Fart but not Attack; a tap on the right
            // half must set Jump and Attack but not Fart.
            Touches(Finger(0, 0.1f, TouchPhase.Began));
            Touches(Finger(0, 0.1f, TouchPhase.Ended));
            Assert.True(controls.Jump && controls.Fart && !controls.Attack && !controls.NextPlayer);
            Touches(Finger(0, 0.8f, TouchPhase.Began));
            Touches(Finger(0, 0.8f, TouchPhase.Ended));
            Assert.True(controls.Jump && controls.Attack && !controls.Fart && !controls.NextPlayer);
            // One tap on each half at once means NextPlayer; four fingers landing together mean
            // Start after their first frame.
            Touches(Finger(0, 0.1f, TouchPhase.Began), Finger(1, 0.8f, TouchPhase.Began));
            Touches(Finger(0, 0.1f, TouchPhase.Ended), Finger(1, 0.8f, TouchPhase.Ended));
            Assert.True(controls.NextPlayer && !controls.Start);
            Touches(Finger(0, 0.1f, TouchPhase.Began), Finger(1, 0.2f, TouchPhase.Began), Finger(2, 0.8f, TouchPhase.Began), Finger(3, 0.9f, TouchPhase.Began));
            Assert.True(controls.Start);
        }
        finally
        {
            // Switching back to the desktop platform keeps the mobile setting from leaking into
            // other tests.
            Host.SetPlatform(false, false);
        }
    }

    [Fact]
    public void IdleControlsResetTheGameAndAPullUpBlocksInputForItsLength()
    {
        StartPlaying();
        // The timeout is set to 1 so the idle reset comes within the test's frames; while W is
        // held, the game stays in PlayState.
        ExhibitionReset.Instance.Timeout = 1;
        Frames(60, KeyCode.W);
        Assert.Equal("PlayState", State);
        Frames(20);

        GameObject bobo = GameObject.Find("Bobo");
        // The animator state info is built with 0.5 as its second argument. Input must stay
        // blocked through 24 frames and be allowed again after the 25th.
        new PullUpStateBehaviour().OnStateEnter(bobo.GetComponent<Animator>(), new AnimatorStateInfo(0, 0.5f), 0);
        Assert.False(InputManager.instance.InputAllowed);
        Frames(24);
        Assert.False(InputManager.instance.InputAllowed);
        Frames(1);
        Assert.True(InputManager.instance.InputAllowed);

        Frames(10);
        // Once the frames pass without input, the idle reset returns the game to the menu.
        Assert.Equal("MenuState", State);
    }

    [Fact]
    public void EachPlatformLoadsItsHintImages()
    {
        StartPlaying();
        // Assert.Same expects Resources.Load to return the very texture object the hint shows, not
        // an equal copy.
        Assert.Same(Resources.Load("InputImages/Desktop/Interaction", typeof(Texture2D)), GameObject.Find("ContextualInputHint").GetComponent<RawImage>().texture);

        string[] names = { "Jump", "Interaction", "Attack", "NextPlayer" };
        // Each platform's four images must come from InputImages/<PlatformName>/<name>, in the
        // same order as names.
        foreach (ITargetPlatform platform in new ITargetPlatform[] { new DesktopTargetPlatform(), new ControllerTargetPlatform(), new MobileTargetPlatform(), new MobileMenuTargetPlatform() })
        {
            Texture2D[] images = { platform.JumpImage, platform.InteractionImage, platform.AttackImage, platform.NextPlayerImage };
            for (int i = 0; i < names.Length; i++)
            {
                Assert.NotNull(images[i]);
                Assert.Same(Resources.Load("InputImages/" + platform.PlatformName + "/" + names[i], typeof(Texture2D)), images[i]);
            }
        }
    }
}
