/*
 * When a LuggageCar enters, disables its own trigger so it fires once, then dispatches
 * "OnLuggageCarEnteredReloadArea" with itself.
 */
using UnityEngine;

public class LuggageReloadArea : DispatchingMonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		LuggageCar luggageCar = other.GetComponent<LuggageCar> ();
		if(luggageCar != null)
		{
			DisableArea();
			DispatchMessage("OnLuggageCarEnteredReloadArea",this);
		}
	}
	void EnableArea()
	{
		ToggleArea (true);
	}
	void DisableArea()
	{
		ToggleArea (false);
	}
	void ToggleArea(bool isEnabled)
	{
		collider.enabled = isEnabled;
	}

}
