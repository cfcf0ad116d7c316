using UnityEngine;

namespace Utils
{
	public static class GameMath
	{
		/// <summary>
		/// True with the given chance in percent (0..100).
		/// </summary>
		public static bool Chance(float percent)
		{
			return Random.Range(0f, 100f) < percent;
		}
	}
}
