/*
 * Triangles builds and caches meshes holding one triangle per cell of a width-by-height grid,
 * split so no mesh exceeds 21666 triangles. Each triangle's three vertices sit at its cell's
 * position mapped to the -1 to 1 range, with corner UVs in uv and the cell position in uv2. Twirl
 * and Vortex are camera image effects whose OnRenderImage hands their angle, center and radius to
 * ImageEffects.RenderDistortion.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	class Triangles
	{	
		/// <summary>
		/// Static cache shared by every caller, keyed by total triangle count and grid width.
		/// </summary>
		static Mesh[] meshes = null;
		static int currentTris = 0;
		static int currentWidth = 0;
		/// <summary>
		/// Unity's overloaded null comparison also treats destroyed meshes as null, which forces a
		/// rebuild.
		/// </summary>
		static bool HasMeshes () {
			if (meshes == null)
				return false;
			for (int i = 0; i < meshes.Length; i++)
				if (null == meshes[i])
					return false;
			return true;
		}

		static void Cleanup () {
			if (meshes == null)
				return;
			for (int i = 0; i < meshes.Length; i++) {
				if (null != meshes[i]) {
					GameObject.DestroyImmediate(meshes[i]);			
					meshes[i] = null;
				}
			}
			meshes = null;
		}

		static Mesh[] GetMeshes (int totalWidth, int totalHeight) {
			// The cache is reused only while the grid's width and height are unchanged.
			if (HasMeshes() && (currentTris == totalWidth*totalHeight) && (currentWidth == totalWidth))
				return meshes;
			// 21666 triangles give 64998 vertices, under the 65535 limit of 16-bit indices.
			int maxTrisPerMesh = 21666;
			int totalTris = totalWidth*totalHeight;
			currentTris = totalTris;
			currentWidth = totalWidth;
			// A 320 by 240 grid has 76800 triangles, giving 4 meshes: three full ones and one of
			// 11802.
			int meshCount = Mathf.CeilToInt((1.0f * totalTris) / (1.0f * maxTrisPerMesh));
			meshes = new Mesh[meshCount];
			int i = 0;
			int tri = 0;
			for (tri = 0; tri < totalTris; ) {
				int meshTriCount = Mathf.FloorToInt(Mathf.Clamp((totalTris - tri), 0, maxTrisPerMesh));
				meshes[i] = GetMesh(meshTriCount, tri, totalWidth, totalHeight);
				i++;
				tri += maxTrisPerMesh;
			}
			return meshes;
		}

		static Mesh GetMesh (int triCount, int triOffset, int totalWidth, int totalHeight) {
			Mesh mesh = new Mesh();
			// DontSave meshes are neither saved nor unloaded with scenes, so Cleanup has to
			// destroy them.
			mesh.hideFlags = HideFlags.DontSave;
			var vertices = new Vector3[triCount*3];					
			var uvs = new Vector2[triCount*3];
			var uv2s = new Vector2[triCount*3];
			var triangles = new int[triCount*3];
			
			for (var actualTri = 0; actualTri < triCount; actualTri++) {
				int i = actualTri * 3;
				int tri = triOffset + actualTri;
				// Column and row come from the flat index; with width 4, triangle 6 gives x of 0.5
				// and row 1.
				var x = Mathf.Floor(tri % totalWidth) / totalWidth;
				var y = Mathf.Floor(tri / totalWidth) / totalHeight;
				var basePos = new Vector3 (x * 2.0f - 1.0f, y * 2.0f - 1.0f, 1.0f);
									
				// As built, the triangle has zero area; only uv tells its corners apart.
				vertices[i    ] = basePos; 
				vertices[i + 1] = basePos; 
				vertices[i + 2] = basePos; 
															
				uvs[i + 0] = new Vector2( 0.0f, 0.0f );
				uvs[i + 1] = new Vector2( 1.0f, 0.0f );
				uvs[i + 2] = new Vector2( 0.0f, 1.0f );
				
				uv2s[i + 0] = new Vector2( x, y );
				uv2s[i + 1] = new Vector2( x, y );
				uv2s[i + 2] = new Vector2( x, y );
				
				triangles[i    ] = i;
				triangles[i + 1] = i + 1;
				triangles[i + 2] = i + 2;
			}
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.uv = uvs;
			mesh.uv2 = uv2s;
			return mesh; 
		}
	}
}


namespace UnityStandardAssets.ImageEffects {
[AddComponentMenu ("Image Effects/Displacement/Twirl")]
[ExecuteInEditMode]
public class Twirl : ImageEffectBase {
	public Vector2 radius = new Vector2(0.3F,0.3F);
	public float angle = 50;
	public Vector2 center = new Vector2(0.5F,0.5F);
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
}




namespace UnityStandardAssets.ImageEffects
{
[AddComponentMenu ("Image Effects/Displacement/Vortex")]
[ExecuteInEditMode]
public class Vortex : ImageEffectBase {
	public Vector2 radius = new Vector2(0.4F,0.4F);
	public float angle = 50;
	public Vector2 center = new Vector2(0.5F,0.5F);
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		// Same call as Twirl; only the default radius, 0.4, differs.
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
}
