using UnityEngine;

/// <summary>
/// Forwards a tap-and-release to the base minigame's handler.
/// </summary>
public class AirportStandaloneMinigame : AirportBaseMinigame
{
	/*
	 * This is just a simple stand alone variant that can be used for
	 * all minigames that don't use the custom minigame engine
	 */
	
	private void Start ()
	{
	}

	private void OnTouchAndRelease (UnityInputDetectorTouch touch)
	{
		// Passes this component so the base class knows which minigame was tapped.
		OnAirportMinigameToucheAndRelease(this);
	}
	
}
