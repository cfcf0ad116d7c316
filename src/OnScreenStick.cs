using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
/// Represents an on-screen stick for touch input.
/// The process of processing the input of the stick is being calculated in the Update method.
/// </summary>
public class OnScreenStick : MonoBehaviour
{	

	public enum ScreenSide { LEFT, RIGHT };
	
	private Vector2 axis; //class member, for processing input in Update()
	private RectTransform stick; //Reference to the stick
	private Vector2 iniPos; //Initial position of the wrapper
	private bool isVisible; //Is controll currently visible
    
    private Image[] Visibles; //Controll Elements
    public float HiddenAlpha; //Alpha of Hidden Control Elements

	public ScreenSide TouchableSide = ScreenSide.LEFT;
	public float VisibleAlpha = 1f; //Alpha of visible control elements
	public bool DynamicPlacement = true;

	private Vector2 firstFingerPos; //First finger Position on the start of the touch
	private Touch currentTouch; //Reference to the current touch
	private RectTransform wrapper; //Reference to the movable wrapper
	/// <summary>
	/// -1 for the left side and 1 for the right; only the sign is used, to pick the allowed screen
	/// half.
	/// </summary>
	private int screenSide = -1; //Defines how the touch has to be interpreted
	private float allowedAreaStart; //Where the stick is allowed to be accessed
	private float allowedAreaEnd;
	
	private float clampRadius = 25f;

	public Vector2 Axis
	{
		get
		{
			// axis is clamped per component to ±clampRadius, so each component here is in [-1, 1],
			// e.g. 12.5 px right gives 0.5.
			return axis / clampRadius;
		}
	}
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			isVisible = value;
			ChangeVisibility(value);
		}
	}

	//Unity method. initialize the state of the class.
	void Awake()
	{
		//Init screenstuff
		if (TouchableSide == ScreenSide.LEFT)
		{
			screenSide = -1;
		}
		else
		{
			screenSide = 1;
		}
		//Visibles
		Visibles = new Image[2];
		Visibles[0] = GetComponent<Image>();
		Visibles[1] = transform.parent.GetComponent<Image>();
		//Allowed Area
		if (screenSide < 0)
		{
			allowedAreaStart = 0;
			// Computed once in Awake with integer division, so a later change of screen width does
			// not move the split.
			allowedAreaEnd = Screen.width / 2;
		}
		else
		{
			allowedAreaStart = Screen.width/2;
			allowedAreaEnd = Screen.width;
		}
		//Stick stuff
		stick = GetComponent<RectTransform>();
		wrapper = stick.parent.GetComponent<RectTransform>();
		iniPos = wrapper.position;
	}
	/// <summary>
	/// Changes the visibility of the visibles.
	/// </summary>
	/// <param name="visible">True if to show, false if to hide.</param>
	void ChangeVisibility(bool visible)
	{
		if(visible)
		{
			StopCoroutine("HideRoutine");
			// The opposite fade is stopped first so two routines never write alpha in the same
			// frame.
			StartCoroutine("ShowRoutine", 1f);
		}
		else
		{
			StopCoroutine("ShowRoutine");
			StartCoroutine("HideRoutine", 1f);
		}
	}
    IEnumerator ShowRoutine(float duration)
    {
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            foreach (Image Img in Visibles)
            {
                // t is elapsed seconds rather than elapsed / duration, so the full range is
                // covered only because ChangeVisibility passes a duration of 1.
                SetImageAlpha(Img,Mathf.Lerp(HiddenAlpha, VisibleAlpha, elapsedTime));
            }
            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }
    IEnumerator HideRoutine(float duration)
    {
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            foreach (Image Img in Visibles)
            {
                SetImageAlpha(Img, Mathf.Lerp(VisibleAlpha, HiddenAlpha, elapsedTime));
            }
            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }
    void SetImageAlpha(Image Img, float alphaValue)
    {
        Color col = Img.color;
        col.a = alphaValue;
        Img.color = col;
    }

	void Update()
	{
		if(CheckFirstTouch())
		{	
			axis = calculateAxis(currentTouch);
		}
		else
		{
			axis = Vector2.zero;
		}

		if(DynamicPlacement)
		{
			{
				// A second call within the frame finds the same touches; firstFingerPos only
				// changes on a Began touch, so it agrees with the call above.
				if(CheckFirstTouch())
				{
					wrapper.position = firstFingerPos;
				}
				else
				{
					wrapper.position = iniPos;
				}
			}
		}

		SetAppereance (axis);
	}
	//Changes the position of the stick
	void SetAppereance(Vector2 input)
	{
		Vector3 pos = Vector3.zero;
		// Offsets are screen pixels, at most clampRadius from the wrapper centre on each axis.
		pos.x = axis.x;
		pos.y = axis.y;
		stick.position = wrapper.position + pos;
	}
	//returns true if a touch is within the bounds of a controll
	bool CheckFirstTouch()
	{
		bool rVal = false;

		Touch[] touches = Input.touches;

		// The last matching touch in the array wins. Ended is accepted so the release frame still
		// reports the final offset. A touch exactly on a boundary is ignored.
		foreach(Touch t in touches)
		{
			if(t.position.x > allowedAreaStart )
			{
				if(t.position.x < allowedAreaEnd)
				{
					if(t.phase == TouchPhase.Began)
					{
						firstFingerPos = t.position;
						currentTouch = t;
						rVal = true;
					}
					else if(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Ended)
					{
						currentTouch = t;
						rVal = true;
					}
				}
			}
		}
		
		return rVal;
	}
	/// <summary>
	/// Calculates the axis for movement from the first finger position and the current touch 
	/// </summary>
	/// <returns>The axis to move the stick.</returns>
	/// <param name="t">T.</param>
	Vector2 calculateAxis(Touch t)
	{
		// Offset from where the finger landed, e.g. start (100,100) and now (140,90) gives
		// (40,-10), clamped to (25,-10).
		Vector2 val = t.position - firstFingerPos;

		val.x = Mathf.Clamp (val.x,-clampRadius,clampRadius);
		val.y = Mathf.Clamp (val.y,-clampRadius,clampRadius);

		return val;
	}
}
