/*
 * One key of a phone keypad. A touch is forwarded to listeners as OnButtonTouched, and the owner
 * then calls the right-press or wrong-press feedback. Each key has a normal and a highlighted
 * number child whose renderers are swapped, and the highlighted sprites are turned yellow or green
 * by changing sprite ids. A press lights the key, and a delayed ToggleButton switches it off
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Button : DispatchingMonoBehaviour {

	public string buttonValue;
	public float activateButtonDuration = 0.5f;

	private bool buttonHighlighted = false;
	private Transform number;
	private Transform highlightedNumber;
	private AudioSource correctKeySound;
	private AudioSource wrongKeySound;

	// Use this for initialization
	void Start () {
		number = transform.Find("number");
		highlightedNumber = transform.Find("numberHighlight");

		correctKeySound = transform.Find("CorrectKeySound").GetComponent<AudioSource>();
		wrongKeySound = transform.Find("WrongKeySound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Shows exactly one of the two number children, and keeps the flag so ToggleButton can invert
	/// it.
	/// </summary>
	public void SetButtonHighlighted(bool isHighlighted) {
		buttonHighlighted = isHighlighted;
		SetNormalNumberVisibility(!isHighlighted);
		SetHighlightedNumberVisibility(isHighlighted);
	}

	public void PlayStartAnimation() {
		ChangeHighlightedColorToYellow();
		PlayBlinkingAnimation();
	}

	public void PlayHintAnimation() {
		ChangeHighlightedColorToGreen();
		PlayBlinkingAnimation();
	}
	
	public void WrongButtonPressedAnimation() {
		wrongKeySound.Play();
		// A wrong press flashes yellow only when no blinking animation is running, so a start or
		// hint blink is not cut short; the sound plays either way.
		if(!animation.isPlaying) {
			ChangeHighlightedColorToYellow();
			ActivateButtonForAWhile();
		}
	}

	public void RightButtonPressedAnimation() {
		correctKeySound.Play();
		animation.Stop();
		ChangeHighlightedColorToGreen();
		ActivateButtonForAWhile();
	}

	private void ToggleButton() {
		buttonHighlighted = !buttonHighlighted;
		SetButtonHighlighted(buttonHighlighted);
	}

	private void OnTouch(UnityInputDetectorTouch touch) {
		DispatchMessage("OnButtonTouched", this);
	}

	private void ActivateButtonForAWhile() {
		// Cancels any pending toggle first, so a repeated press within the duration restarts the
		// timer instead of letting the earlier toggle switch the key off early. With the default
		// 0.5, the highlight goes off half a second after the last press.
		CancelInvoke("ToggleButton");
		
		SetButtonHighlighted(true);
		Invoke("ToggleButton", activateButtonDuration);
	}

	private void PlayBlinkingAnimation() {
		animation.Play();
	}

	private void SetNormalNumberVisibility(bool isVisible) {
		SetSpriteVisibility(number, isVisible);
	}

	private void SetHighlightedNumberVisibility(bool isVisible) {
		SetSpriteVisibility(highlightedNumber, isVisible);
	}

	private void SetSpriteVisibility(Transform spriteTransform, bool isVisible) {
		List<Renderer> numberRendererList = new List<Renderer>(spriteTransform.GetComponentsInChildren<Renderer>());
		numberRendererList.ForEach(delegate(Renderer numberRenderer) {
			numberRenderer.enabled = isVisible;
		});
	}

	private void ChangeHighlightedColorToGreen() {
		tk2dSprite spriteButton = highlightedNumber.FindChild("keySprite").GetComponent<tk2dSprite>();
		tk2dSprite spriteNumber = highlightedNumber.FindChild("numberSprite").GetComponent<tk2dSprite>();

		// Green number sprites are the key value with a "3-" prefix, and the star key uses "11" in
		// place of its symbol. For example, value 7 gives "3-7" and star gives "3-11".
		if(buttonValue != "*") {
			spriteNumber.spriteId = spriteButton.GetSpriteIdByName("3-" + (buttonValue));
		} else {
			spriteNumber.spriteId = spriteButton.GetSpriteIdByName("3-11");
		}
		
		spriteButton.spriteId = spriteButton.GetSpriteIdByName("button-3");
	}
	
	private void ChangeHighlightedColorToYellow() {
		tk2dSprite spriteButton = highlightedNumber.FindChild("keySprite").GetComponent<tk2dSprite>();
		tk2dSprite spriteNumber = highlightedNumber.FindChild("numberSprite").GetComponent<tk2dSprite>();
		
		if(buttonValue != "*") {
			spriteNumber.spriteId = spriteButton.GetSpriteIdByName(buttonValue);
		} else {
			spriteNumber.spriteId = spriteButton.GetSpriteIdByName("11");
		}

		spriteButton.spriteId = spriteButton.GetSpriteIdByName("button-1");
	}
}
