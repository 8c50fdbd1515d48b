/*
 * Moves one plane in a straight line at constant speed toward a target, then reports
 * OnPlaneReachedDestination to listeners. The controller uses that report to start the next leg.
 * The turning animation is retriggered every 8 seconds unless it is already playing.
 */
using UnityEngine;


public class AirportFlyingPlane : DispatchingMonoBehaviour 
{	
	public float planeSpeed = 0.8f;
	

#region Initialization stuff
	
	
	private void Start()
	{
		TurnPlaneRandomly();
	}
	
	
#endregion
	
	
#region Plane movement stuff

	
	public void StartMovingFromSource( Vector3 destination, Vector3 source )
	{	
		// The plane is placed at the source before the tween starts, so it jumps back to the start
		// of the route and flies it again.
		transform.localPosition = GetPositionForPlane(source);
		StartMoving(destination);
	}
	
	
	public void StartMoving( Vector3 destination )
	{
		TurnPlaneRandomly();
		
		iTweenParams p = new iTweenParams();
		// The target is given this plane's current local y and z, so each plane keeps its own
		// height and depth along the route.
		p.position = GetPositionForPlane(destination);
		p.speed = planeSpeed;
		p.isLocal = true;
		p.easeType = iTween.EaseType.linear;
		p.onComplete = "OnDestinationReached";
		p.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, p.ToHash());
	}
	
	
	//To show that planes have different heights and speeds
	private Vector3 GetPositionForPlane( Vector3 normalPosition )
	{
		float y = transform.localPosition.y;
		float z = transform.localPosition.z;
		Vector3 planePosition = Vector3Helper.ModifyYZ(normalPosition, y, z);
		return planePosition;
	}
	
	
	private void OnDestinationReached()
	{
		DispatchMessage("OnPlaneReachedDestination", this);
	}
	
	
	public void StopMoving()
	{
		iTween.Stop(gameObject);
	}
	
	
#endregion
	
	
#region Plane Animation Stuff

	
	private void TurnPlaneRandomly()
	{
		CancelInvoke("TurnPlaneRandomly");
		// Rescheduling before playing keeps this loop running every 8 seconds, even when the
		// animation is still busy and the play is skipped.
		Invoke("TurnPlaneRandomly", 8f);
		
		ShowPlaneTurning();
	}
		
		
	private void ShowPlaneTurning()
	{
		if (!animation.isPlaying)
		{
			AnimationHelper.SetToPercentageAndPlay(animation, 0f);
		}
	}
	
	
#endregion
	
}
