/*
 * A positioned button that dispatches "OnHomeButtonPressed" and plays a click sound; Show and Hide
 * toggle the whole object.
 */
using UnityEngine;

public class HomeButton : PositionedButton 
{
	protected override void ButtonAction()
	{
		DispatchMessage("OnHomeButtonPressed", this );
		PlayClickSound();
	}

	void PlayClickSound() {
		
		transform.Find("ClickSound").audio.Play();
	}

	public void Show() 
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
