// Stands in for Vectrosity's VectorLine (a line through points, drawn with a material at a
// width) and its LineType and Joins. The line keeps its points, colours and width; building
// and drawing its mesh (with the material and joins) is left out.
using UnityEngine;

/// <summary>Continuous: one line through all points; Discrete: a segment per pair of points.</summary>
public enum LineType
{
	Continuous,
	Discrete,
}

/// <summary>How the segments of a continuous line meet.</summary>
public enum Joins
{
	Fill,
	Weld,
	None,
}

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	/// <summary>Colour per segment.</summary>
	public Color[] lineColors;
	public float lineWidth;

	private LineType lineType;

	/// <summary>
	/// A white line through linePoints (world space), width pixels wide. The material and the
	/// joins only shape the drawn mesh.
	/// </summary>
	public VectorLine(string lineName, Vector3[] linePoints, Material lineMaterial, float width, LineType lineType, Joins joins)
	{
		name = lineName;
		points3 = linePoints;
		lineWidth = width;
		this.lineType = lineType;
		lineColors = new Color[SegmentCount];
		for (int i = 0; i < lineColors.Length; ++i)
		{
			lineColors[i] = Color.white;
		}
	}

	/// <summary>Number of segments: one less than the points for a continuous line, half the points for a discrete one.</summary>
	internal int SegmentCount
	{
		get { return (lineType == LineType.Continuous) ? Mathf.Max(points3.Length - 1, 0) : points3.Length / 2; }
	}

	/// <summary>Makes the line go through newPoints instead.</summary>
	public void Resize(Vector3[] newPoints)
	{
		points3 = newPoints;
	}
}
