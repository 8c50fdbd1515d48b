// Stands in for Vectrosity's static class Vector: drawing, colouring and destroying VectorLines.
// Drawing pixels is left out.
using UnityEngine;

public static class Vector
{
	/// <summary>Draws the line in the 3D world (drawing only).</summary>
	public static void DrawLine3D(VectorLine line)
	{
	}

	/// <summary>
	/// Sets the line's texture coordinates so the texture repeats every textureScale line widths
	/// (drawing only).
	/// </summary>
	public static void SetTextureScale(VectorLine line, float textureScale)
	{
	}

	/// <summary>Gives every segment of the line this colour.</summary>
	public static void SetColor(VectorLine line, Color color)
	{
		line.lineColors = new Color[line.SegmentCount];
		for (int i = 0; i < line.lineColors.Length; ++i)
		{
			line.lineColors[i] = color;
		}
	}

	/// <summary>Destroys the line and clears the reference to it.</summary>
	public static void DestroyLine(ref VectorLine line)
	{
		line = null;
	}
}
