/*
 * Blend modes for bloom, with explicit values: Screen is 0 and Add is 1.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public enum BloomScreenBlendMode
	{
		Screen = 0,
		Add = 1,
	}
}
