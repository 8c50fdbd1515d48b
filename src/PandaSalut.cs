/*
 * Animates a one-second panda salute by swapping hand and mouth sprites and tweening the head's
 * local tilt. DoSalute schedules the steps with Invoke and then dispatches OnSaluteDone to
 * listeners such as SalutScript.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaSalut : DispatchingMonoBehaviour {
	
	private Transform handLeftDown;
	private Transform handRightDown;
	
	private Transform handRightSalut;
	private Transform handLeftSalut;
	private Transform handLeftSalutAway;
	
	private Transform head;
	private Transform mouthNormal;
	private Transform mouthSmile;
	
	// Use this for initialization
	void Start () {
		Transform panda     = transform.FindChild("Panda");
		Transform hands     = panda.FindChild("Hands");
		
		handLeftDown 		= hands.FindChild("HandsDown/HandLeftDown");
		handRightDown		= hands.FindChild("HandsDown/HandRightDown");
		
		handRightSalut		= hands.FindChild("HandsSalut/HandRightSalut");
		handLeftSalut 		= hands.FindChild("HandsSalut/HandLeftSalut");
		handLeftSalutAway 	= hands.FindChild("HandsSalut/HandLeftSalutAway");
		
		head 			= panda.FindChild("Head");
		mouthNormal 	= head.FindChild("Mouth/MouthNormalSprite");
		mouthSmile 		= head.FindChild("Mouth/MouthSmileSprite");
		
		// The panda starts in the resting pose: hands down, head straight and the normal mouth.
		ShowPandaNormal();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void DoSalute(){
		ShowPandaSaluteIn();
		// The salute starts at once with the head tilted to -5 degrees. At 0.5 seconds the left
		// hand switches to its away sprite and the head tilts to +5 degrees. At one second the
		// panda returns to rest and OnSaluteDone is dispatched.
		Invoke("ShowPandaSaluteOut", 0.5f);
		Invoke("ShowPandaNormal", 1);
		Invoke("OnSaluteDone", 1);
	}
	
	private void OnSaluteDone(){
		DispatchMessage("OnSaluteDone" , this);
	}
	
	private void ShowPandaNormal(){
		ShowHandsDown();
		TurnHeadStraight();
		ShowMouthNormal();
	}
	
	private void ShowPandaSaluteIn(){
		ShowHandsSalut();
		TurnHeadLeft();
		ShowMouthSmile();
	}
	
	private void ShowPandaSaluteOut(){
		ShowHandsSalutAway();
		TurnHeadRight();
		ShowMouthSmile();
	}
	
	private void ShowHandsDown(){
		ToggleHands(false, false);
	}
	
	private void ShowHandsSalut(){
		ToggleHands(true, false);
	}
	
	private void ShowHandsSalutAway(){
		ToggleHands(true, true);
	}
	
	private void ToggleHands(bool isSalut, bool isSalutAway){
		// The down hands show only when not saluting. With isSalut true, the right salute hand
		// shows and isSalutAway picks the left one: false shows HandLeftSalut, true shows
		// HandLeftSalutAway.
		ToggleTransformRenderers(handLeftDown, !isSalut);
		ToggleTransformRenderers(handRightDown, !isSalut);
		
		ToggleTransformRenderers(handRightSalut, isSalut);
		ToggleTransformRenderers(handLeftSalut, isSalut && !isSalutAway);
		ToggleTransformRenderers(handLeftSalutAway, isSalut && isSalutAway);
	}
	
	private void ToggleTransformRenderers(Transform toggledTransform, bool areEnabled){
		
		List<Renderer> renderers = new List<Renderer>(toggledTransform.GetComponentsInChildren<Renderer>());
		

		renderers.ForEach(transformRenderer => {			
			transformRenderer.enabled = areEnabled;	
		});
	}
	
	
	private void TurnHeadStraight(){
		ToggleHeadRotation(0.0f);
	}
	
	private void TurnHeadLeft(){
		ToggleHeadRotation(-5.0f);
	}
	
	private void TurnHeadRight(){
		ToggleHeadRotation(5.0f);
	}
	
	private void ToggleHeadRotation(float angle){
		iTweenParams tweenparams = new iTweenParams();
		
		tweenparams.rotation = new Vector3(0.0f, 0.0f, angle);
		// A speed replaces a fixed time, so iTween derives the duration from the rotation to
		// cover; isLocal tilts the head relative to its parent.
		tweenparams.speed = 200;
		tweenparams.isLocal = true;
		tweenparams.easeType = iTween.EaseType.easeInOutCubic;
		
		iTween.RotateTo(head.gameObject, tweenparams.ToHash());
	}
	
	private void ShowMouthNormal(){
		ToggleMouth(true);
	}
	
	private void ShowMouthSmile(){
		ToggleMouth(false);
	}

	private void ToggleMouth(bool isNormal){
		// True shows the normal mouth and false the smile; exactly one of the two renders.
		mouthNormal.renderer.enabled = isNormal;
		mouthSmile.renderer.enabled = !isNormal;
	}
	
}
