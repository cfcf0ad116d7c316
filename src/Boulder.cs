using UnityEngine;

public class Boulder : MonoBehaviour
{
	private Vector3 IniPos; //Scripts Initial Position

	void Start()
	{
		IniPos = transform.position; //Initial Position of the Boulder
	}

	void FixedUpdate()
	{
		// Below y = -20 the boulder is moved back to the position recorded in Start.
		if(transform.position.y < -20f)
		{
			transform.position = IniPos;
		}
	}
}
