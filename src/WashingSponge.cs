/*
 * While washing is enabled, dispatches OnSpongeWashing every frame, so the dirt cut-out runs once
 * per frame for as long as a drag lasts. Start makes it a kinematic trigger, so it detects
 * overlaps without being pushed.
 */
using UnityEngine;

public class WashingSponge : DispatchingMonoBehaviour
{
	public UnityEngine.GameObject airplane;
	
	Vector3 initialPosition;
	
	bool washingEnabled;
	
	bool isTouchingAirplane;
	bool isTouchingAnotherBubble;

	void Start ()
	{
		initialPosition = transform.position;
		rigidbody.isKinematic = true;
		collider.isTrigger = true;

		EnableWashing(false);
	}
	
	void Update ()
	{
		if(washingEnabled)
		{
			DispatchMessage("OnSpongeWashing", this);
		}
	}
	
	void OnTriggerStay(Collider col)
	{
		// Both flags are cleared on every stay call and are set again only while washing is
		// enabled.
		isTouchingAirplane = false;
		isTouchingAnotherBubble = false;
		
		if(washingEnabled)
		{
			if(col.gameObject == airplane)
			{
				isTouchingAirplane = true;
			}
			
			SoapBubble bubble = col.GetComponent<SoapBubble>();
			
			if(bubble)
			{
				isTouchingAnotherBubble = true;
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject == airplane)
		{
			isTouchingAirplane = false;
		}
	}
	
	public void EnableWashing(bool enable)
	{
		washingEnabled = enable;
	}
}
