/*
 * Animates an entrance panda that blinks on its own and cheers when tapped. A tap shows the happy
 * pose for 2 seconds: hands up and animating, a smiling mouth, the head turned to 8 degrees and
 * the woohoo sound. After that the normal pose returns. Separately, the eyes sprite is shown and
 * played every 4 to 6 seconds, and the tk2d completion callback hides it again. Poses switch by
 * enabling and disabling renderers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AirportEntrancePanda : MonoBehaviour 
{
	
	private Transform head;
	private tk2dAnimatedSprite eyesSprite;
	private Transform mouthNormalSprite;
	private Transform mouthSmilingSprite;
	private Transform handsDown;
	private Transform handsUp;
	
	private AudioSource woohooSound;
	
	private float baseBlinkTime = 5f;
	

#region Initialization stuff

	
	private void Start()
	{
		woohooSound = transform.Find("WoohooSound").GetComponent<AudioSource>();
		
		head = transform.FindChild("Panda/Head");
		
		eyesSprite = head.GetComponentInChildren<tk2dAnimatedSprite>();
		// This completion delegate hides the blink frames after each play, so the eyes sprite is
		// visible only while a blink is running.
		eyesSprite.animationCompleteDelegate = OnBlinkDone;
		
		mouthNormalSprite = head.FindChild("Mouth/MouthNormalSprite");
		mouthSmilingSprite = head.FindChild("Mouth/MouthSmilingSprite");
		
		Transform hands = transform.FindChild("Panda/Hands");
		handsDown = hands.FindChild("HandsDown");
		handsUp = hands.FindChild("HandsUp");
		
		DoBlink();
		ShowPandaNormal();
	}
	
#endregion
	
	
#region Button interface stuff

	
	private void OnTouchAndRelease( UnityInputDetectorTouch touch )
	{
		ShowPandaHappyForPeriod(2f);
	}

	
#endregion
	
	
#region Animation manager stuff

	
	public void ShowPandaNormal()
	{
		ShowHandsDown();
		ShowMouthNormal();
		TurnHeadStraight();
	}
	
	
	public void ShowPandaHappy()
	{
		woohooSound.Play();
		
		ShowHandsUp();
		ShowMouthSmiling();
		TurnHeadRight();
	}
	
	
	public void ShowPandaHappyForPeriod(float period)
	{
		// Cancelling the pending revert lets a new tap extend the happy pose. Taps at 0 s and 1.5
		// s return the panda to normal at 3.5 s, not at 2 s.
		CancelInvoke("ShowPandaNormal");
		ShowPandaHappy();
		Invoke("ShowPandaNormal", period);
	}
	
	
#endregion
	
	
#region Eyes Blinking stuff

	
	private void DoBlink()
	{	
		CancelInvoke("DoBlink");		
		Blink();
		Invoke("DoBlink", CalculateBlinkTime());
	}
	
	
	private float CalculateBlinkTime()
	{
		// Random.Range with floats can return either bound, so the delay runs from 4 to 6 seconds
		// inclusive.
		float blinkTime = baseBlinkTime + UnityEngine.Random.Range(-1f, 1f);	
		return blinkTime;
	}
	
	
	private void Blink()
	{	
		ShowEyesSprite();

		eyesSprite.Play();
	}
	
	
	private void OnBlinkDone( tk2dAnimatedSprite sprite, int clipId )
	{
		HideEyesSprite();
	}
	
	
	private void ShowEyesSprite()
	{
		ToggleEyesSprite(true);
	}
	
	
	private void HideEyesSprite()
	{
		ToggleEyesSprite(false);
	}


	private void ToggleEyesSprite( bool areVisible )
	{	
		eyesSprite.renderer.enabled = areVisible;
	}
	
	
#endregion


#region Hands/mouth image stuff
	
	
	private void ShowHandsDown()
	{
		ToggleHands(false);
	}
	
	
	private void ShowHandsUp()
	{
		ToggleHands(true);
	}


	private void ToggleHands( bool areHandsUp )
	{
		// Exactly one of the two hand sets has its renderers on. Every renderer under each set is
		// switched, not only the root's.
		ToggleTransformRenderers(handsDown, !areHandsUp);
		ToggleTransformRenderers(handsUp, areHandsUp);
		
		ToggleHandsUpAnimation(areHandsUp);
	}


	private void ToggleHandsUpAnimation( bool isAnimating )
	{
		Animation anim = handsUp.animation;
		if (isAnimating)
		{
			// The animation restarts from 0% only when it is idle, so repeated happy calls don't
			// make the raised hands jump back to the start.
			if (!handsUp.animation.isPlaying)
			{
				AnimationHelper.SetToPercentageAndPlay(anim, 0f);	
			}
		}
		else
		{
			AnimationHelper.SetToPercentage(anim, 0f);
		}
	}
	
	
	private void ToggleTransformRenderers( Transform toggledTransform, bool renderersEnabled )
	{
		List<Renderer> renderers = new List<Renderer>(toggledTransform.GetComponentsInChildren<Renderer>());
		renderers.ForEach(delegate( Renderer transformRenderer ) {	transformRenderer.enabled = renderersEnabled; }); 
	}
	
	
	private void ShowMouthNormal()
	{
		ToggleMouth(false);
	}
	
	
	private void ShowMouthSmiling()
	{
		ToggleMouth(true);
	}


	private void ToggleMouth( bool isSmiling )
	{
		mouthNormalSprite.renderer.enabled = !isSmiling;
		mouthSmilingSprite.renderer.enabled = isSmiling;
	}
	
	
#endregion

	
#region Head rotation stuff

	
	private void TurnHeadStraight()
	{
		ToggleHeadRotation(0f);
	}
	
	
	private void TurnHeadLeft()
	{
		ToggleHeadRotation(-8f);
	}
	
	
	private void TurnHeadRight()
	{
		ToggleHeadRotation(8f);
	}
		

	private void ToggleHeadRotation( float angle )
	{
		// A speed is given rather than a duration, so a larger turn takes longer. The tween sets
		// the local z rotation to the angle: 0 for straight and 8 for right.
		iTweenParams p = new iTweenParams();
		p.rotation = new Vector3(0f, 0f, angle);
		p.speed = 25f;
		p.isLocal = true;
		p.easeType = iTween.EaseType.easeInOutCubic;
		iTween.RotateTo(head.gameObject, p.ToHash());
	}
	
	
#endregion
	
}
