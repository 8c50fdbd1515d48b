/*
 * Drops the child luggage pieces onto the trailer one at a time in random order, 0.15 s apart, and
 * reports OnLuggageDropped when none are left. Start records the total number of pieces, which
 * stays fixed and is what the step compares airplane deliveries against.
 */
using System.Collections.Generic;
using UnityEngine;

public class LuggageDropper : DispatchingMonoBehaviour {
    private int amountOfLuggageDeliveries;
    private List<LuggageDelivery> luggageDeliveries;
    private RandomList<LuggageDelivery> randomLuggageDeliveries;
    private TrailerCar trailerCar;

    private void Start() {
        luggageDeliveries = new List<LuggageDelivery>(GetComponentsInChildren<LuggageDelivery>());
        // Captured before the list shrinks, so it stays the total.
        amountOfLuggageDeliveries = luggageDeliveries.Count;
        randomLuggageDeliveries = new RandomList<LuggageDelivery>(luggageDeliveries);
        trailerCar = UnityObjectHelper.FindObjectByType<TrailerCar>();
    }

    // Drop luggage

    public void DropLuggage() {
        DoDropLuggageByOne();
    }

    private void DoDropLuggageByOne() {
        // Keeps a single drop pending.
        CancelInvoke("DoDropLuggageByOne");

        LuggageDelivery luggage = randomLuggageDeliveries.GetAny();
        luggage.EnableLuggagePhysics();
        luggage.DisableLuggageDragging();
        luggage.PlayDropCabinetSound(0.25f);
        // This list, not the random list, decides when dropping ends.
        luggageDeliveries.Remove(luggage);

        trailerCar.AttachLuggageDelivery(luggage);

        // E.g. with 4 distinct picks, drops happen at 0, 0.15, 0.3 and 0.45 s, and the last call
        // dispatches OnLuggageDropped.
        if (luggageDeliveries.Count > 0) {
            Invoke("DoDropLuggageByOne", 0.15f);
        }
        else {
            DispatchMessage("OnLuggageDropped", this);
        }
    }

    public int GetAmountOfLuggageDeliveries() {
        return amountOfLuggageDeliveries;
    }
}
