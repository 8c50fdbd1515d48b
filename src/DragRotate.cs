/*
 * Turns this object about z by the angle the pointer sweeps around the object's screen position
 * while it is touched, clamped to minAngle..maxAngle. When it is not touched and rollOnIdle is
 * set, the angle eases back toward idleRollToAngle.
 */
using UnityEngine;


//Required components: the input detector, so OnTouch gets called
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class DragRotate : MonoBehaviour 
{

	public float minAngle;

	public float maxAngle = 90f;

	private float currentAngle;

	private bool dragging;

	private Vector3 lastDragViewportPoint;

	public bool rollOnIdle = true;

	public float idleRollToAngle;

	public float rollBackSpeed = 3f;
	
	// Use this for initialization
	void Start () 
	{
	
	}

	public float GetPercentageRotated()
	{
		// Maps the angle to a fraction, for example min 0, max 90 and current 45 give 0.5.
		return (currentAngle - minAngle) / (maxAngle - minAngle);
	}

	// Update is called once per frame
	void Update () 
	{
		if (dragging)
		{
			Vector3 centerViewportPoint = Camera.mainCamera.WorldToViewportPoint(transform.position);

			// Direction from the object's centre to the previous pointer point, both in viewport
			// coordinates.
			Vector3 oldDirV = (lastDragViewportPoint - centerViewportPoint);

			Vector3 newPos = Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
			lastDragViewportPoint = newPos;
			Vector3 newDirV = (newPos - centerViewportPoint);

			oldDirV.Normalize();
			newDirV.Normalize();

			float angle = Vector3.Angle(oldDirV, newDirV);

			// Vector3.Angle is unsigned (0..180), so the z sign of the cross product decides
			// whether the step is added or subtracted.
			bool isClockWise = Vector3.Cross(oldDirV, newDirV).z > 0f;

			angle = (isClockWise) ? angle : -angle;
			currentAngle += angle;

			currentAngle = Mathf.Min(currentAngle, maxAngle);
			currentAngle = Mathf.Max(currentAngle, minAngle);

			transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
		}
		else if (rollOnIdle)
		{
			// MoveTowards moves at most deltaTime*rollBackSpeed degrees per frame and never
			// overshoots the target.
			currentAngle = Mathf.MoveTowards(currentAngle, idleRollToAngle, Time.deltaTime * rollBackSpeed);
			transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
		}
	}

	void OnTouch(UnityInputDetectorTouch touch)
	{
		// Syncs with the actual rotation, which eulerAngles reports in the 0..360 range.
		currentAngle = transform.rotation.eulerAngles.z;
		// Seeds the previous point so the first dragged frame measures from where the touch began.
		lastDragViewportPoint = Camera.mainCamera.ScreenToViewportPoint(Input.mousePosition);
		dragging = true;
	}

	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		dragging = false;
	}
}
