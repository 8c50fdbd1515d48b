/*
 * Drives a luggage car through a cycle of idle, riding in, waiting and riding out. The child
 * minigame's collider is enabled only while the car is out. A ride begins on a 5-second check
 * while the car is in the middle 80% of the camera width (1 second otherwise), and only from idle.
 * On arrival the car freezes, leaves after 5 seconds, and 8 seconds later resets to idle at 0%.
 */
using UnityEngine;


public class AirportLuggageCar : MonoBehaviour 
{
	
	private enum AirportLuggageCarState
	{
		Iddle,
		RidingIn,
		Waiting,
		RidingOut
	}
	
	private AirportLuggageCarState state;
	
	private AirportStandaloneMinigame minigame;
	
	private float shortRidePeriod = 1f;
	private float longRidePeriod = 5f;
	

#region Initialization stuff

	
	private void Start()
	{		
		minigame = GetComponentInChildren<AirportStandaloneMinigame>();
		
		Reset();
		
		StartRide();
	}
	
	
	private void StartRide()
	{
		// If this car's minigame was the last one completed, the first ride waits 5 seconds
		// instead of starting at once.
		if ( AssertLastCompleted() )
		{
			Invoke("TryToRideIn", longRidePeriod);
		}
		else 
		{
			TryToRideIn();
		}
	}
	
	
	private bool AssertLastCompleted()
	{
		bool isLastCompleted = false;
		MinigameType lastCompletedMinigame = AirportManager.GetManager().GetLastCompletedMinigameType();
		if (lastCompletedMinigame == minigame.minigameType)
		{
			isLastCompleted = true;
		}
		return isLastCompleted;
	}
	
#endregion
	
	
#region Animation stuff

	
	private void TryToRideIn()
	{
		CancelInvoke("TryToRideIn");
		if ( AssertIsInCameraRange() ) 
		{
			RideIn();
			Invoke("TryToRideIn", longRidePeriod);
		}
		else
		{
			Invoke("TryToRideIn", shortRidePeriod);	
		}
	}
	
	
	private bool AssertIsInCameraRange()
	{
		bool isInViewport = false;
		
		float viewportX = Camera.mainCamera.WorldToViewportPoint(transform.position).x;
		if ( ( viewportX > 0.1f) && ( viewportX < 0.9f) )
		{
			isInViewport = true;
		}
		
		return isInViewport;
	}
	
	
	private void RideIn()
	{
		// This state guard makes the repeating 5-second calls do nothing while a ride is in
		// progress.
		if ( state == AirportLuggageCarState.Iddle )
		{
			EnableMinigame();
			state = AirportLuggageCarState.RidingIn;
			AnimationHelper.SetToPercentageAndPlay(animation, 0f);
		}
	}
	
	
	private void OnCarArrived()
	{				
		state = AirportLuggageCarState.Waiting;
		AnimationHelper.SetPlaySpeed(animation, 0f);
		
		CancelInvoke("RideOut");
		Invoke("RideOut", 5f);
	}
	
	
	private void RideOut()
	{
		// The car leaves only from Waiting, so a call in any other state does nothing.
		if (state == AirportLuggageCarState.Waiting)
		{		
			state = AirportLuggageCarState.RidingOut;
			AnimationHelper.SetPlaySpeed(animation, 1f);
		}
	}
	
	
	private void OnCarLeft()
	{
		Invoke("Reset", 8f);
	}
	
	
	private void Reset()
	{
		DisableMinigame();
		
		state = AirportLuggageCarState.Iddle;
		AnimationHelper.SetToPercentage(animation, 0f);
	}
	
	
	private void EnableMinigame()
	{
		ToggleMinigame(true);
	}
	
	
	private void DisableMinigame()
	{
		ToggleMinigame(false);
	}
	
	
	private void ToggleMinigame( bool isEnabled )
	{
		minigame.collider.enabled = isEnabled;
	}
	
#endregion
}
