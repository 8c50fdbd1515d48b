/*
 * Water truck for the washing step. It starts parked at frame zero, kinematic, without gravity and
 * with its collider off, until DriveIn plays its animation and enables the collider. Touching it
 * turns on the hose particles and the bubble washer's collider and splashing. Releasing anywhere
 * turns the hose and the collider off. The washer's airplane enter and exit messages switch the
 * water on and off.
 */
using UnityEngine;

public class WaterTruck : MonoBehaviour
{
	Vector3 initialPosition;
	WashingHose washingHose;
	BubbleWashBehaviour bubbleWasher;

	void Start ()
	{
		washingHose = GetComponentInChildren<WashingHose>();
		bubbleWasher = GetComponentInChildren<BubbleWashBehaviour>();
		bubbleWasher.AddEventListener(gameObject);
		
		initialPosition = transform.position;
	
		AnimationHelper.SetToPercentage(animation, 0);
		
		rigidbody.useGravity = false;
		
		rigidbody.isKinematic = true;
		collider.enabled = false;
	}
	
	void Update ()
	{
	
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
		washingHose.ToggleWaterParticles(true);
		bubbleWasher.ToggleCollider(true);
		bubbleWasher.ToggleCanSplashWater(true);
	}
	
	void OnTouchReleaseAnywhere()
	{
		washingHose.ToggleWaterParticles(false);
		bubbleWasher.ToggleCollider(false);
		
		bubbleWasher.ToggleCanSplashWater(true);
	}
	
	void OnWaterColliderExitAirplane()
	{
		washingHose.ToggleWaterParticles(false);
		bubbleWasher.ToggleCanSplashWater(false);
	}
	
	void OnWaterColliderEnterAirplane()
	{
		washingHose.ToggleWaterParticles(true);
		bubbleWasher.ToggleCanSplashWater(true);
	}
	
	void LateUpdate()
	{
		// Puts y back to the starting height after any movement this frame.
		if(transform.position.y != initialPosition.y)
		{
			//keep on y axis
			
			Vector3 permanentPosition = transform.position;
			
			permanentPosition.y = initialPosition.y;
			
			transform.position = permanentPosition;
		}
	}
	
	public void DriveIn()
	{
		AnimationHelper.SetToPercentageAndPlay(animation, 0);
		
		collider.enabled = true;
	}
	
	public void DriveAway(Vector3 targetPosition)
	{
		// Dragging is stopped and disabled first, so no drag moves the truck during the 4.5-second
		// tween.
		GetComponent<PhysicDrag>().StopDragging();
		GetComponent<PhysicDrag>().enabled = false;
		
		iTweenParams param = new iTweenParams();
		
		param.position = targetPosition;
		param.time = 4.5F;
		param.easeType = iTween.EaseType.easeInQuad;
		
		iTween.MoveTo(gameObject, param.ToHash());
	}
}
