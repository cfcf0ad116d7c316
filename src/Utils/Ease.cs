using UnityEngine;

namespace Utils
{
	public static class Ease
	{
		/// <summary>
		/// Point between start and end at the curve's value for t (0 at start, 1 at end).
		/// </summary>
		public static Vector3 GetEase(AnimationCurve curve, float t, Vector3 start, Vector3 end)
		{
			return start + (end - start) * curve.Evaluate(t);
		}
	}
}
