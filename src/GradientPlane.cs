/*
 * Builds a quad mesh whose top two vertices take topColor and bottom two take bottomColor, so the
 * colour blends vertically between them. It is drawn with a material built from inline shader
 * source that uses vertex colours and alpha blending. Update rewrites the vertex colours when the
 * public colours differ from those recorded in Start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GradientPlane : MonoBehaviour
{
    public Color topColor = Color.blue;
    public Color bottomColor = Color.white;

    Color prevTopColor;
    Color prevBottomColor;

    MeshFilter filter;

    // Use this for initialization
    void Start()
    {
        //Attempt to add filter/renderer
        try
        {
            gameObject.AddComponent<MeshFilter>();
            gameObject.AddComponent<MeshRenderer>();
        }
        catch (System.Exception) { }

        prevTopColor = topColor;
        prevBottomColor = bottomColor;

        Mesh m = new Mesh();
        m.vertices = new Vector3[] {
			new Vector3 (-1.0f, 1.0f,1.0f),
			new Vector3 ( 1.0f, 1.0f,1.0f),
			new Vector3 (-1.0f,-1.0f,1.0f),
			new Vector3 ( 1.0f,-1.0f,1.0f),
		};
        m.colors = new Color[] {topColor, topColor, bottomColor, bottomColor};
        // Two triangles, 0-1-2 and 1-3-2, cover the square from -1 to 1 on x and y at z 1.
        m.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
        Material mat = new Material("Shader \"Vertex Color Only\"{Subshader{Blend SrcAlpha OneMinusSrcAlpha \nBindChannels{Bind \"vertex\", vertex Bind \"color\", color}Pass{}}}");

        filter = GetComponent<MeshFilter>();
        filter.mesh = m;
        renderer.material = mat;
    }

    // Update is called once per frame
    void Update()
    {
        if (prevTopColor != topColor || prevBottomColor != bottomColor)
        {
            Mesh m = filter.sharedMesh;
            m.colors = new Color[] { topColor, topColor, bottomColor, bottomColor };
            filter.sharedMesh = m;
        }
    }
}
