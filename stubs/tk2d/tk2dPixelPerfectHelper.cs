// Stands in for 2D Toolkit's tk2dPixelPerfectHelper: sizes for pixel-perfect sprites.
using UnityEngine;

public class tk2dPixelPerfectHelper : MonoBehaviour
{
	/// <summary>
	/// Half the visible height of a perspective camera with this field of view (degrees) at
	/// distance zdist: the scale that matches an orthographic camera of that size.
	/// </summary>
	public static float CalculateScaleForPerspectiveCamera(float fov, float zdist)
	{
		return Mathf.Abs(Mathf.Tan(Mathf.Deg2Rad * fov * 0.5f) * zdist);
	}
}
