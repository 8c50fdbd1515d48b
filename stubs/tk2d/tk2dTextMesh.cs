// Stands in for 2D Toolkit's tk2dTextMesh: text drawn with a bitmap font by the mesh renderer
// beside it. It keeps its text; Commit builds the glyph mesh, which is drawing and left out.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField]
	private string _text = "";

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	/// <summary>
	/// Rebuilds the mesh from the text set since the last commit (drawing only).
	/// </summary>
	public void Commit()
	{
	}
}
