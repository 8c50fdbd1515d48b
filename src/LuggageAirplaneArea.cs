/*
 * Trigger that reports the first LuggageAirplane collider to enter as
 * OnLuggageAirplaneEnteredArea, then turns its own collider off so it fires only once.
 */
using UnityEngine;

public class LuggageAirplaneArea : DispatchingMonoBehaviour {
    private void OnTriggerEnter(Collider other) {
        LuggageAirplane luggageAirplane = other.GetComponent<LuggageAirplane>();
        if (luggageAirplane != null) {
            DisableArea();
            DispatchMessage("OnLuggageAirplaneEnteredArea", this);
        }
    }

    // Dis/enable

    private void EnableArea() {
        ToggleArea(true);
    }

    private void DisableArea() {
        ToggleArea(false);
    }

    private void ToggleArea(bool isEnabled) {
        collider.enabled = isEnabled;
    }
}
