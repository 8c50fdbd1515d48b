/*
 * Draws the panda's high-five poses by switching which hand, eye and mouth sprites render, and
 * plays the hand tweens. HighFiveScript drives it in order. ShowPandaAppearing comes first, then
 * ShowPandaHighFive leans the panda. The lean animation freezes at OnLeanPanda and starts a wink
 * every five seconds. ShowReceiveHighFive shrinks the hand, and when that tween ends,
 * ShowPandaDisappearing resumes the lean animation. OnLeanBackPanda then sends OnHighFiveReceived
 * back to the listeners.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaHighFive : DispatchingMonoBehaviour {
	
	private Transform panda;
	
	private Transform head;
	
	private Transform eyesBlink;
	private Transform eyesWink;
	private Transform eyesNormal;
	
	private Transform mouthNormal;
	private Transform mouthSmile;
	
	private Transform handsDown;
	private Transform handsHighFive;
	private Transform handsUp;
	
	// Use this for initialization
	void Start () {
		
		// Taps from the child input detector arrive as OnTouch and are forwarded to listeners as
		// OnHighFiveHandTouched.
		GetComponentInChildren<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		
		panda = transform.FindChild("Panda");
		
		head = panda.FindChild("Head");
		
		eyesBlink = head.FindChild("Eyes/EyesBlinkSprite");
		eyesWink = head.FindChild("Eyes/EyesWinkSprite");
		eyesNormal = head.FindChild("Eyes/EyesNormalSprite");
		
		mouthNormal = head.FindChild("Mouth/MouthNormalSprite");
		mouthSmile = head.FindChild("Mouth/MouthSmileSprite");
		
		handsDown = panda.FindChild("Hands/HandsDown");
		handsHighFive = panda.FindChild("Hands/HandsHighFive");
		handsUp = panda.FindChild("Hands/HandsUp");
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		DispatchMessage("OnHighFiveHandTouched", this);
	}
	
	public void ShowPandaAppearing(){
		ShowHandsUp();
		ShowMouthSmile();
		ShowEyesBlink();
	}
	
	public void ShowPandaHighFive(){
		LeanPanda();
		ShowHandsHighFive();
		ShowMouthSmile();
		ShowEyesNormal();
	}
	
	public void ShowPandaDisappearing(){
		LeanBackPanda();
		ShowHandsDown();
		ShowMouthNormal();
		StopEyesWink();
	}
	
	public void ShowReceiveHighFive(){
		PunchHighFiveHand();
	}
	
	public void WaveHighFiveHand(){
		Animation animation = handsHighFive.animation;
		// The wave restarts only when no wave is playing, so quick repeated taps do not cut a wave
		// short.
		if(!animation.isPlaying){
			animation.SetToPercentageAndPlay(0);
		}
	}
	
	void OnHighFiveReceived(){
		ShowPandaDisappearing();
	}
	
	
	// HANDS
	private void ShowHandsDown(){
		ToggleTransformRenderers(handsDown, true);
		ToggleTransformRenderers(handsHighFive, false);
		ToggleTransformRenderers(handsUp, false);
	}
	
	private void ShowHandsHighFive(){
		ScaleUpHighFiveHand();
		
		ToggleTransformRenderers(handsDown, false);
		ToggleTransformRenderers(handsHighFive, true);
		ToggleTransformRenderers(handsUp, false);
	}
	
	private void ShowHandsUp(){
		handsUp.animation.SetToPercentageAndPlay(0);
		
		ToggleTransformRenderers(handsDown, false);
		ToggleTransformRenderers(handsHighFive, false);
		ToggleTransformRenderers(handsUp, true);
	}
	
	private void ToggleTransformRenderers(Transform toggledTransform, bool areEnabled){
		
		// Includes the transform's own renderer and the renderers of its active children; inactive
		// children are not found and keep their state.
		List<Renderer> renderers = new List<Renderer>(toggledTransform.GetComponentsInChildren<Renderer>());
		

		renderers.ForEach(transformRenderer => {			
			transformRenderer.enabled = areEnabled;	
		});
	}
	
	
	private void ScaleUpHighFiveHand(){
		
		Transform hand = handsHighFive.FindChild("HandHighFiveRight");
		
		
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.scale = new Vector3(0.5f, 0.5f, 1.0f);
		tweenparams.time = 0.15f;
		tweenparams.easeType = iTween.EaseType.easeOutCubic;
		// ScaleFrom jumps the hand to half its width and height, then grows it back to its set
		// scale over 0.15 seconds.
		iTween.ScaleFrom(hand.gameObject, tweenparams.ToHash());
	}
	
	private void PunchHighFiveHand(){
		
		Transform hand = handsHighFive.FindChild("HandHighFiveRight");
		
				
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.scale = new Vector3(0.6f, 0.6f, 0.6f);
		tweenparams.time = 0.2f;
		tweenparams.easeType = iTween.EaseType.easeInBack;
		// When the hand has shrunk to 0.6, this object's OnHighFiveReceived runs and starts the
		// disappearing pose.
		tweenparams.onComplete = "OnHighFiveReceived";
		tweenparams.onCompleteTarget = gameObject;
		iTween.ScaleTo(hand.gameObject, tweenparams.ToHash());
	}
	
	
	
	
	// ANIMATIONS
	
	private void LeanPanda(){
		animation.SetToPercentageAndPlay(0);
	}
	
	private void OnLeanPanda(){
		// Freezing here holds the lean while the panda waits for the tap; LeanBackPanda resumes it
		// at speed one.
		animation.SetPlaySpeed(0);
		DoEyesWink();
	}
	
	private void LeanBackPanda(){
		animation.SetPlaySpeed(1);
	}
	
	private void OnLeanBackPanda(){
		DispatchMessage("OnHighFiveReceived", this);
	}
	
	// MOUTH
	private void ShowMouthNormal(){
		ToggleMouth(true);
	}
	
	private void ShowMouthSmile(){
		ToggleMouth(false);
	}

	/// <summary>
	/// True shows the normal mouth and false the smile; exactly one of the two renders.
	/// </summary>
	private void ToggleMouth(bool isNormal){
		mouthNormal.renderer.enabled = isNormal;
		mouthSmile.renderer.enabled = !isNormal;
	}
	
	// EYES
	private void ShowEyesNormal(){
		eyesNormal.renderer.enabled = true;
		eyesBlink.renderer.enabled = false;
		eyesWink.renderer.enabled = false;
	}
	
	private void ShowEyesBlink(){
		eyesNormal.renderer.enabled = false;
		eyesBlink.renderer.enabled = true;
		eyesWink.renderer.enabled = false;
	}
	
	private void DoEyesWink(){
		// Cancelling first keeps a single pending repeat. Each call winks now and schedules the
		// next wink five seconds later, until StopEyesWink cancels the chain.
		CancelInvoke("DoEyesWink");
		ShowEyesWink();
		Invoke("DoEyesWink", 5);
	}
	
	private void StopEyesWink(){
		CancelInvoke("DoEyesWink");
		ShowEyesNormal();
	}
	
	private void ShowEyesWink(){
		// Dropping an older pending revert lets each wink last the full half second before
		// ShowEyesNormal runs.
		CancelInvoke("ShowEyesNormal");
		eyesNormal.renderer.enabled = false;
		eyesBlink.renderer.enabled = false;
		eyesWink.renderer.enabled = true;
		Invoke("ShowEyesNormal", 0.5f);
	}
}
