/*
 * Drags a child named contentcontainer along one axis under touch, then lets it coast and eases it
 * back inside this object's collider. OnTouchAnywhere arms a drag only when the touch ray hits
 * this object. Update moves from WaitingForDrag to Dragging once the pointer has moved more than
 * minMoveDistance, and release switches to RollingOut. SwipeStarted, SwipeEnded and OnSwipeCancel
 * are dispatched at those points. IsOutOfBounds compares the two colliders and drives both the
 * drag damping and the roll-back.
 */
using UnityEngine;

public class PromotionSwipeContainer : DispatchingMonoBehaviour
{
	private enum State
	{
		InActive,
		Dragging,
		RollingOut,
		Centering,
		WaitingForDrag,
	}

	public float distanceBeforeDrag = 0.1f;
	public float deceleration = 1.5f;
	public bool isVertical = true;
	/// <summary>
	/// Fraction of pointer movement applied while out of bounds; 0.25 turns a 0.4 pull into a 0.1
	/// move.
	/// </summary>
	public float endZoneSpeedPerc = 0.25f;
	/// <summary>
	/// Share of the out-of-bounds gap closed each frame while rolling back.
	/// </summary>
	public float endZoneRollBackEase = 0.2f;
	public float maxSpeed = 10f;

	private State state = State.InActive;
	private float speed = 0f;
	private GameObject container;
	private Vector3 dragOffset;
	private Vector3 lastPosition;
	private Vector3 lastWorldMouse;
	private Vector3 screen;

	[SerializeField]
	private Camera cameraToUse;

	public float minMoveDistance;

	private float correction = 0f;

	// Use this for initialization
	void Start ()
	{
		container = transform.Find("contentcontainer").gameObject;
		if(cameraToUse == null)
		{
			cameraToUse = Camera.mainCamera;
		}
	}

	public Camera GetCameraToUse()
	{
		return (cameraToUse != null) ? cameraToUse : Camera.mainCamera;
	}

	// Update is called once per frame
	void Update ()
	{
		switch(state)
		{
		case State.InActive:
			{
				break;
			}
		case State.WaitingForDrag:
			{
				Vector3 worldMouse = GetWorldMouse();
				// Measured from the grab point stored at touch time.
				Vector3 candidateMoveAmt = (worldMouse + dragOffset) - lastWorldMouse;
				
				if(Mathf.Abs(candidateMoveAmt.magnitude) > minMoveDistance)
				{
					this.DispatchMessage("SwipeStarted", this);
					state = State.Dragging;
				}
				break;
			}
		case State.Dragging:
			{
				Vector3 worldMouse = GetWorldMouse ();
				worldMouse.z = container.transform.position.z;

				//first see how far physically we moved
				
				// candidate move amt is how far we would like to move as the frame's input
				Vector3 candidateMoveAmt = (worldMouse + dragOffset) - lastWorldMouse;
				
				// If we are going out of bounds, we need to reduce our speed
				if(IsOutOfBounds() == true)
				{
					candidateMoveAmt *= endZoneSpeedPerc;
				}
				
				Vector3 dragDisplacement = lastWorldMouse + candidateMoveAmt;

				if(isVertical)
				{
					container.transform.position += new Vector3(0,candidateMoveAmt.y,0);
				}
				else
				{
					container.transform.position += new Vector3(candidateMoveAmt.x,0,0);
				}
				
				// Holds the full pointer position, not the damped one, so the next frame's delta
				// is again only the pointer's own movement.
				lastWorldMouse = (worldMouse + dragOffset);
				MeasureSpeed();
				break;
			}
		case State.RollingOut:
			{
				correction = 0f;
				if(IsOutOfBounds(out correction))
				{
					//get out quickly
					speed = correction / Time.deltaTime * endZoneRollBackEase;
				}
				else
				{
					// Inside bounds, the coasting speed left by the drag falls linearly by
					// deceleration units per second.
					speed = Mathf.MoveTowards(speed, 0, deceleration*Time.deltaTime);
				}

				if(isVertical)
				{
					container.transform.position += new Vector3(0,speed*Time.deltaTime,0);
				}
				else
				{
					container.transform.position += new Vector3(speed*Time.deltaTime,0,0);
				}

				break;
			}
		}
	}

