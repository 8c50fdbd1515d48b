/*
 * Lets the player drag a child named contentcontainer along one axis inside this object's
 * collider, which acts as the visible area. A touch whose ray hits this collider starts Dragging
 * and dispatches SwipeStarted; release switches to RollingOut and dispatches SwipeEnded. While
 * dragging, the content follows the pointer and its speed is measured each frame. While rolling
 * out, that speed decays; when the content's edge has left the visible area, the content is
 * instead pulled back toward it.
 */
using UnityEngine;

public class SwipeContainer : DispatchingMonoBehaviour
{
	private enum State
	{
		InActive,
		Dragging,
		RollingOut,
		Centering
	}
	
	private State state = State.InActive;
	
	public float distanceBeforeDrag = 0.1f;
	public float deceleration = 1.5f;
	public bool isVertical = true;
	public float endZoneSpeedPerc = 0.25f; // how slow we swipe out of end zone
	public float endZoneRollBackEase = 0.2f;
	
	private float speed;
	
	private GameObject container;
	
	private Vector3 dragOffset;
	private Vector3 lastPosition;
	private Vector3 lastWorldMouse;

	public bool fitCamera;
	
	private void Start()
	{
		container = transform.Find("contentcontainer").gameObject;
		if( fitCamera ) {
			FitCamera();
		}
	}
	
	private void FitCamera()
	{
		float ratio = Camera.mainCamera.aspect;
		// An orthographic camera shows twice orthographicSize in height; with size 5 and aspect
		// 1.5, the collider becomes 15 by 10.
		float screenHeight = 2f * Camera.mainCamera.orthographicSize;
		float screenWidth = ratio * screenHeight;
		
		GetComponent<BoxCollider>().size = Vector3Helper.ModifyXY( GetComponent<BoxCollider>().size, screenWidth, screenHeight );
	}
	
	private void Update()
	{
		switch(state)
		{
		case State.InActive:
			// no-op
			break;
		case State.Dragging:
			
			Vector3 rawPos = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			rawPos.z = container.transform.position.z;
			// lastWorldMouse holds where the content would have been under the pointer last frame,
			// so this is the pointer movement since then, with no jump from where the touch began.
			Vector3 deltaMove = rawPos + dragOffset - lastWorldMouse;
			
			if(IsOutOfBounds())
			{
				// Outside the bounds only a quarter of the pointer motion is applied, which makes
				// the content resist being pulled further out.
				deltaMove*= endZoneSpeedPerc;
			}
			
			if(isVertical)
			{
				container.transform.position += new Vector3(0f,deltaMove.y,0f);
			}
			else
			{
				container.transform.position += new Vector3(deltaMove.x,0f,0f);
			}
			
			lastWorldMouse = rawPos+dragOffset;
			
			
			MeasureSpeed();
			break;
		case State.RollingOut:
			float correction = 0f;
			if(IsOutOfBounds(out correction))
			{
				// Moves a fixed share of the remaining gap each frame: with a gap of 1 and an ease
				// of 0.2, the content moves 0.2, then 0.16, and so on.
				speed = correction/Time.deltaTime*endZoneRollBackEase;
				
			}
			else
			{
				speed = Mathf.MoveTowards(speed, 0f, deceleration*Time.deltaTime);
			}
			
		
			if(isVertical)
			{
				container.transform.position += new Vector3(0f, speed* Time.deltaTime, 0f);
			}
			else
			{
				container.transform.position+= new Vector3(speed* Time.deltaTime, 0f, 0f);
			}
			break;
		}
	}
	
	public bool IsSwiping()
	{
		return (state == State.Dragging);
	}
	
	public void StopSwiping(bool doRollOut)
	{
		if(doRollOut)
		{
			state = State.RollingOut;
		}
		else
		{
			// Without momentum, rolling out is needed only to pull out-of-bounds content back.
			if(IsOutOfBounds())
			{
				state = State.RollingOut;
			}
			else
			{
				state = State.InActive;
			}
		}
	}
	
	
	private void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		
		// Construct a ray from the current touch coordinates
		Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
		
		RaycastHit[] allFirstLevelHits = Physics.RaycastAll(ray);
		
		
		
		bool isCollider = false;
		foreach(RaycastHit rch in allFirstLevelHits)
		{
			if(rch.transform == transform)
			{
				isCollider = true;
			}
		}
		
		if(isCollider)
		{
			iTween.Stop(container.gameObject);
			
			DispatchMessage("SwipeStarted", this);
			
			Vector3 point = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			point.z = container.transform.position.z;
			// The offset keeps the grab point under the finger, so the content does not snap to
			// the pointer.
			dragOffset = container.transform.position - point;
			lastWorldMouse = point + dragOffset;
				
			lastPosition = container.transform.position;
			
			state = State.Dragging;
		}
	}
	
	private void OnCenteringUpdate()
	{
	}
	
	private void OnCenteringComplete()
	{
		state = State.InActive;
	}
	
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if(state == State.Dragging)
		{
			state = State.RollingOut;
			DispatchMessage("SwipeEnded", this);
		}
		
	}
	
	private bool IsOutOfBounds()
	{
		float correction = 0f;
		return IsOutOfBounds(out correction);
	}
	
	private bool IsOutOfBounds(out float correction)
	{
		Bounds cameraViewArea = collider.bounds;
		Bounds containerArea = container.collider.bounds;
		bool isOut = false;
		
		if(isVertical)
		{
			// Vertical example: if the content's bottom sits at 2 and the view's bottom at 1, the
			// correction is -1, which moves the content down.
			if(containerArea.min.y > cameraViewArea.min.y)
			{
				isOut = true;
				correction = cameraViewArea.min.y - containerArea.min.y;
			}
			else if(containerArea.max.y < cameraViewArea.max.y)
			{
				isOut = true;
				correction = cameraViewArea.max.y - containerArea.max.y;
			}
			else
			{
				correction = 0f;
			}
		}
		else
		{
			if(containerArea.min.x > cameraViewArea.min.x)
			{
				isOut = true;
				correction = cameraViewArea.min.x - containerArea.min.x;
			}
			else if(containerArea.max.x < cameraViewArea.max.x)
			{
				isOut = true;
				correction = cameraViewArea.max.x - containerArea.max.x;
			}
			else
			{
				correction = 0f;
			}
		}
		
		return isOut;
	}
	
	private void MeasureSpeed()
	{
		Vector3 distance = container.transform.position- lastPosition;
		
		if(isVertical)
		{
			speed = distance.y / Time.deltaTime;
		}
		else
		{
			speed = distance.x / Time.deltaTime;
		}
		
		lastPosition = container.transform.position;
	}
	
}
