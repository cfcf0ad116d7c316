/*
 * Reads touch input for menus. Movement comes from SwipeManager.swipeDirection, the camera from
 * the right on-screen stick, and buttons from fingers lifted on either half of the screen. onStart
 * must run before any member that uses a stick: it adds a SwipeManager to the InputManager object
 * if one is missing, enables the gyroscope and finds StickLeft and StickRight by name. A lift
 * counts as a tap only while the stick on that side is inside a 0.2 dead zone, so a stick drag is
 * not read as a tap. Several actions share the same taps.
 */
using UnityEngine;

public class MobileMenuTargetPlatform : ITargetPlatform
{
    private SwipeManager.Swipe swipeDir;
    /// <summary>
    /// Stays null until onStart finds the on-screen sticks, so the tap and axis members need
    /// onStart first.
    /// </summary>
    private OnScreenStick stickLeft;
    private OnScreenStick stickRight;


    private int xAxisSetting = 1;
    private int yAxisSetting = 1;

    public MobileMenuTargetPlatform()
    {

    }

    public void onStart()
    {
       
        // Checking first means repeated onStart calls do not add a second SwipeManager.
        if(GameObject.Find("InputManager").GetComponent<SwipeManager>() == null)
        {
            GameObject.Find("InputManager").AddComponent<SwipeManager>();
        }

        Input.gyro.enabled = true;
       
        stickLeft = GameObject.Find("StickLeft").GetComponent<OnScreenStick>();
        stickRight = GameObject.Find("StickRight").GetComponent<OnScreenStick>();
    }

    public void onUpdate()
    {
        
    }

    public void onDeviceChange()
    {

    }



    public bool isIdle()
    {
        // The device counts as idle when the squared length of gyro gravity is below 0.4, which
        // means a length under about 0.63. For example, gravity of (0.3, 0.4, 0.2) gives 0.29 and
        // is idle.
        if (Input.gyro.gravity.sqrMagnitude < 0.4)return true;
        return false;
        
    }

