/*
 * Reads keyboard keys and the Horizontal and Vertical input axes. Space is Jump, K is Interaction,
 * J is Attack and Y is Fart. Left and right shift switch players, and Escape and Backspace are
 * Start and Back. The camera axes reuse the movement axes, multiplied by the inversion factors
 * that updateAxis reads from the camera settings.
 */
using UnityEngine;

public class MobileTargetPlatform : ITargetPlatform
{
    /// <summary>
    /// Either 1 or -1, and stays 1 until updateAxis runs.
    /// </summary>
    private int xAxisSetting = 1;
    private int yAxisSetting = 1;

    public MobileTargetPlatform()
    {
        // nothing to do :>
    }

    public void onStart()
    {
        Debug.Log("Started");
        
       
        
    }

    public void onUpdate()
    {
        
    }

    public void onDeviceChange()
    {

    }

    public bool isIdle()
    {
        return true;
    }

    public bool hasAxisInput(float deadZone)
    {
        return true;
    }



    private void Update()
    {
        
    }

    public void updateCameraSensitivity()
    {
        

    }

    /// <summary>
    /// Reads InvertXAxis and InvertYAxis fresh on each call. Nothing in this class calls it, so it
    /// must be called again after those settings change.
    /// </summary>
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
        get { return "Mobile"; }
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
        get {
            // Example: Horizontal of 0.5 with X inverted gives -0.5 here, while AxisHorizontal
            // still gives 0.5, so moving and turning share one input.
            return Input.GetAxis("Horizontal") * xAxisSetting;
        }
    }

    public float SecondaryAxisVertical
    {
        get {
            return Input.GetAxis("Vertical") * yAxisSetting;
        }
    }

    
    public bool CameraReset
    {
        get { return Input.GetKey(KeyCode.Keypad0); }
    }




    //Character Buttons
    public bool Jump
    {
        // Jump is the held state and JumpDown is true only in the frame of the press. The
        // Interaction, Attack and Fart pairs use the same split.
        get { return Input.GetKey(KeyCode.Space); }
    }

    public bool JumpDown
    {
        get { return Input.GetKeyDown(KeyCode.Space); }
    }

    public Texture2D JumpImage
    {
        // Textures load from InputImages/Mobile/ followed by the action name, so this platform
        // needs its own image set. A missing texture gives null.
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Jump", typeof(Texture2D)) as Texture2D; }
    }


    public bool Interaction
    {
        get { return Input.GetKey(KeyCode.K); }
    }

    public bool InteractionDown
    {
        get { return Input.GetKeyDown(KeyCode.K); }
    }

    public Texture2D InteractionImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Interaction", typeof(Texture2D)) as Texture2D; }
    }

    public bool Attack
    {
        get { return Input.GetKey(KeyCode.J); }
    }

    public bool AttackDown
    {
        get { return Input.GetKeyDown(KeyCode.J); }
    }

    public Texture2D AttackImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Attack", typeof(Texture2D)) as Texture2D; }
    }


    public bool Fart
    {
        get { return Input.GetKey(KeyCode.Y); }
    }

    public bool FartDown
    {
        get { return Input.GetKeyDown(KeyCode.Y); }
    }

    public Texture2D FartImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Fart", typeof(Texture2D)) as Texture2D; }
    }

    //Game buttons
    public bool NextPlayer
    {
        // Player switching exists only in press-frame form, with no held variant.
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
