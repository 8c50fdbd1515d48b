/*
 * Collects the Seat components under this object and finds the free seat nearest to an animal.
 * Seats are marked occupied through the OnAnimalSit message.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeatManager : DispatchingMonoBehaviour {

    Collider seatCollider;

    List<Seat> seatList;

    void Start() {
        seatList = new List<Seat>(GetComponentsInChildren<Seat>());
        seatCollider = transform.Find("seatCollider").collider;
    }

    void Update() {
    }

    public Seat ClosestFreeSeatTo(AnimalGame1 animal) {
        List<Seat> freeSeatList = GetFreeSeatList();
        return GetClosestSeat(animal, freeSeatList);
    }

    // Event Methods
    void OnAnimalSit(Seat seat) {
        seat.MakeOccupied();
    }

    // Utilities
    private void DisableSeatsCollider() {
        seatCollider.enabled = false;
    }

    private List<Seat> GetFreeSeatList() {
        List<Seat> freeSeatList = new List<Seat>();
        for (int i = 0; i < seatList.Count; i++) {
            if (seatList[i].IsFree()) {
                freeSeatList.Add(seatList[i]);
            }
        }
        return freeSeatList;
    }
    private Seat GetClosestSeat(AnimalGame1 animal, List<Seat> aSeatList) {
        Seat closestSeat = null;
        // Starting at 1000 means that with no free seats, or none closer than that, the result is
        // null. On equal distances the earlier seat wins.
        float lowestSeatDistance = 1000;
        for (int i = 0; i < aSeatList.Count; i++) {
            Vector3 seatPosition = aSeatList[i].transform.position;
            Vector3 animalPosition = animal.transform.position;

            // Moving the animal onto the seat's depth compares only x and y. For example, a seat
            // at (1,2,5) and an animal at (4,6,0) are 5 apart.
            Vector3 temporaryAnimalPosition = Vector3Helper.ModifyZ(animalPosition, seatPosition.z);
            float seatDistance = Vector3.Distance(seatPosition, temporaryAnimalPosition);

            Debug.Log("sittype : " + aSeatList[i].type + "sit distance : " + seatDistance);
            if (seatDistance < lowestSeatDistance) {
                closestSeat = aSeatList[i];
                lowestSeatDistance = seatDistance;
            }
        }
        return closestSeat;
    }
}
