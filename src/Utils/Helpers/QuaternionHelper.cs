using UnityEngine;

namespace Utils.Helpers
{
	public static class QuaternionHelper
	{
		/// <summary>
		/// Turns from the given rotation toward looking from position at target by t (0..1).
		/// </summary>
		public static Quaternion LookAtLerp(Quaternion from, Vector3 position, Vector3 target, float t)
		{
			Vector3 direction = target - position;
			if (direction == Vector3.zero)
			{
				return from;
			}
			return Quaternion.Slerp(from, Quaternion.LookRotation(direction), t);
		}
	}
}
