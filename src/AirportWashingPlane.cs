using UnityEngine;

public class AirportWashingPlane : MonoBehaviour 
{
	private void Start ()
	{
		AnimationHelper.SetToPercentage(animation, 0f);
		TryToAnimate();
	}

	//Try to animate. If not in camera range, try again in 1 sec. If in range, play and repeat every 5 seconds.
	private void TryToAnimate ()
	{
		// Cancels pending calls so repeated calls never stack more than one invoke.
		CancelInvoke("TryToAnimate");
		if(AssertIsInCameraRange())
		{
			PlayWashingPlaneAnimation();
			Invoke("TryToAnimate", 5f);
		}
		else
		{
			Invoke("TryToAnimate", 1f);
		}
	}

	private bool AssertIsInCameraRange ()
	{
		bool isInCameraRange = false;
		float viewportX = Camera.main.WorldToViewportPoint(transform.position).x;
		// Counts as in range only in the middle 80% of the main camera's width; the vertical
		// position is not checked.
		if (viewportX > 0.1f && viewportX < 0.9f)
		{isInCameraRange = true;}
		return isInCameraRange;
	}

	private void PlayWashingPlaneAnimation ()
	{
		if(!animation.isPlaying)
		{AnimationHelper.SetToPercentageAndPlay(animation, 0f);}
	}
	
}
