/*
 * Each LateUpdate, also in edit mode, spins this wheel around z in proportion to how far the car
 * moved since the last frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MovingWheel : MonoBehaviour {

    float circumference;
    public float radius = 0.1f;
    public GameObject car;

    Vector3 lastCarPosition;
    public bool isLocal;

    // Use this for initialization
    void Start() {
        lastCarPosition = GetCarPosition();
    }

    // Update is called once per frame
    void LateUpdate() {

        float distanceMoved = Vector3.Distance(GetCarPosition(), lastCarPosition);
        // Movement toward +x gives a negative angle. The distance includes every axis, but the
        // sign comes only from x.
        float direction = (GetCarPosition().x > lastCarPosition.x) ? -1f : 1;
        lastCarPosition = GetCarPosition();
        // This equals π·radius, so radius 0.1 gives about 0.314, and a 0.314 move turns the wheel
        // a full 360 degrees.
        circumference = 2 * Mathf.PI * radius/2;
        transform.Rotate(0, 0, (distanceMoved / circumference) * 360 * (direction));

    }

    Vector3 GetCarPosition()
    {
        Vector3 result = (isLocal) ? car.transform.localPosition : car.transform.position;

        return result;
    }
}
