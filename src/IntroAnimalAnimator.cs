/*
 * Drives the intro animals. Show slides the group to showPosition and dispatches OnAnimalsShowed,
 * and StartIntroAnimations makes each child animal look at LookAtPoint. This object listens to the
 * animals: OnLookingStopped makes them jump, and OnAnimalDoneJumping dispatches
 * OnAnimalAnimationsDone.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroAnimalAnimator : DispatchingMonoBehaviour {

	private List<AirportAnimalIntro> introAnimals;
	private Transform lookAtPoint;
	private bool hasDispatchedEvent;

	public Transform showPosition;

	// Use this for initialization
	void Start () {
		introAnimals = new List<AirportAnimalIntro>(GetComponentsInChildren<AirportAnimalIntro>());
		introAnimals.ForEach(delegate(AirportAnimalIntro introAnimal) {
			introAnimal.AddEventListener(gameObject);
		});

		lookAtPoint = transform.Find("LookAtPoint");
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show() {
		iTweenParams properties = new iTweenParams();
		properties.isLocal = true;
		properties.position = showPosition.localPosition;
		properties.time = 0.5f;
		properties.onCompleteTarget = gameObject;
		properties.onComplete = "OnAnimalsShowed";
		properties.easeType = iTween.EaseType.easeOutBack;

		iTween.MoveTo(gameObject, properties.ToHash());
	}

	public void OnAnimalsShowed() {
		DispatchMessage("OnAnimalsShowed", this);
	}

	public void StartIntroAnimations() {
		MakeAnimalsLookUp();
	}

	private void MakeAnimalsLookUp() {
		introAnimals.ForEach(delegate(AirportAnimalIntro introanimal) {
			introanimal.LookAtPoint(lookAtPoint);	
		});
	}

	private void OnLookingStopped() {
		MakeAnimalsJump();
	}
	
	private void MakeAnimalsJump() {
		MakeFirstAnimalJump();
		Invoke("MakeSecondAnimalJump", 0.15f);
	}

	private void MakeFirstAnimalJump() {
		// Needs at least two child animals. The second one jumps 0.15 seconds after the first, and
		// both jump for 2 seconds.
		introAnimals[0].JumpUpAndDownHappyFor(2f);
	}

	private void MakeSecondAnimalJump() {
		introAnimals[1].JumpUpAndDownHappyFor(2f);
	}

	private void OnAnimalDoneJumping() {
		// The flag makes the done event fire only once, however many times animals report being
		// done.
		if(!hasDispatchedEvent) {
			hasDispatchedEvent = true;
			DispatchMessage("OnAnimalAnimationsDone", this);
		}
	}
}
