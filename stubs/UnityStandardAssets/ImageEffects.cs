// Stand-in for the Unity Standard Assets image-effect bases (ImageEffectBase, ImageEffects), written
// from the game's callers (Twirl, Vortex); no asset source. No renderer is rebuilt: an effect hands
// its parameters to its material and the source image is passed on to the destination.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : MonoBehaviour
	{
		private Material m_Material;

		/// <summary>The effect's material, created on first use.</summary>
		protected Material material
		{
			get
			{
				if (m_Material == null)
				{
					m_Material = new Material();
					m_Material.name = GetType().Name;
				}
				return m_Material;
			}
		}
	}

	public static class ImageEffects
	{
		/// <summary>
		/// Hands the distortion's angle (degrees), centre and radius to the material (_Angle, _Center,
		/// _Radius; the source as _MainTex) and copies source to destination.
		/// </summary>
		public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
		{
			material.SetFloat("_Angle", angle);
			material.SetVector("_Center", center);
			material.SetVector("_Radius", radius);
			material.SetTexture("_MainTex", source);

			if (source != null && destination != null)
			{
				destination.name = source.name;
				destination.width = source.width;
				destination.height = source.height;
			}
		}
	}
}
