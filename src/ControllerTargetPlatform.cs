/*
 * Turns the active InControl gamepad into the game's platform-neutral input. The left stick or
 * D-pad drives the movement axes, and the right stick drives the camera. Face buttons map to jump,
 * interaction, attack and fart, while the bumpers and Start/Back handle player switching and
 * menus. onStart must run first, because it fetches the device that every property reads and sets
 * the stick dead zones. Camera axes are scaled by the inversion signs from updateAxis and the
 * sensitivity from updateCameraSensitivity, which are copied from the camera settings only when
 * those methods run.
 */
using InControl;
using UnityEngine;

public class ControllerTargetPlatform : ITargetPlatform
{
    InputDevice device;
    InputControl control;
    /// <summary>
    /// Sign multipliers for the right-stick axes, either 1 or -1; they stay 1 until updateAxis
    /// reads the inversion settings.
    /// </summary>
    private int xAxisSetting = 1;
    private int yAxisSetting = 1;
    /// <summary>
    /// Copied from the camera settings by updateCameraSensitivity, and it multiplies the
    /// right-stick reading as a whole number.
    /// </summary>
    private int cameraSensitivity = 1;

    public string PlatformName {
        get
        {
            return "Controller";
        }
    }

    public float AxisHorizontal {
        get
        {
            return getDPadOrStickInputHorizontal();
        }
    }
    public float AxisVertical
    {
        get
        {
            return getDPadOrStickInputVertical();
        }
    }
    public float SecondaryAxisHorizontal
    {
        get
        {
            // Stick reading times sign times sensitivity: 0.6 with X inverted and sensitivity 3
            // gives 0.6 * -1 * 3 = -1.8, so the result can leave the -1..1 range.
            return device.GetControl(InputControlType.RightStickX) * xAxisSetting * cameraSensitivity;
        }
    }
    public float SecondaryAxisVertical
    {
        get
        {
            return device.GetControl(InputControlType.RightStickY) * yAxisSetting * cameraSensitivity;
        }
    }

    public bool CameraReset
    {
        get
        {
            // Either trigger pressed beyond half its travel counts as a reset request.
            return device.GetControl(InputControlType.LeftTrigger) > 0.5f || device.GetControl(InputControlType.RightTrigger) > 0.5f;
        }
    }

    public bool Jump
    {
        get
        {
            // True while the button is held, unlike JumpDown, which is true only on the frame the
            // button was pressed.
            return device.GetControl(InputControlType.Action1);
        }
    }

    public bool JumpDown
    {
        get
        {
            return device.GetControl(InputControlType.Action1).WasPressed;
        }
    }

