/*
 * Reports a tap to its listeners as OnSpeakerClicked, and restarts its animation from the
 * beginning only when it is idle.
 */
using UnityEngine;

public class AirportSpeaker : DispatchingMonoBehaviour
{
	
	void Start ()
	{
		AnimationHelper.SetToPercentage(animation, 0f);
	}
	
	void OnTouchAndRelease (UnityInputDetectorTouch touch)
	{
		DispatchMessage("OnSpeakerClicked", this);
	}
	
	public void PlaySpeakerAnimation ()
	{	
		if(!animation.isPlaying)
		{AnimationHelper.SetToPercentageAndPlay(animation, 0f);}
	}
}
