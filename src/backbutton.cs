/*
 * A positioned back button that plays its click sound, dispatches "OnBackButtonPressed" and
 * reports the minigame as cancelled. It can be hidden with its collider off, and a scheduled
 * fade-in turns the collider back on.
 */
using UnityEngine;

public class BackButton : PositionedButton
{
	bool isVisible = false;
	public float timeBeforeDim = 4.0f;
	protected override void ButtonAction()
	{
		transform.Find ("ClickSound").audio.Play ();

		DispatchMessage ("OnBackButtonPressed", this);
		AirportLoader.OnMiniGameCancelled ();
	}

	public void StartButtonFadeInAfter ( float interval )
	{
		CancelInvoke ("PlayFadeInAnimation");
		// Rescheduling replaces any pending fade-in, so only the latest interval counts.
		Invoke ("PlayFadeInAnimation", interval);
	}

	public void HideButton () 
	{
		CancelInvoke ("PlayFadeInAnimation");
		// Sets the animation to its start state and turns the collider off, so the hidden button
		// cannot be touched.
		animation.SetToPercentage (0.0f);
		GetComponentInChildren<BoxCollider>().enabled = false;
	}

	void PlayFadeInAnimation ()
	{
		GetComponentInChildren<BoxCollider>().enabled = true;
		animation.SetToPercentageAndPlay (0.0f);
	}

	void OnFadeOutAnimationCompete ()
	{
		DispatchMessage ("OnBackButtonFadeoutComplete", this);
	}
}
