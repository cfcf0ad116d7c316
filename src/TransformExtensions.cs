using System.Runtime.CompilerServices;
using UnityEngine;

public static class TransformExtensions
{
	private class LookPoint
	{
		public Vector3 Position;
	}

	// The point each transform looks at, kept from call to call.
	private static readonly ConditionalWeakTable<Transform, LookPoint> lookPoints = new ConditionalWeakTable<Transform, LookPoint>();

	/// <summary>
	/// Looks at a point that moves toward target by speed * Time.deltaTime each call. The rotation is
	/// set anew each call, so a pose or turn applied after it (EndBone's Rotate) does not build up.
	/// </summary>
	public static void LerpLookAtFake(this Transform t, Vector3 target, Vector3 up, float speed)
	{
		LookPoint point;
		if (!lookPoints.TryGetValue(t, out point))
		{
			// Starts straight ahead, at the target's distance.
			point = new LookPoint { Position = t.position + t.forward * Vector3.Distance(t.position, target) };
			lookPoints.Add(t, point);
		}
		point.Position = Vector3.Lerp(point.Position, target, speed * Time.deltaTime);
		if (point.Position != t.position)
		{
			t.LookAt(point.Position, up);
		}
	}
}
