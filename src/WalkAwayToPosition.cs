using UnityEngine;

/// <summary>
/// While Active, walks the object to TargetPosition and stops there.
/// </summary>
public class WalkAwayToPosition : MonoBehaviour
{
	public bool Active;
	public Vector3 TargetPosition;
	public float Speed = 1.5f;

	void Update()
	{
		if (!Active) return;

		transform.position = Vector3.MoveTowards(transform.position, TargetPosition, Speed * Time.deltaTime);
		if (transform.position == TargetPosition)
		{
			Active = false;
		}
	}
}
