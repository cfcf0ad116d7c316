/*
 * Reads desktop input: movement from the Horizontal and Vertical input axes, the camera from mouse
 * movement or the keypad, and actions from keys with mouse-button alternatives. The camera axes
 * multiply a raw value by an inversion factor set in updateAxis and by cameraSensitivity set in
 * updateCameraSensitivity. Both are read from the camera settings and cached in fields, so they
 * change only when those methods run again. Button textures load from a Resources path built from
 * PlatformName, and isIdle combines the movement dead zone with the button properties.
 */
using UnityEngine;

public class DesktopTargetPlatform : ITargetPlatform
{
    private float mouseDeltaX, mouseDeltaY, cameraSensitivity;
    /// <summary>
    /// Scales mouse movement before sensitivity and inversion are applied. Keypad steps are not
    /// scaled by it.
    /// </summary>
    private float mouseSens = 0.3f;

    /// <summary>
    /// Either 1 or -1, multiplied into the secondary axes. Both stay 1 until updateAxis reads the
    /// invert settings.
    /// </summary>
    private int xAxisSetting = 1;
    private int yAxisSetting = 1;

    public DesktopTargetPlatform()
    {
        // nothing to do :>
    }

    public void onStart()
    {
        // cameraSensitivity starts at zero, so both secondary axes return 0 until this has run.
        updateCameraSensitivity();
    }

    public void onUpdate()
    {
        
    }

    public void onDeviceChange()
    {

    }

    public void updateCameraSensitivity()
    {
        this.cameraSensitivity = Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().CameraSensitivity;
    }


    public bool isIdle()
    {
        // The player is idle only when both movement axes are below 0.5 and none of the listed
        // buttons is active. Start and Back use GetKeyDown, so they count only in the frame of the
        // press.
        if (this.hasAxisInput(0.5f) || this.Jump || this.Attack || this.Start || this.Back) return false;
        return true;
        
    }

    public bool hasAxisInput(float deadZone)
    {
        // Either axis reaching the dead zone counts as input. For example, Horizontal 0.1 and
        // Vertical -0.6 with a deadZone of 0.5 returns true.
        if (Mathf.Abs(Input.GetAxis("Horizontal")) < deadZone
            && Mathf.Abs(Input.GetAxis("Vertical")) < deadZone)
        {
            return false;
        }
        return true;
    }

    /*
     * Method needed for mouse and keypad camerahandling
     */
    private float getSecondaryAxisHorizontal()
    {
        // Any nonzero mouse movement takes priority over the keypad. Mouse x of 2 gives 0.6, while
        // Keypad4 and Keypad6 give a full -1 or 1 that mouseSens does not scale.
        if (Input.GetAxis("mouse x") > 0)
        {
            return Input.GetAxis("mouse x") * mouseSens;
        }
        else if (Input.GetAxis("mouse x") < 0)
        {
            return Input.GetAxis("mouse x") * mouseSens;
        }
        else if (Input.GetKey(KeyCode.Keypad4))
        {
            return -1;
        }
        else if (Input.GetKey(KeyCode.Keypad6))
        {
            return 1;
        }
        return 0;
    }

    private float getSecondaryAxisVertical()
    {
        if (Input.GetAxis("mouse y") > 0)
        {
            return Input.GetAxis("mouse y") * mouseSens;
        }
        else if (Input.GetAxis("mouse y") < 0)
        {
            return Input.GetAxis("mouse y") * mouseSens;
        }
        else if (Input.GetKey(KeyCode.Keypad8))
        {
            // Keypad8 gives -1 and Keypad5 gives 1, so before inversion the upper key gives the
            // negative value.
            return -1;
        }
        else if (Input.GetKey(KeyCode.Keypad5))
        {
            return 1;
        }
        return 0;
    }




    public void updateAxis()
    {
        if (Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().InvertXAxis)
        {
            xAxisSetting = -1;
        }
        else
        {
            xAxisSetting = 1;
        }

        if (Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().InvertYAxis)
        {
            yAxisSetting = -1;
        }
        else
        {
            yAxisSetting = 1;
        }

    }


    //Interface Implementation

    public string PlatformName
    {
        get { return "Desktop"; }
    }

    //Movement
    public float AxisHorizontal
    {
        get { return Input.GetAxis("Horizontal"); }
    }

    public float AxisVertical
    {
        get { return Input.GetAxis("Vertical"); }
    }



    public float SecondaryAxisHorizontal
    {
        // Example: mouse x of 2 gives 0.6; with the X axis inverted (-1) and a sensitivity of 2
        // the result is -1.2.
        get { return this.getSecondaryAxisHorizontal() * xAxisSetting * cameraSensitivity; }
    }

    public float SecondaryAxisVertical
    {
        get { return this.getSecondaryAxisVertical() * yAxisSetting * cameraSensitivity; }
    }

    public bool CameraReset
    {
        // This is the held state, true every frame that Keypad0 or the middle mouse button is
        // down.
        get { return Input.GetKey(KeyCode.Keypad0) || Input.GetMouseButton(2); }
    }

    public float ZoomInOut
    {
        get { return Input.GetAxis("Mouse ScrollWheel"); }
    }

    //Character Buttons
    public bool Jump
    {
        get { return Input.GetKey(KeyCode.Space); }
    }
    
    public bool JumpDown
    {
        get { return Input.GetKeyDown(KeyCode.Space);  }
    }

    public Texture2D JumpImage {
        // The path becomes InputImages/Desktop/Jump. Each access calls Resources.Load again, and
        // the result is null if no such texture exists.
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Jump", typeof(Texture2D)) as Texture2D; }
    }


    public bool Interaction
    {
        // Mouse button 1 is the right button. For Attack, button 0 is the left button.
        get { return Input.GetKey(KeyCode.E) || Input.GetMouseButton(1)? true : false; }
    }

    public bool InteractionDown
    {
        get { return Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(1)? true : false; }
    }

    public Texture2D InteractionImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Interaction", typeof(Texture2D)) as Texture2D; }
    }

    public bool Attack
    {
        get { return Input.GetKey(KeyCode.Q) || Input.GetMouseButton(0)? true : false; }
    }

    public bool AttackDown
    {
        get { return Input.GetKeyDown(KeyCode.Q) || Input.GetMouseButtonDown(0)? true : false; }
    }

    public Texture2D AttackImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Attack", typeof(Texture2D)) as Texture2D; }
    }


    public bool Fart
    {
        get { return Input.GetKey(KeyCode.F); }
    }

    public bool FartDown
    {
        get { return Input.GetKeyDown(KeyCode.F); }
    }

    public Texture2D FartImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Fart", typeof(Texture2D)) as Texture2D; }
    }

    //Game buttons
    public bool NextPlayer
    {
        // The player switches use only GetKeyDown, so they are true only in the frame a shift key
        // goes down.
        get { return Input.GetKeyDown(KeyCode.LeftShift); }
    }

    public Texture2D NextPlayerImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/NextPlayer", typeof(Texture2D)) as Texture2D; }
    }

    public bool PreviousPlayer
    {
        get { return Input.GetKeyDown(KeyCode.RightShift); }
    }

    public Texture2D PreviousPlayerImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/PreviousPlayer", typeof(Texture2D)) as Texture2D; }
    }

    public bool Start
    {
        get { return Input.GetKeyDown(KeyCode.Escape); }
    }

    public Texture2D StartImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Start", typeof(Texture2D)) as Texture2D; }
    }

    public bool Back
    {
        get { return Input.GetKeyDown(KeyCode.Backspace); }
    }

    public Texture2D BackImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Back", typeof(Texture2D)) as Texture2D; }
    }

}