    public bool hasAxisInput(float deadZone)
    {
        // Returns false only when both stick coordinates are strictly inside (-deadZone,
        // deadZone). With a dead zone of 0.2, an axis of (0.1, -0.25) returns true because y is
        // outside.
        if (stickLeft.Axis.x < deadZone)
        {
            if (stickLeft.Axis.x > -deadZone)
            {
                if (stickLeft.Axis.y < deadZone)
                {
                    if (stickLeft.Axis.y > -deadZone)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Same test as hasAxisInput, applied to the right stick. It decides whether a right-side lift
    /// counts as a tap.
    /// </summary>
    public bool hasAxisInputRight(float deadZone)
    {
        if (stickRight.Axis.x < deadZone)
        {
            if (stickRight.Axis.x > -deadZone)
            {
                if (stickRight.Axis.y < deadZone)
                {
                    if (stickRight.Axis.y > -deadZone)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }


    private void Update()
    {
        
    }


    public void updateCameraSensitivity()
    {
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
    private bool getAnyTouch()
    {
        
        Touch[] myTouches = Input.touches;

        bool isTrue = false;
        if (myTouches.Length > 0)
        {
            isTrue = true;
        }
        return isTrue;
    }

    private bool getLeftScreenTouch()
    {

        Touch[] myTouches = Input.touches;

        bool isTouched = false;


        foreach (Touch touch in myTouches)
        {
            if (touch.position.x < Screen.width / 2)
            {
                
                isTouched = true;
            }
            else
            {
                isTouched = false;
            }
        }

        return isTouched; ;
    }

    private bool getRightScreenTouch()
    {

        Touch[] myTouches = Input.touches;

        bool isTouched = false;


        foreach (Touch touch in myTouches)
        {
            if (touch.position.x >= Screen.width / 2)
            {
                
                isTouched = true;

            }
            else
            {
                isTouched = false;
            }
        }

        return isTouched; ;
    }

    /// <summary>
    /// Checks every touch this frame for one that ended on the right half while the right stick is
    /// centred, and returns true at the first match. Screen.width / 2 is integer division, so at a
    /// width of 1081 the split is at 540.
    /// </summary>
    private bool IsSingleTapRight()
    {
        Touch[] myTouches = Input.touches;

        foreach (Touch touch in myTouches)
        {
            if (touch.phase == TouchPhase.Ended && !hasAxisInputRight(0.2f))
            {
                if (touch.position.x > (Screen.width / 2))
                {
                    Debug.Log("Tap Right");
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Mirrors IsSingleTapRight for the left half and the left stick. Both read Input.touches, so
    /// repeated calls in one frame give the same result.
    /// </summary>
    private bool IsSingleTapLeft()
    {
        Touch[] myTouches = Input.touches;

        foreach (Touch touch in myTouches)
        {
            if (touch.phase == TouchPhase.Ended && !hasAxisInput(0.2f))
            {
                if (touch.position.x < (Screen.width / 2))
                {
                    Debug.Log("Tap Left");
                    return true;
                }
            }
        }

        return false;
    }



    //Interface Implementation

    public string PlatformName
    {
        get { return "MobileMenu"; }
    }

    //Movement
    public float AxisHorizontal
    {
        // A swipe becomes a step value: RIGHT gives 1, LEFT gives -1 and anything else gives 0.
        // AxisVertical maps UP and DOWN the same way.
        get { return SwipeManager.swipeDirection == SwipeManager.Swipe.RIGHT ? 1 : SwipeManager.swipeDirection == SwipeManager.Swipe.LEFT ? -1:0  ; }
    }

    public float AxisVertical
    {
        get { return SwipeManager.swipeDirection == SwipeManager.Swipe.UP ? 1 : SwipeManager.swipeDirection == SwipeManager.Swipe.DOWN ? -1 : 0; }
    }



    public float SecondaryAxisHorizontal
    {
        // The camera axes come straight from the right stick.
        get { return stickRight.Axis.x; }
    }

    public float SecondaryAxisVertical
    {
        get { return stickRight.Axis.y; }
    }

    public bool CameraReset
    {
        get { return Input.GetKey(KeyCode.Keypad0); }
    }





    //Character Buttons
    public bool Jump
    {
        // Jump and JumpDown are both true for a tap on either half. A right tap therefore also
        // sets Attack, and a left tap also sets Fart, in the same frame.
        get { return IsSingleTapLeft() || IsSingleTapRight(); }
    }

    public bool JumpDown
    {
        get { return IsSingleTapLeft() || IsSingleTapRight(); }
    }

    public Texture2D JumpImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Jump", typeof(Texture2D)) as Texture2D; }
    }


    public bool Interaction
    {
        // Interaction has no touch mapping and is always false.
        get { return false; }
    }

    public bool InteractionDown
    {
        get { return false; }
    }

    public Texture2D InteractionImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Interaction", typeof(Texture2D)) as Texture2D; }
    }

    public bool Attack
    {
        get { return IsSingleTapRight(); }
    }

    public bool AttackDown
    {
        get { return IsSingleTapRight(); }
    }

    public Texture2D AttackImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Attack", typeof(Texture2D)) as Texture2D; }
    }


    public bool Fart
    {
        get { return IsSingleTapLeft(); }
    }

    public bool FartDown
    {
        get { return IsSingleTapLeft(); }
    }

    public Texture2D FartImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Fart", typeof(Texture2D)) as Texture2D; }
    }

    //Game buttons
    public bool NextPlayer
    {
        // This needs qualifying lifts on both halves in the same frame.
        get { return IsSingleTapLeft() && IsSingleTapRight(); }
    }

    public Texture2D NextPlayerImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/NextPlayer", typeof(Texture2D)) as Texture2D; }
    }

    public bool PreviousPlayer
    {
        get { return false; }
    }

    public Texture2D PreviousPlayerImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/PreviousPlayer", typeof(Texture2D)) as Texture2D; }
    }

    public bool Start
    {
        // Stays true every frame that four or more fingers touch the screen, so it is not limited
        // to the first frame.
        get { return (Input.touchCount >= 4) ? true : false; }
    }

    public Texture2D StartImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Start", typeof(Texture2D)) as Texture2D; }
    }

    public bool Back
    {
        // Reads the keyboard even on this touch platform.
        get { return Input.GetKeyDown(KeyCode.Backspace); }
    }

    public Texture2D BackImage
    {
        get { return Resources.Load("InputImages/" + this.PlatformName + "/Back", typeof(Texture2D)) as Texture2D; }
    }

}
