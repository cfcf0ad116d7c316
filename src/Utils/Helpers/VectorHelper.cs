using UnityEngine;

namespace Utils.Helpers
{
	/// <summary>
	/// Converts between cartesian and spherical coordinates (radians). Elevation is the angle above
	/// the XZ plane, polar the angle around Y measured from the X axis toward Z.
	/// </summary>
	public static class VectorHelper
	{
		public static void CartesianToSpherical(Vector3 v, out float radius, out float polar, out float elevation)
		{
			radius = v.magnitude;
			if (radius == 0f)
			{
				polar = 0f;
				elevation = 0f;
				return;
			}
			polar = Mathf.Atan2(v.z, v.x);
			elevation = Mathf.Atan2(v.y, Mathf.Sqrt(v.x * v.x + v.z * v.z));
		}

		public static Vector3 SphericalToCartesian(float radius, float polar, float elevation)
		{
			float horizontal = radius * Mathf.Cos(elevation);
			return new Vector3(horizontal * Mathf.Cos(polar), radius * Mathf.Sin(elevation), horizontal * Mathf.Sin(polar));
		}
	}
}
