/*
 * Scrolls the child "contentcontainer" along X, or along Y when isVertical is set, inside this
 * object's collider. A touch on this collider starts Dragging, and release switches to RollingOut,
 * where the last drag speed decays to zero. ScrollToMatchPoint hands movement to an iTween while
 * in Centering. After each move KeepInBounds pushes the container back so it keeps covering the
 * board. SwipeStarted and SwipeEnded bracket each drag.
 */
using UnityEngine;

public class AirportSwipeContainer : DispatchingMonoBehaviour 
{
	private enum State
	{
		InActive,
		Dragging,
		RollingOut,
		Centering
	}

	private State state;

	private float speed;

	public float distanceBeforeDrag = 0.1f;

	/// <summary>
	/// Speed lost per second while rolling out; a release at 3 units/s comes to rest after 3 / 1.5
	/// = 2 seconds.
	/// </summary>
	public float deceleration = 1.5f;
	
	private float swipeDelta;

	private Transform container;

	private Vector3 dragOffset;
	private Vector3 lastPosition;

	public bool fitCamera;

	public bool isVertical;

	private bool isLocked;

	private void Awake ()
	{
		container = transform.Find("contentcontainer");
		if (fitCamera) 
		{FitCamera();}
	}

	private void FitCamera ()
	{
		// With orthographicSize 5 and aspect 1.5, the collider becomes 15 by 10 world units, the
		// visible area of the main camera.
		float aspectRatio = Camera.mainCamera.aspect;
		float height = 2f * Camera.mainCamera.orthographicSize;
		float width = aspectRatio * height;
		GetComponent<BoxCollider>().size = Vector3Helper.ModifyXY(GetComponent<BoxCollider>().size, width, height);
	}

	/*
 	 * If the container is out of Bounds, fix the position.
	 */
	private void Update ()
	{
		switch(state)
		{
			case State.InActive:
				break;
			
			case State.Dragging:
				Vector3 mouseInWorld = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
				mouseInWorld.z = container.position.z;
				// Adding dragOffset keeps the grabbed point under the finger rather than snapping
				// the container origin to it, and only the scroll axis changes.
				if (isVertical) 
				{container.position = Vector3Helper.ModifyY(container.position, (mouseInWorld + dragOffset).y);}
				else
				{container.position = Vector3Helper.ModifyX(container.position, (mouseInWorld + dragOffset).x);}
				KeepInBounds();
				MeasureSpeed();
				break;
			
			case State.RollingOut:
				speed = Mathf.MoveTowards(speed, 0f, deceleration * Time.deltaTime);
				if (isVertical) 
				{container.position += new Vector3(0f, speed * Time.deltaTime, 0f);}
				else
				{container.position += new Vector3(speed * Time.deltaTime, 0f, 0f);}
				KeepInBounds();
				break;
			
			// In Centering the iTween moves the container, and OnCenteringUpdate clamps each step.
			default:
				break;
		}
	}

	public bool IsSwiping ()
	{
		return state == State.Dragging;
	}

	public void StopSwiping (bool doRollOut)
	{
		// A roll-out continues from the speed last measured while dragging.
		if (doRollOut) 
		{state = State.RollingOut;}
		else 
		{state = State.InActive;}
	}
		
	private void OnTouchAnywhere (UnityInputDetectorTouch touch)
	{
		bool isFound = false;
		if (!isLocked) 
		{
			Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			// RaycastAll returns every collider along the ray, so a drag starts even when other
			// colliders lie in front; while locked, no drag starts.
			RaycastHit[] hits = Physics.RaycastAll(ray);
			foreach (RaycastHit hit in hits) 
			{
				if (hit.transform == transform) 
				{isFound = true;}
			}
		}
		if (isFound) 
		{
			//This is needed to interrupt any currently running iTween. This is especially needed when scrolling to a character while simultaneously swiping the character selection bar.
			iTween.Stop(container.gameObject);
			DispatchMessage("SwipeStarted", this);
			// Reset for each touch; MeasureSpeed then adds the absolute distance moved during this
			// drag.
			swipeDelta = 0f;
			Vector3 mouseInWorld = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			mouseInWorld.z = container.position.z;
			dragOffset = container.position - mouseInWorld;
			lastPosition = container.position;
			state = State.Dragging;
		}
	}

