/*
 * Reads the world x of two child border markers and derives the range the camera centre may
 * occupy, so that the screen edges stay inside those borders.
 */
using UnityEngine;

public class DriveBorders : MonoBehaviour 
{

	#region Properties

	// Game Objects
	private float borderLeftPosition ;
	private float borderRightPosition ;

	// Camera offset
	private float cameraOffset;

	// Calculalted Camera Border positions
	private float borderLeftCameraPosition;
	private float borderRightCameraPosition;

	#endregion

	void Start () 
	{
		borderLeftPosition 	= transform.FindChild("borderLeft").position.x;
		borderRightPosition = transform.FindChild("borderRight").position.x;

		cameraOffset = CalculateCameraOffset();

		// The limits are inset by half the screen width. With borders at -10 and 10 and a
		// half-width of 4, the camera centre stays between -6 and 6.
		borderLeftCameraPosition = borderLeftPosition + this.cameraOffset;
		borderRightCameraPosition = borderRightPosition - this.cameraOffset;
	
	}

	/// <summary>
	/// Horizontal distance from the camera centre to the viewport's left edge, which is half the
	/// visible width.
	/// </summary>
	public float CalculateCameraOffset()
	{
		Vector3 leftCornerOfScreen  = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, Camera.main.transform.position.z)) ;
		Vector3 dif  = Camera.main.transform.position- leftCornerOfScreen ;

		return dif.x;

	}

	public float GetLeftBorderPosition()
	{
		return this.borderLeftPosition;
	}

	
	public float GetRightBorderPosition()
	{
		return this.borderRightPosition;
	}
	
	public float GetLeftBorderCameraPosition()
	{
		return this.borderLeftCameraPosition;
	}

	public float GetRightBorderCameraPosition()
	{
		return this.borderRightCameraPosition;
	}
}
