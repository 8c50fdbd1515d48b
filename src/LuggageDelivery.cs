/*
 * One piece of luggage whose physics, dragging and drop sounds are switched by other components.
 * It starts with collider and gravity off; the dropper turns physics on and dragging off when it
 * drops the piece. While dragged it floats at dragPositionZ without gravity, and each delayed
 * sound method keeps at most one pending play.
 */
using UnityEngine;

public class LuggageDelivery : DispatchingMonoBehaviour {
    private float dragPositionZ;
    private CustomPhysicDrag customPhysicDrag;
    private OutOfScreenPrevention outOfScreenPrevention;
    private AudioSource cabinetDropSound;
    private AudioSource beltDropSound;
    private AudioSource pickupSound;
    private AudioSource dropOnLuggageCarSound;
    private AudioSource dropOnFloorSound;

    // Init

    private void Start() {
        customPhysicDrag = GetComponent<CustomPhysicDrag>();

        outOfScreenPrevention = GetComponent<OutOfScreenPrevention>();

        cabinetDropSound = transform.Find("cabinetdropSound").audio;
        beltDropSound = transform.Find("beltdropSound").audio;
        pickupSound = transform.Find("pickupSound").audio;
        dropOnLuggageCarSound = transform.Find("luggagecarDropSound").audio;
        dropOnFloorSound = transform.Find("floorDropSound").audio;

        // Pieces wait without collisions or gravity until dropped.
        DisableLuggagePhysics();
    }

    private void Update() {

    }

    private void OnCollisionEnter(Collision c) {
        // Every contact with an object named Ground plays the floor sound at once.
        if (c.gameObject.name.Equals("Ground")) {
            PlayDropFloorSound();
        }
    }

    // Drag luggage

    private void OnDragStart() {
        rigidbody.useGravity = false;
        // Pulls the piece to the depth given by SetDragPositionZ, which is 0 until set.
        transform.position = Vector3Helper.ModifyZ(transform.position, dragPositionZ);
        if (!pickupSound.isPlaying) {
            pickupSound.Play();
        }
    }

    private void OnDragEnd() {
        // Gravity returns only while dragging is enabled.
        if (customPhysicDrag.enabled) {
            rigidbody.useGravity = true;
        }
    }

    // Dis/enable physics

    public void EnableLuggagePhysics() {
        ToggleLuggagePhysics(true);
    }

    public void DisableLuggagePhysics() {
        ToggleLuggagePhysics(false);
    }

    private void ToggleLuggagePhysics(bool isEnabled) {
        collider.enabled = isEnabled;
        rigidbody.useGravity = isEnabled;
        if (!isEnabled) {
            // Turning physics off also stops any motion at once.
            rigidbody.velocity = Vector3.zero;
        }
    }

    // enable or disable luggage dragging

    public void EnableLuggageDragging() {
        ToggleLuggageDragging(true);
    }

    public void DisableLuggageDragging() {
        ToggleLuggageDragging(false);
    }

    private void ToggleLuggageDragging(bool isEnabled) {
        customPhysicDrag.enabled = isEnabled;
        // Automatic out-of-screen prevention follows the dragging state.
        outOfScreenPrevention.isAutomatic = isEnabled;
    }

    public void SetDragPositionZ(float positionZ) {
        dragPositionZ = positionZ;
    }

    // Sound

    public void PlayDropCabinetSound(float delay) {
        // Cancelling first means repeated calls within the delay push the single sound later, e.g.
        // calls at 0 and 0.1 s with delay 0.25 play once at 0.35 s.
        CancelInvoke("PlayDropCabinetSound");
        Invoke("PlayDropCabinetSound", delay);
    }

    public void PlayDropOnLuggagecarSound(float delay) {
        CancelInvoke("PlayDropOnLuggagecarSound");
        Invoke("PlayDropOnLuggagecarSound", delay);
    }

    public void PlayDropBeltSound(float delay) {
        CancelInvoke("PlayDropBeltSound");
        Invoke("PlayDropBeltSound", delay);
    }

    public void PlayDropFloorSound(float delay) {
        CancelInvoke("PlayDropFloorSound");
        Invoke("PlayDropFloorSound", delay);
    }

    private void PlayDropBeltSound() {
        beltDropSound.Play();
    }

    private void PlayDropCabinetSound() {
        cabinetDropSound.Play();
    }

    private void PlayDropOnLuggagecarSound() {
        dropOnLuggageCarSound.Play();
    }

    private void PlayDropFloorSound() {
        dropOnFloorSound.Play();
    }
}
