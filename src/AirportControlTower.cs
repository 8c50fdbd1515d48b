/*
 * Plays the tower's animation and jump sound every 5 seconds while the tower is in the middle 80%
 * of the main camera's width, and rechecks every second otherwise. Start sets the animation to 0%
 * so that it rests in its first pose until then.
 */
using UnityEngine;


public class AirportControlTower : MonoBehaviour 
{	
	private AudioSource towerjumpSound;	
	

#region Initialization stuff

	
	private void Start()
	{
		towerjumpSound = transform.Find("towerjumpSound").audio;
		
		AnimationHelper.SetToPercentage(animation, 0f);
		
		TryToAnimate();
	}
	
#endregion
	
	
#region Animation stuff

	
	private void TryToAnimate()
	{
		CancelInvoke("TryToAnimate");
		if ( AssertIsInCameraRange() ) 
		{
			PlayTowerAnimation();
			Invoke("TryToAnimate", 5f);
		}
		else
		{
			Invoke("TryToAnimate", 1f);	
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
	
	
	private void PlayTowerAnimation()
	{
		// A run is never restarted while the previous one is still playing, so neither the
		// animation nor the sound overlaps itself.
		if (!animation.isPlaying)
		{
			Debug.Log("Play washing plane animation");	
			AnimationHelper.SetToPercentageAndPlay(animation, 0f);
			towerjumpSound.Play();
		}
	}
	
	
#endregion
}
