/*
 * Takeoff animation for the washed plane, parked at its first frame on start. PlayTakeOffAnimation
 * plays it from the start with a spin sound. OnSpinCompleted parents the shadow to the plane so it
 * moves along, and starts the takeoff sound and the engine flame. OnPlaneTakeOffCompleted reports
 * completion and stops the flame.
 */
using UnityEngine;

public class WashPlaneTakeOffAnimator : DispatchingMonoBehaviour
{
	Transform shadow;
	Transform plane;
	AudioSource spinSound;
	AudioSource takeoffSound;
	ParticleSystem engineFlame;

	void Start ()
	{
		shadow = transform.Find("shadow");
		plane = transform.Find("plane");
		
		AnimationHelper.SetToPercentage(animation, 0);
		
		spinSound = transform.Find("spinSound").audio;
		takeoffSound = transform.Find("takeoffSound").audio;
		engineFlame = GameObject.Find("EngineFlame").particleSystem;
		
	}
	
	public void PlayTakeOffAnimation()
	{
		AnimationHelper.SetToPercentageAndPlay(animation, 0);

		PlaySpinSound();
	}
	
	void OnSpinCompleted()
	{
		shadow.parent = plane;
		
		takeoffSound.Play();
		
		engineFlame.Play();
	}
	
	void OnPlaneTakeOffCompleted()
	{
		DispatchMessage("OnAirplaneTakeOffComplete", this);
		
		engineFlame.Stop();
	}
	
	void PlaySpinSound()
	{
		spinSound.Play();
	}
}
