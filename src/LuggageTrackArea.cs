/*
 * When a LuggageTrack enters, disables its own trigger so it fires once, then dispatches
 * "OnLuggageTrackEnteredArea" with itself.
 */
using UnityEngine;

public class LuggageTrackArea : DispatchingMonoBehaviour {

	void OnTriggerEnter (Collider other)
	{
		LuggageTrack luggageTrack = other.GetComponent<LuggageTrack> ();
		if(luggageTrack != null)
		{
			DisableArea ();
			DispatchMessage("OnLuggageTrackEnteredArea",this);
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
