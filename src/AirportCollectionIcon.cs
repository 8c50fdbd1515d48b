/*
 * Plays a child particle effect on a timed loop and forwards taps to listeners as a dispatched
 * message. While the icon sits in the horizontal middle of the main camera's view, the particles
 * play for 3 seconds out of every 8. While the icon is outside that band, the check repeats every
 * second until it is back in view.
 */
using UnityEngine;


public class AirportCollectionIcon : DispatchingMonoBehaviour
{
	
	private ParticleSystem iconParticles;
	
	private float iconParticlesDuration = 3f;
	private float iconParticlesPeriod = 8f;
	private float iconParticlesShortPeriod = 1f;
	

#region Initialization stuff

	
	private void Start()
	{
		iconParticles = GetComponentInChildren<ParticleSystem>();
		
		TryToShowIconParticles();
	}
	
#endregion
	
	
#region Button interface stuff

	
	private void OnTouchAndRelease( UnityInputDetectorTouch touch )
	{	
		DispatchMessage("OnCollectionIconToucheAndRelease", this);
	}
	
	
#endregion
	
	
#region Particle animation stuff

	
	private void TryToShowIconParticles()
	{
		// Cancelling first keeps a single pending retry, so the call from Start and the invoked
		// calls never stack up into parallel loops.
		CancelInvoke("TryToShowIconParticles");
		if ( AssertIsInCameraRange() ) 
		{
			ShowIconParticles();
			Invoke("TryToShowIconParticles", iconParticlesPeriod);
		}
		else
		{
			Invoke("TryToShowIconParticles", iconParticlesShortPeriod);	
		}
	}
	
	
	private void ShowIconParticles()
	{
		iconParticles.Play();
		
		InvokeStopIconParticles();
	}
	
	
	private void InvokeStopIconParticles()
	{
		CancelInvoke("StopIconParticles");
		Invoke("StopIconParticles", iconParticlesDuration);
	}
	
	
	public void StopIconParticles()
	{	
		iconParticles.Stop();
	}
	
	
#endregion
	
	
#region Helpers
	
	
	private bool AssertIsInCameraRange()
	{
		bool isInViewport = false;
		
		float viewportX = Camera.mainCamera.WorldToViewportPoint(transform.position).x;
		// Only x is tested, and both bounds are strict: 0.5 passes, while 0.1 and 0.95 fail. This
		// is the middle 80% of the camera width.
		if ( ( viewportX > 0.1f) && ( viewportX < 0.9f) )
		{
			isInViewport = true;
		}
		
		return isInViewport;
	}
	
	
#endregion
	
	
}
