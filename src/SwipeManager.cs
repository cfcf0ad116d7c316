using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads swipes from the touches: swipeDirection is the direction of a touch that ended this frame
/// after moving at least MinSwipeDistance, else NONE.
/// </summary>
public class SwipeManager : MonoBehaviour
{
	public enum Swipe { NONE, UP, DOWN, LEFT, RIGHT };

	public static Swipe swipeDirection;

	public float MinSwipeDistance = 50f;

	private Dictionary<int, Vector2> touchStarts = new Dictionary<int, Vector2>();

	void Update()
	{
		swipeDirection = Swipe.NONE;

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				touchStarts[touch.fingerId] = touch.position;
			}
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touchStarts.ContainsKey(touch.fingerId))
			{
				Vector2 delta = touch.position - touchStarts[touch.fingerId];
				touchStarts.Remove(touch.fingerId);

				if (touch.phase == TouchPhase.Canceled || delta.magnitude < MinSwipeDistance) continue;

				// The dominant axis decides
				if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
				{
					swipeDirection = delta.x > 0 ? Swipe.RIGHT : Swipe.LEFT;
				}
				else
				{
					swipeDirection = delta.y > 0 ? Swipe.UP : Swipe.DOWN;
				}
			}
		}
	}
}
