/*
 * Handles a draggable luggage trailer. Enabling or disabling it turns its drag and on-screen
 * components on or off. Open and close switch the border colliders. Locking the load turns off
 * dragging of every bag it holds. Start caches the children under "Body/BagsHolder".
 * AttachLuggageDelivery reparents bags and records them in bagsPossessed, which lock and unlock go
 * through. Input can be forwarded to a LuggageCar. Once that car reports the trailer attached, the
 * trailer's rigidbody is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailerCar : DispatchingMonoBehaviour
{
	OutOfScreenPrevention outOfScreenPrevention;
	CustomPhysicDrag customPhysicDrag;
	CarHook carHook;
	Transform closeBorders;
	Transform bagsContainer;
	Transform bagDragPositionZ;
	
	/// <summary>
	/// Nothing in this class removes entries, so lock and unlock act on every bag ever attached.
	/// </summary>
	List<LuggageDelivery> bagsPossessed = new List<LuggageDelivery>();
	// Use this for initialization
	void Start ()
	{
		outOfScreenPrevention = GetComponent<OutOfScreenPrevention> ();
		customPhysicDrag = GetComponent<CustomPhysicDrag> ();
		carHook = GetComponentInChildren<CarHook> ();

		Transform bagsHolder = transform.FindChild ("Body/BagsHolder");
		bagsContainer = bagsHolder.FindChild ("BagsContainer");
		closeBorders =  bagsHolder.FindChild ("CloseBorders");
		bagDragPositionZ = transform.FindChild ("BagDragPositionZ");
	}
	public void EnableCar()
	{
		ToggleCar (true);
	}
	public void DisableCar()
	{
		ToggleCar (false);
	}
	void ToggleCar (bool isEnabled)
	{
		outOfScreenPrevention.isAutomatic = isEnabled;
		customPhysicDrag.enabled = isEnabled;
		if(!isEnabled)
		{
			// Disabling also ends any drag in progress and zeroes velocity, so the trailer stops
			// instead of sliding on.
			customPhysicDrag.StopDragging();
			// The check covers the case where OnLuggageCarTrailerAttached has already destroyed
			// the rigidbody.
			if(rigidbody)
			{
				rigidbody.velocity = Vector3.zero;
			}
		}
	}	
	public void OpenTrailer()
	{
		ToggleClose (false);
	}
	public void CloseTrailer()
	{
		ToggleClose (true);
	}	
	void ToggleClose(bool isClosed)
	{
		// Every collider below CloseBorders is gathered on each call; the trailer counts as closed
		// when they are enabled.
		List<Collider> listColliders = new List<Collider>(closeBorders.GetComponentsInChildren<Collider>());
		listColliders.ForEach(closeCollider => closeCollider.enabled = isClosed);

	}
	public void LockLoad ()
	{
		ToggleLoad (true);
	}

	public void UnlockLoad ()
	{
		ToggleLoad (false);
	}
	void ToggleLoad(bool isLocked)
	{
		if(isLocked)
		{
			bagsPossessed.ForEach(bag => bag.DisableLuggageDragging());
		}
		else
		{
			bagsPossessed.ForEach(bag => bag.EnableLuggageDragging());
		}
		// The trailer's own collider is on while the load is locked and off while it is unlocked.
		collider.enabled = isLocked;
	}

	public void AttachLuggageDelivery(LuggageDelivery luggageDelivery)
	{
		luggageDelivery.transform.parent = bagsContainer;
		luggageDelivery.AddEventListener(gameObject);
		// Bags being dragged use the depth of the BagDragPositionZ marker.
		luggageDelivery.SetDragPositionZ (bagDragPositionZ.position.z);
		bagsPossessed.Add(luggageDelivery);
	}

	public Transform GetCarHookPoint ()
	{
		return carHook.GetHookPoint ();	
		
	}	
	public void SetDependentOnLuggageCar (LuggageCar luggageCar)
	{
		GetComponent<UnityInputDetectorBehaviour> ().addExternalListener(luggageCar.gameObject);
	}
	public void SetIndependentFromLuggageCar (LuggageCar luggageCar)
	{
		GetComponent<UnityInputDetectorBehaviour> ().removeExternalListener(luggageCar.gameObject);
	}
	void OnLuggageCarTrailerAttached (LuggageCar luggageCar)
	{
		Destroy (rigidbody);
	}
}
