/*
 * Controls a coin gate's sprite visibility and its child particle effect, and keeps the time of
 * the last reset for an idle check. Start hides the sprite and starts the idle clock.
 */
using UnityEngine;

public class CoinGate : MonoBehaviour
{

	private GameObject coinGateSprite;
	public Transform coinEnterPosition;
	public Transform coinInsidePosition;
	public Transform coinInsideDownPosition;
	private float idleTooLongDuration = 5f;
	private float idleStartedTime;
	private bool particleIsPlaying;
	private ParticleSystem particleSystem;

	// Use this for initialization
	void Start ()
	{
		coinGateSprite = transform.FindChild ("Sprite").gameObject;
		HideGateSprite ();
		particleSystem = GetComponentInChildren<ParticleSystem> ();
		idleStartedTime = Time.time;
	}
	
	public void DisplayGateSprite ()
	{
		coinGateSprite.renderer.enabled = true;
	}

	public void HideGateSprite ()
	{
		coinGateSprite.renderer.enabled = false;
	}

	public void ResetIdleTime ()
	{
		idleStartedTime = Time.time;
		StopParticle ();
	}

	bool AssertIdleTime ()
	{
		bool idleTooLong = false;
		var now = Time.time;
		var idleTime = now - idleStartedTime;
		// The check is strict: reset at 10 s, it is true from just after 15 s.
		if (idleTime > idleTooLongDuration) {
			idleTooLong = true;
		}
		return idleTooLong;
	}

	public void PlayParticle ()
	{
		// The flag prevents Play being issued again while the effect runs, and StopParticle clears
		// it.
		if (!particleIsPlaying) {
			particleSystem.Play ();
			particleIsPlaying = true;
		}
	}

	public void StopParticle ()
	{
		particleSystem.Stop ();
		particleIsPlaying = false;
	}
}
