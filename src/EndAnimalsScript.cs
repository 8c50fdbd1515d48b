/*
 * Runs the end-of-game reveal for the fixed set of animals under Objects/Animals. ShowAnimals
 * starts the particles and the dark-mask fade. The mask's OnDarkMaskFaded replays this object's
 * animation, and OnAnimalsShowed freezes it, shows each animal, grows and spins the lights, and
 * dispatches the done message three seconds later. HideAnimals resumes the animation and stops the
 * spin.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndAnimalsScript : DispatchingMonoBehaviour {
	
	public List<AirportAnimalEnd> airportAnimals;
	private Transform animalLights;
	private Camera camera;
	private EndDarkMask darkmask;
	private EndParticles endparticles;
	
	private void Awake() {
		darkmask = GetComponentInChildren<EndDarkMask>();
		darkmask.AddEventListener(gameObject);
		airportAnimals = new List<AirportAnimalEnd>(transform.Find("Objects/Animals").GetComponentsInChildren<AirportAnimalEnd>());
		animalLights = transform.Find("Objects/Lights");
		// The lights start with zero width and height, so they stay hidden until ShowLights scales
		// them to one over two seconds.
		animalLights.transform.localScale = new Vector3(0, 0, 1);
		endparticles = GetComponentInChildren<EndParticles>();
	}

	private void Update () {

	}
	
	public void ShowAnimals(){
		
		darkmask.FadeIn();
		endparticles.ShowEndParticles();
	}

	private void OnDarkMaskFaded() {
		animation.SetToPercentageAndPlay(0);
	}
	
	private void OnAnimalsShowed() {
		
		// A play speed of zero holds the animation on this frame until HideAnimals sets the speed
		// back to one.
		animation.SetPlaySpeed(0);
		
		airportAnimals.ForEach(animal => {
			animal.ShowHappyAnimalForPeriodMuted(0);
		});
		
		DispatchMessage("OnAnimalsShowed"  , this);
		
		Invoke("OnEndSceneDone", 3);
		ShowLights();
	}

	private void OnEndSceneDone(){
		// Clearing every pending call means a repeated OnAnimalsShowed cannot dispatch
		// OnEndAnimalSceneDone twice.
		CancelInvoke("OnEndSceneDone");
		DispatchMessage("OnEndAnimalSceneDone", this);		
	}


	private void OnAnimalsHidden() {
		DispatchMessage("OnAnimalsHidden" , this);		
	}
	
	// should be called on the next level load, to reset animations
	public void HideAnimals(){
		animation.SetPlaySpeed(1);
		iTween.StopByName(animalLights.gameObject, "LightRotation");
	}
	
	void ShowLights() {
		iTween.ScaleTo(animalLights.gameObject, Vector3.one, 2.0f);
		RotateLights();
	}
	
	void RotateLights() {

	 	
		iTweenParams tweenparams = new iTweenParams();
	 	tweenparams.name = "LightRotation";
		tweenparams.isLocal = true;
		tweenparams.amount = new Vector3(0, 0, 1);
		tweenparams.time = 4;
		// RotateBy counts amount in full turns: a z of 1 with a time of 4 gives one local
		// revolution every four seconds, looped. HideAnimals stops it by its tween name.
		tweenparams.loopType = iTween.LoopType.loop;
		
		iTween.RotateBy(animalLights.gameObject, tweenparams.ToHash());
	}
}
