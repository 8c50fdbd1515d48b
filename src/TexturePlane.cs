using UnityEngine;

/// <summary>
/// A 1x1 quad that shows a whole texture. UpdateNow builds the quad and, if the renderer has none,
/// a material for it, so a texture can be put on renderer.sharedMaterial straight after, even
/// before Start.
/// </summary>
public class TexturePlane : MonoBehaviour
{
	void Start()
	{
		UpdateNow();
	}

	public void UpdateNow()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		if (GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();
		}

		Mesh m = new Mesh();
		// Vertices 0 and 1 form the top edge and 2 and 3 the bottom, matching the texture's top and
		// bottom rows in uv.
		m.vertices = new Vector3[] {
			new Vector3(-0.5f, 0.5f, 0f),
			new Vector3( 0.5f, 0.5f, 0f),
			new Vector3(-0.5f,-0.5f, 0f),
			new Vector3( 0.5f,-0.5f, 0f),
		};
		m.uv = new Vector2[] {
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(0f, 0f),
			new Vector2(1f, 0f),
		};
		m.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
		filter.mesh = m;

		if (renderer.sharedMaterial == null)
		{
			// The inline shader draws the main texture alpha-blended, without lighting.
			renderer.sharedMaterial = new Material("Shader \"Texture Only\"{Properties{_MainTex(\"Texture\", 2D) = \"white\" {}}Subshader{Tags{\"Queue\" = \"Transparent\"}Blend SrcAlpha OneMinusSrcAlpha \nPass{SetTexture[_MainTex]}}}");
		}
	}
}
