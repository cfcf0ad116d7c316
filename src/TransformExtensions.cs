using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// Turns the transform toward looking at target (with the given up) by speed * Time.deltaTime.
	/// </summary>
	public static void LerpLookAtFake(this Transform t, Vector3 target, Vector3 up, float speed)
	{
		Vector3 direction = target - t.position;
		if (direction == Vector3.zero)
		{
			return;
		}
		t.rotation = Quaternion.Slerp(t.rotation, Quaternion.LookRotation(direction, up), speed * Time.deltaTime);
	}
}