	public void ScrollToMatchPoint (Vector3 pointInContainer, Vector3 worldPosition, float speed, float delay)
	{
		state = State.Centering;
		iTweenParams oargs = new iTweenParams();
		// Shifts the container by the gap between the two points on the scroll axis. For example,
		// horizontal with pointInContainer.x 2 and worldPosition.x 0 gives a target 2 units left.
		if (isVertical) 
		{oargs.position = container.position + new Vector3(0f, worldPosition.y - pointInContainer.y, 0f);}
		else
		{oargs.position = container.position + new Vector3(worldPosition.x - pointInContainer.x, 0f, 0f);}
		oargs.easeType = iTween.EaseType.easeInOutCubic;
		oargs.speed = speed;
		oargs.delay = delay;
		oargs.onUpdateTarget = gameObject;
		oargs.onUpdate = "OnCenteringUpdate";
		oargs.onCompleteTarget = gameObject;
		oargs.onComplete = "OnCenteringComplete";
		iTween.MoveTo(container.gameObject, oargs.ToHash());
	}

	public void MatchPoint (Vector3 pointInContainer, Vector3 worldPosition)
	{
		// Applies the same shift as ScrollToMatchPoint, but at once, and ends any drag or
		// roll-out.
		state = State.InActive;
		Vector3 targetPosition = new Vector3();
		if (isVertical)
		{targetPosition = container.position + new Vector3(0f, worldPosition.y - pointInContainer.y, 0f);}
		else
		{targetPosition = container.position + new Vector3(worldPosition.x - pointInContainer.x, 0f, 0f);}
		container.position = targetPosition;
		KeepInBounds();
	}

	public Vector3 GetLocalPositionInContainer (Vector3 worldPosition)
	{
		Vector3 localPosition = container.transform.InverseTransformPoint(worldPosition);
		return localPosition;
	}

	private void OnCenteringUpdate ()
	{
		KeepInBounds();
	}

	private void OnCenteringComplete ()
	{
		KeepInBounds();
		state = State.InActive;
	}

	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch)
	{
		// Only a drag turns into a roll-out on release; the Centering and InActive states are left
		// alone.
		if(state == State.Dragging)
		{state = State.RollingOut; DispatchMessage("SwipeEnded", this); }
	}

	/*
 	 * Returns true if it needed to keep the container in bounds (=no content visible at the opposite side)
   	 */	
	private bool KeepInBounds ()
	{
		// Example: with board min.x -5 and container min.x -4, the offset is -1, which moves the
		// container left until its left edge meets the board's.
		Bounds boardBounds = collider.bounds;
		Bounds containerBounds = container.collider.bounds;
		float offset = 0f;
		bool isOutOfBounds = false;
		
		//Vertical version
		if(isVertical)
		{
		if (containerBounds.min.y > boardBounds.min.y) 
		{isOutOfBounds = true; offset = boardBounds.min.y - containerBounds.min.y;}
		else if (containerBounds.max.y < boardBounds.max.y) 
		{isOutOfBounds = true; offset = boardBounds.max.y - containerBounds.max.y;}
		container.position += new Vector3(0f, offset, 0f);
		}
		//Horizontal version
		else
		{
		if (containerBounds.min.x > boardBounds.min.x) 
		{isOutOfBounds = true; offset = boardBounds.min.x - containerBounds.min.x;}
		else if (containerBounds.max.x < boardBounds.max.x) 
		{isOutOfBounds = true; offset = boardBounds.max.x - containerBounds.max.x;}
		container.position += new Vector3(offset, 0f, 0f);
		}
		return isOutOfBounds;
	}

	private void MeasureSpeed ()
	{
		Vector3 delta = container.position - lastPosition;
		if (isVertical) 
		{swipeDelta += Mathf.Abs(delta.y);}
		else 
		{swipeDelta += Mathf.Abs(delta.x);}
		// Speed is the last frame's displacement over its duration; 0.05 units in 0.02 s gives 2.5
		// units/s.
		if (isVertical) 
		{speed = delta.y / Time.deltaTime;}
		else
		{speed = delta.x / Time.deltaTime;}
		lastPosition = container.position;
	}

	public float GetSwipeDelta ()
	{
		return swipeDelta;
	}	

	public void Lock ()
	{
		isLocked = true;
	}

	public void Unlock ()
	{
		isLocked = false;
	}

	public bool IsLocked ()
	{
		return isLocked;
	}
	
}
