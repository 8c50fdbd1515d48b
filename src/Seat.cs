/*
 * Marks one seat as free or occupied. Each seat starts free, and SeatManager occupies it when an
 * animal sits.
 */
using UnityEngine;

public class Seat : MonoBehaviour {

    public bool isBack;
    public string type;

    private bool isFree = true;


    void Start() {
    }

    void Update() {
    }

    public bool IsFree() {
        return isFree;
    }
    public void MakeOccupied() {
        isFree = false;
    }
    public void MakeFree() {
        isFree = true;
    }
}