    public Texture2D JumpImage
    {
        get
        {
            // Loads on every access, and the as-cast yields null when no Texture2D exists at that
            // path.
            return Resources.Load("InputImages/" + PlatformName + "/Jump", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool Interaction
    {
        get
        {
            return device.GetControl(InputControlType.Action2);
        }
    }

    public bool InteractionDown
    {
        get
        {
            return device.GetControl(InputControlType.Action2).WasPressed;
        }
    }

    public Texture2D InteractionImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/Interaction", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool Attack
    {
        get
        {
            return device.GetControl(InputControlType.Action3);
        }
    }

    public bool AttackDown
    {
        get
        {
            return device.GetControl(InputControlType.Action3).WasPressed;
        }
    }

    public Texture2D AttackImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/Attack", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool Fart
    {
        get
        {
            return device.GetControl(InputControlType.Action4);
        }
    }

    public bool FartDown
    {
        get
        {
            return device.GetControl(InputControlType.Action4).WasPressed;
        }
    }

    public Texture2D FartImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/Fart", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool NextPlayer
    {
        // Edge-triggered, so holding the bumper switches players only once.
        get { return device.GetControl(InputControlType.RightBumper).WasPressed; }
    }

    public Texture2D NextPlayerImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/NextPlayer", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool PreviousPlayer
    {
        get { return device.GetControl(InputControlType.LeftBumper).WasPressed; }
    }

    public Texture2D PreviousPlayerImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/PreviousPlayer", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool Start
    {
        get
        {
            return device.GetControl(InputControlType.Start).WasPressed;
        }
    }

    public Texture2D StartImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/Start", typeof(Texture2D)) as Texture2D;
        }
    }

    public bool Back
    {
        get
        {
            return device.GetControl(InputControlType.Back).WasPressed;
        }
    }

    public Texture2D BackImage
    {
        get
        {
            return Resources.Load("InputImages/" + PlatformName + "/Back", typeof(Texture2D)) as Texture2D;
        }
    }

    public void onStart()
    {
        device = InControl.InputManager.ActiveDevice;
        // InControl treats readings below 0.3 on either stick as zero.
        device.GetControl(InputControlType.LeftStickX).LowerDeadZone = 0.3f;
        device.GetControl(InputControlType.LeftStickY).LowerDeadZone = 0.3f;
        device.GetControl(InputControlType.RightStickX).LowerDeadZone = 0.3f;
        device.GetControl(InputControlType.RightStickY).LowerDeadZone = 0.3f;
        // Sensitivity is loaded here but axis inversion is not, so updateAxis must be called
        // separately before inverted axes take effect.
        this.updateCameraSensitivity();
    }

    public void onUpdate()
    {
        
    }

    public void onDeviceChange()
    {
        
    }

    public bool isIdle()
    {
        // Counts held Jump and Attack but only fresh presses of Start and Back; Interaction, Fart,
        // the bumpers and the right stick never break idleness.
        if (hasAxisInput(0.5f) || Jump || Attack || Start || Back)
        {
            return false;
        }
        return true;
    }

    public bool hasAxisInput(float deadZone)
    {
        // Reports input when either left-stick axis reaches deadZone: with 0.2, X 0.1 and Y -0.25
        // give true because |Y| is not below 0.2.
        if (Mathf.Abs(device.GetControl(InputControlType.LeftStickX)) < deadZone && Mathf.Abs(device.GetControl(InputControlType.LeftStickY)) < deadZone)
        {
            return false;
        }
        return true;
    }

    public void updateAxis()
    {
        // Reads the stored settings on each call, so changes made on the settings screen apply
        // only after this runs again.
        if (Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().InvertXAxis)
        {
            this.xAxisSetting = -1;
        }
        else
        {
            this.xAxisSetting = 1;
        }

        if (Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().InvertYAxis)
        {
            this.yAxisSetting = -1;
        }
        else
        {
            this.yAxisSetting = 1;
        }
    }

    public void updateCameraSensitivity()
    {
        this.cameraSensitivity = Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().CameraSensitivity;
    }

    private void Update()
    {
        Debug.Log("Update");
    }

    private float getDPadOrStickInputHorizontal()
    {
        // (Only use DPad left and right here)
        float axisInput = 0;
        // The stick wins whenever either left-stick axis reaches 0.2, so pushing the stick
        // straight up returns its near-zero X and ignores the D-pad.
        if (!hasAxisInput(0.2f))
        {
            // The D-pad counts only on the frame it is pressed, giving one -1 or 1 step per press;
            // if left and right are pressed together, right is checked last and wins.
            if (device.GetControl(InputControlType.DPadLeft).WasPressed)
                axisInput = -1;
            if (device.GetControl(InputControlType.DPadRight).WasPressed)
                axisInput = 1;
        }
        else
        {
            axisInput = device.GetControl(InputControlType.LeftStickX);
        }
        return axisInput;
    }

    private float getDPadOrStickInputVertical()
    {
        // (Only use DPad up and down here)
        float axisInput = 0;
        // Same rule as the horizontal version: down gives -1, up gives 1, and up wins if both are
        // pressed together.
        if (!hasAxisInput(0.2f))
        {
            if (device.GetControl(InputControlType.DPadDown).WasPressed)
                axisInput = -1;
            if (device.GetControl(InputControlType.DPadUp).WasPressed)
                axisInput = 1;
        }
        else
        {
            axisInput = device.GetControl(InputControlType.LeftStickY);
        }
        return axisInput;
    }
}
