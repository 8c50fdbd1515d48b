/*
 * Plays the child sound (when it has a clip) and the child particles, then dispatches
 * "OnStartSparks". StopSparks runs after duration seconds; a duration of zero or less leaves the
 * sparks on until StopSparks is called.
 */
using UnityEngine;

public class AreaSparks : DispatchingMonoBehaviour {
	
	AudioSource sound;
	ParticleSystem particles;
	
	public float duration = 3.0f;	

	void Start () {
		sound = GetComponentInChildren<AudioSource>();
		particles = GetComponentInChildren<ParticleSystem>();
	}
	
	public void StartSparks()
	{
		if( sound.clip != null )
		{
			sound.Play();
		}
		
		particles.Play();
		InvokeStopSparks();
		DispatchMessage( "OnStartSparks", this );
	}
	
	void InvokeStopSparks()
	{
		if( duration > 0 )
		{
			// Cancelling first means a restart pushes the stop time back instead of letting an
			// earlier stop cut it short.
			CancelInvoke( "StopSparks" );
			Invoke( "StopSparks", duration );	
		}
	}


	public void StopSparks()
	{
		particles.Stop();
		DispatchMessage( "OnStopSparks", this );
	}
}
