/*
 * Makes a water trigger that pops the soap bubbles it touches once splashing is on. When the
 * airplane enters, it dispatches a message and, 0.9 seconds later, starts the splash particles if
 * ToggleCanSplashWater allowed it. While splashing, every SoapBubble that stays inside the trigger
 * is removed.
 */
using UnityEngine;

public class BubbleWashBehaviour : DispatchingMonoBehaviour {

	private ParticleSystem splashParticles;
	private bool canSplashingWater;
	private bool isSplashingWater;
	// Use this for initialization
	void Start () {
		splashParticles = GetComponentInChildren<ParticleSystem>();
		splashParticles.enableEmission = false;
		collider.isTrigger = true;
		ToggleCollider(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerExit(Collider c){
		AirplaneToWash targetplane = c.gameObject.GetComponentInChildren<AirplaneToWash>();
		if(targetplane){
			DispatchMessage("OnWaterColliderExitAirplane", null);
		}
	}
	
	void OnTriggerEnter(Collider c){
		AirplaneToWash targetplane = c.gameObject.GetComponentInChildren<AirplaneToWash>();
		if(targetplane){
			DispatchMessage("OnWaterColliderEnterAirplane", null);
			Invoke("EnableWaterSplashing", 0.9f);
		}
	}

	void OnTriggerStay(Collider c){
		SoapBubble bubble = c.gameObject.GetComponentInChildren<SoapBubble>();
		if(bubble){
			if(isSplashingWater){
				bubble.Remove();
			}
		}
	}

	public void ToggleCanSplashWater(bool emit){
		canSplashingWater = emit;
		// Both true and false stop any splash that is running; true only lets the next airplane
		// entry start one.
		splashParticles.enableEmission = false;
		isSplashingWater = false;
	}

	public void ToggleCollider(bool toggle){
		collider.enabled = toggle;
	}

	void EnableWaterSplashing(){
		CancelInvoke("EnableWaterSplashing");
		if(canSplashingWater){
			splashParticles.enableEmission = true;
			isSplashingWater = true;
		}
	}
}
