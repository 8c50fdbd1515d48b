using UnityEngine;

/// <summary>
/// Moves an eye within maxMove of its rest position toward the held finger and returns it to the
/// centre one second after release.
/// </summary>
public class FingerFollowingEyeBalls : MonoBehaviour
{
	Vector3 idlePosition;
	// Center of the movement.
	Vector3 lookAtPosition;
	// Point to which the eyestick travels
	
	bool following = true;	// toggles whether touchposition changes position
	
	//colliding space for eyestick, goes out of this, stops
	public float maxMove = 0.1f;
	// how far the follow will go
	
	public bool isReady;
	
	bool resumeFollowingOnLookAtClear;
	
	// Use this for initialization
	void Start()
	{
		idlePosition = transform.localPosition;
		// memorize default position of stick
		LookCenter();
		// set the lookAtPoint to this default position
	}
	
	
	// Update is called once per frame
	void Update()
	{
		if( isReady )
		{
			if( following )
			{
				// if mousebuttonup, invoke lookcenter after a second
				if( Input.GetMouseButtonUp( 0 ) )
				{
					// A release schedules the return to centre; a new touch before then keeps
					// replacing lookAtPosition, but the pending invoke still fires.
					Invoke("LookCenter", 1.0f );
				}
			
				// if its down, set new lookAtPosition!
				if( Input.GetMouseButton( 0 ) )
				{
					// get world position of mouse
					Camera cam = Camera.mainCamera;
					
					if( cam )
					{
						Vector3 mousePosition = cam.ScreenToWorldPoint( Input.mousePosition );
						SetWorldLookAt( mousePosition );
					}
				}
			}
			
			// find difference between position and lookAtPoition
			Vector3 diffDist = lookAtPosition - transform.localPosition;
			// scale by delta time
			float velocity = diffDist.magnitude * Time.deltaTime * 0.99f * 10.0f;

			// move with velocity 
			Vector3 posWithVelocity = Vector3.MoveTowards( transform.localPosition, lookAtPosition , velocity );
			
			transform.localPosition = posWithVelocity;
		}
	}
	
	void SetWorldLookAt( Vector3 mouseWorld ) 
	{
		//convert idleposition in local to worldpos
		Vector3 worldIdlePos = transform.parent.TransformPoint( idlePosition );
		
		// construct an offset for the lookat
		Vector3 offset = Vector3.zero;
		
		// on mousedown if below maxdist, lookatpoint = mousepos
		// mouseworld is outside the plane -> project world mouse to plane
		mouseWorld.z = worldIdlePos.z;
		
		// construct an offset between the worldIdlePos and mouseworld
		offset = mouseWorld - worldIdlePos;
		
		// check if offset is biffer than max dist, if so divide offset by ratio of maxdist
		if ( offset.magnitude > maxMove ) { offset *= maxMove / offset.magnitude; }
		
		// add the offset to worldIdlePos
		lookAtPosition = worldIdlePos + offset;
		
		
		//convert worldpoint to local
		lookAtPosition = transform.parent.InverseTransformPoint( lookAtPosition );
	}
	
	void LookCenter() 
	{
		lookAtPosition = idlePosition; 
		// Cancels every pending invoke on this component, including a scheduled LookCenter.
		CancelInvoke();
	}
	
	public void LookCenter( bool immediately )
	{
		LookCenter();
		
		if( immediately )
		{
			transform.localPosition = idlePosition;;	
		}
	}
	
	public void ToggleFollowing(bool doFollow)
	{
		following = doFollow;
		CancelInvoke();
	}

	public void SetLookAtPosition( Vector3 position )
	{
		// Remembers the follow state so that ClearLookAtPosition can restore it; a second call
		// without a clear would remember false.
		resumeFollowingOnLookAtClear = following;
		ToggleFollowing( false );
		SetWorldLookAt( position );
	}
	
	public void ClearLookAtPosition()
	{
		// Only the follow flag is restored; the eye stays at the set point until a touch or
		// LookCenter moves it.
		following = resumeFollowingOnLookAtClear;
	}
}
