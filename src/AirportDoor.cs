/*
 * Runs a door that opens when tapped and closes itself one second after it is fully open. One
 * animation drives both movements: OnDoorOpened freezes it at speed 0, CloseDoor resumes it at
 * speed 1, and OnDoorClosed rewinds it to 0%. Listeners get OnAirportDoorOpened and
 * OnAirportDoorClosed through DispatchMessage.
 */
using UnityEngine;


public class AirportDoor : DispatchingMonoBehaviour 
{
	private bool isOpened;
	
	private AudioSource openSound;
	private AudioSource closeSound;
	

#region Initialization stuff

	
	private void Start() 
	{
		AnimationHelper.SetToPercentage(animation, 0f);
		
		openSound = transform.Find("doorOpenSound").audio;
		closeSound = transform.Find("doorCloseSound").audio;
	}
	
#endregion
	
	
#region Handling input stuff

	
	private void OnTouchAndRelease( UnityInputDetectorTouch touch )
	{		
		// Taps are ignored while the door is open or its animation is running, so a tap cannot
		// restart an opening or closing in progress.
		if ( !isOpened && !animation.isPlaying )
		{
			OpenDoor();
		}
	}
	
#endregion

	
#region Opening and closing stuff

	
	private void OpenDoor()
	{	
		CancelInvoke("CloseDoor");	
		AnimationHelper.SetToPercentageAndPlay(animation, 0f);
		openSound.Play();
	}
	
	
	private void OnDoorOpened()
	{		
		CancelInvoke("CloseDoor");
		Invoke("CloseDoor", 1f);
		
		isOpened = true;
		DispatchMessage("OnAirportDoorOpened", this);
		
		AnimationHelper.SetPlaySpeed(animation, 0f);
	}
	
	
	private void CloseDoor()
	{			
		isOpened = false;	
		AnimationHelper.SetPlaySpeed(animation, 1f);	
		closeSound.Play();
	}
	
	
	private void OnDoorClosed()
	{
		DispatchMessage("OnAirportDoorClosed", this);
		AnimationHelper.SetToPercentage(animation, 0f);
	}
	
	
#endregion
}
