/*
 * Runs the airplane's cargo door through its single animation clip and animates delivered luggage
 * into the hold. AddLuggage reparents a piece under the cargo, tweens it to the entrance point and
 * then to the storage point, each tween handing the piece on through iTween's oncompleteparams.
 * When a piece reaches storage it is recorded once, and the running count is dispatched as
 * OnLuggageDeliveredToAirplane.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LuggageAirplane : DispatchingMonoBehaviour {
    private Transform cargo;
    private Transform cargoEntrancePoint;
    private Transform cargoStoragePoint;
    private AudioSource doorOpenSound;

    /// <summary>
    /// Pieces that have reached storage; used both to ignore repeat adds and to count deliveries.
    /// </summary>
    private List<LuggageDelivery> luggageDeliveries = new List<LuggageDelivery>();

    // init

    private void Start() {
        cargo = transform.FindChild("Cargo");
        cargoEntrancePoint = cargo.FindChild("CargoEntrancePoint");
        cargoStoragePoint = cargo.FindChild("CargoStoragePoint");
        // The door clip starts rewound to 0%.
        AnimationHelper.SetToPercentage(animation, 0.0f);
        doorOpenSound = transform.Find("dooropenSound").audio;
    }

    // open and close cargo gate

    public void OpenCargoDoor() {
        AnimationHelper.SetToPercentageAndPlay(animation, 0.0f);
        doorOpenSound.Play();
    }

    private void OnCargoDoorOpened() {
        // Speed 0 freezes the clip where it is, holding that pose until CloseCargoDoor resumes
        // playback at speed 1.
        AnimationHelper.SetPlaySpeed(animation, 0.0f);
    }

    public void CloseCargoDoor() {
        AnimationHelper.SetPlaySpeed(animation, 1.0f);
        doorOpenSound.Play();
    }

    private void OnCargoDoorClosed() {
        // Rewinds the clip to 0%, ready for the next OpenCargoDoor.
        AnimationHelper.SetToPercentage(animation, 0.0f);
    }

    // add luggage

    public void AddLuggage(LuggageDelivery luggageDelivery) {
        // Only stored pieces are skipped; a piece still in flight can be added again, and the
        // check in OnLuggageAtCargoStoragePoint keeps it from being counted twice.
        if (!luggageDeliveries.Contains(luggageDelivery)) {
            luggageDelivery.transform.parent = cargo;
            MoveLuggageToCargoEntrancePoint(luggageDelivery);
        }
    }

    // add luggage to the airplane cargo

    private void MoveLuggageToCargoEntrancePoint(LuggageDelivery luggageDelivery) {
        // Depth is set to the entrance point's z at once, so the tween only shows travel in x and
        // y.
        luggageDelivery.transform.localPosition = Vector3Helper.ModifyZ(luggageDelivery.transform.localPosition, cargoEntrancePoint.localPosition.z);

        var tweenParams = new iTweenParams();
        tweenParams.position = cargoEntrancePoint.localPosition;
        tweenParams.speed = 2.0f;
        tweenParams.isLocal = true;
        tweenParams.easeType = iTween.EaseType.linear;
        tweenParams.onComplete = "OnLuggageAtCargoEntrancePoint";
        tweenParams.onCompleteTarget = gameObject;

        Hashtable hash = tweenParams.ToHash();
        // iTween passes this value to the onComplete method, which is how the piece reaches the
        // next step.
        hash.Add("oncompleteparams", luggageDelivery);

        iTween.MoveTo(luggageDelivery.gameObject, hash);
    }

    private void OnLuggageAtCargoEntrancePoint(LuggageDelivery luggageDelivery) {
        MoveLuggageToCargoStoragePoint(luggageDelivery);
    }

    private void MoveLuggageToCargoStoragePoint(LuggageDelivery luggageDelivery) {
        var tweenParams = new iTweenParams();
        tweenParams.position = cargoStoragePoint.localPosition;
        // Inside the hold the piece moves slowly, 0.3 against 2.0 toward the entrance.
        tweenParams.speed = .3f;
        tweenParams.isLocal = true;
        tweenParams.easeType = iTween.EaseType.linear;
        tweenParams.onComplete = "OnLuggageAtCargoStoragePoint";
        tweenParams.onCompleteTarget = gameObject;

        Hashtable hash = tweenParams.ToHash();
        hash.Add("oncompleteparams", luggageDelivery);

        iTween.MoveTo(luggageDelivery.gameObject, hash);
    }

    private void OnLuggageAtCargoStoragePoint(LuggageDelivery luggageDelivery) {
        if (!luggageDeliveries.Contains(luggageDelivery)) {
            luggageDeliveries.Add(luggageDelivery);
            // Sends the number stored so far, e.g. 3 after the third distinct piece arrives.
            DispatchMessage("OnLuggageDeliveredToAirplane", luggageDeliveries.Count);
        }
    }
}