	public bool IsSwiping()
	{
		return (state == State.Dragging);
	}
	/// <summary>
	/// doRollOut forces a roll. Otherwise the content rolls only when it must be pulled back in
	/// bounds, and stops at once when it is already inside.
	/// </summary>
	public void StopSwiping(bool doRollOut)
	{
		if(doRollOut)
		{
			state = State.RollingOut;
		}
		else
		{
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

	void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		// A drag starts only when the ray hits this object's own collider. dragOffset keeps the
		// grab point, so the content does not jump to the finger. The touch stops any rolling.
		Ray ray = cameraToUse.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		
		bool foundMe = false;
		
		foreach(var hit in hits)
		{
			if(hit.transform == this.transform)
			{
				foundMe = true;
			}
		}
		
		if(foundMe)
		{
			iTween.Stop(container.gameObject);
			Vector3 worldMouse = GetWorldMouse();
			worldMouse.z = container.transform.position.z;
			dragOffset = (container.transform.position - worldMouse);
			lastWorldMouse = (worldMouse + dragOffset);
			lastPosition = container.transform.position;
			speed = 0f;
			state = State.WaitingForDrag;
		}
		
	}

	private void OnCenteringUpdate()
	{

	}

	private void OnCenteringComplete()
	{
		state = State.InActive;
	}

	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		// A release after a real drag keeps the measured speed for coasting. A release before the
		// threshold counts as a cancel; speed is still zero from the touch, so rolling only
		// corrects bounds.
		if(state == State.Dragging)
		{
			state = State.RollingOut;
			this.DispatchMessage("SwipeEnded", this);
		}
		else if(state == State.WaitingForDrag)
		{
			state = State.RollingOut;
			this.DispatchMessage("OnSwipeCancel", this);
		}
	}

	private bool IsOutOfBounds()
	{
		float correction = 0f;
		return IsOutOfBounds(out correction);
	}
	
	private bool IsOutOfBounds(out float correction)
	{
		// Out of bounds means the content's leading edge starts after the view's, or its trailing
		// edge ends before the view's. correction is the signed shift that closes the gap: a view
		// min x of -3 and a content min x of -2.5 give -0.5. The first check wins when both hold.
		Bounds boundsMain = this.collider.bounds;
		Bounds boundsTest = this.container.collider.bounds;

		bool outOfBounds = false;
		
		if(isVertical)
		{
			if(boundsTest.min.y > boundsMain.min.y)
			{
				outOfBounds = true;
				correction = boundsMain.min.y - boundsTest.min.y;
			}
			else if(boundsTest.max.y < boundsMain.max.y)
			{
				outOfBounds = true;
				correction = boundsMain.max.y - boundsTest.max.y;
			}
			else
			{
				correction = 0;
			}
		}
		else
		{
			if(boundsTest.min.x > boundsMain.min.x)
			{
				outOfBounds = true;
				correction = boundsMain.min.x - boundsTest.min.x;
			}
			else if(boundsTest.max.x < boundsMain.max.x)
			{
				outOfBounds = true;
				correction = boundsMain.max.x - boundsTest.max.x;
			}
			else
			{
				correction = 0;
			}			
		}

		
		return outOfBounds;
	}

	
	private void MeasureSpeed()
	{
		// World units per second from the container's actual move this frame, clamped to plus or
		// minus maxSpeed.
		Vector3 delta = container.transform.position - lastPosition;
		if(isVertical)
		{
			this.speed = delta.y / Time.deltaTime;
		}
		else
		{
			this.speed = delta.x / Time.deltaTime;
		}
		CheckMaxSpeed();
		lastPosition = container.transform.position;
	}

	private void CheckMaxSpeed()
	{
		if(speed > maxSpeed)
		{
			speed = maxSpeed;
		}
		else if(speed < -maxSpeed)
		{
			speed = -maxSpeed;
		}
	}
	
	private Vector3 GetWorldMouse()
	{
		Vector3 worldMouse = new Vector3();
		
		// In the editor the mouse is used; on devices the first touch is used, so Input.touches
		// must not be empty here.
		Vector3 mousePos = Application.isEditor ? Input.mousePosition : (Vector3)Input.touches[0].position;
		
		if(cameraToUse.isOrthoGraphic)
		{
			worldMouse = cameraToUse.ScreenToWorldPoint(mousePos);
		}
		else
		{
			// A perspective camera needs a depth; using this object's screen depth puts the point
			// on its plane.
			screen = cameraToUse.WorldToScreenPoint(transform.position);
			worldMouse = cameraToUse.ScreenToWorldPoint(
				new Vector3(mousePos.x, mousePos.y, screen.z)
				);
		}
		
		worldMouse.z = container.transform.position.z;

		return worldMouse;
	}
}
