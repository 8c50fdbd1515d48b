/*
 * A back button that moves through one animation. Show plays it from the start, OnButtonAppeared
 * pauses it at speed 0, and Hide restores speed 1 so the rest plays. Taps on the child "Button"
 * arrive through the external listener and are forwarded as OnCollectionBackButtonPressed after a
 * click sound.
 */
using UnityEngine;

public class CollectionBackButton : DispatchingMonoBehaviour 
{
	Transform button;
	AudioSource clickSound;

	public float leftPadding;

	public Camera buttonCamera;

	
	void Start ()
	{
		button = transform.Find("Button");
		button.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(this.gameObject);
		AnimationHelper.SetToPercentage(animation, 0f);
		PositionButtonHorizontally(leftPadding);
		clickSound = transform.Find("ClickSound").audio;
	}
	
	public void Show ()
	{
		AnimationHelper.SetToPercentageAndPlay(animation, 0f);
	}
	
	public void Hide ()
	{
		AnimationHelper.SetPlaySpeed(animation, 1f);
	}

	private void OnButtonAppeared ()
	{
		AnimationHelper.SetPlaySpeed(animation, 0f);
	}

	private void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
		PlayClickSound();
		DispatchMessage("OnCollectionBackButtonPressed", this);
	}
	
	private void PositionButtonHorizontally(float offset)
	{
		// Viewport (1, 1) is the top-right corner of buttonCamera; x is moved in by leftPadding,
		// while y and z come from the button.
		Vector3 buttonPosition = buttonCamera.ViewportToWorldPoint(new Vector3(1f,1,0));
		buttonPosition.x -= leftPadding;
		Vector3 tpos = button.position;
		tpos.x = buttonPosition.x;
		transform.position = tpos;
	}

	private void PlayClickSound ()
	{clickSound.Play();}


}
