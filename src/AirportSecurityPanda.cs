/*
 * Runs the idle behaviour of a panda prop. A touch that comes while the panda is not busy either
 * plays its typing animation and sound or shows the eye sprite for one blink. Otherwise the eye
 * sprite stays hidden.
 */
using UnityEngine;

public class AirportSecurityPanda : MonoBehaviour 
{
	private tk2dAnimatedSprite eyeSprite;
	private float probabilityOfAnimation = 0.5f;
	private bool isBusy;

	private AudioSource typingSound;
	
	private float baseBlinkTime = 5f;

	private void Start () 
	{
		typingSound = transform.Find("TypingSound").GetComponent<AudioSource>();
		eyeSprite = GetComponentInChildren<tk2dAnimatedSprite>();
		eyeSprite.animationCompleteDelegate = OnBlinkDone;
		HideEyeSprite();
	}
	
	private void Blink ()
	{
		ShowEyeSprite();
		eyeSprite.Play();
	}

	private void OnBlinkDone (tk2dAnimatedSprite sprite, int clipId)
	{
		HideEyeSprite();
		isBusy = false;
	}

	private float CalculateBlinkTime ()
	{
		float t =  baseBlinkTime + Random.Range(-1f, 1f); 
		return t;
	}

	private void TryToAnimatePandaOrBlink ()
	{
		float randomValue = Random.Range(0f, 1f);
		// Random.Range(0f, 1f) may return 1, and <= 0.5 picks the typing animation on roughly half
		// of the touches.
		if(randomValue <= probabilityOfAnimation)
		{AnimatePanda();}
		else
		{Blink();}
	}

	private void AnimatePanda ()
	{
		typingSound.Play();
		AnimationHelper.SetToPercentageAndPlay(animation, 0f);
	}

	private void OnPandaAnimated ()
	{
		isBusy = false;
	}

	private void OnTouch (UnityInputDetectorTouch touch)
	{
		// Only OnBlinkDone or OnPandaAnimated clear isBusy, so touches are ignored until the
		// chosen animation reports back.
		if(!isBusy)
		{
			TryToAnimatePandaOrBlink();
			isBusy = true;
		}
	}

	private void ShowEyeSprite ()
	{
		ToggleEyeSprite(true);
	}

	private void HideEyeSprite ()
	{
		ToggleEyeSprite(false);
	}

	private void ToggleEyeSprite(bool isVisible)
	{
		eyeSprite.renderer.enabled = isVisible;
	}
		
}
