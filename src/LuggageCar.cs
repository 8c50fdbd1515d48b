/*
 * Player-driven car that tows the trailer. When its CarHook reports OnCarHookAttached, the car
 * stops, parents the trailer under itself, tweens the trailer along x until the hooks line up, and
 * reports OnLuggageCarTrailerAttached to its listeners, one of them the trailer. While dragging is
 * enabled FixedUpdate switches between driving and standby sound by speed; otherwise callers set
 * the sound. DetachTrailer undoes the parenting and reports OnLuggageCarTrailerDetached.
 */
using UnityEngine;

public class LuggageCar : DispatchingMonoBehaviour {
    private TrailerCar trailerCar;

    // Components
    private OutOfScreenPrevention outOfScreenPrevention;
    private CustomPhysicDrag customPhysicDrag;
    private CarHook carHook;
    /// <summary>
    /// Guards DetachTrailer; set when a hook attach starts the alignment.
    /// </summary>
    private bool isTrailerAttached = false;

    private GameObject body;
    private GameObject rearLight;
    public AudioSource drivingSound;
    public AudioSource standbySound;

    private void Start() {
        body = transform.FindChild("Body").gameObject;
        rearLight = body.transform.FindChild("RearLightSprite").gameObject;
        outOfScreenPrevention = GetComponent<OutOfScreenPrevention>();
        customPhysicDrag = GetComponent<CustomPhysicDrag>();
        carHook = GetComponentInChildren<CarHook>();
        carHook.AddEventListener(gameObject);

        trailerCar = UnityObjectHelper.FindObjectByType<TrailerCar>();
        // The trailer receives this car's messages, including the attach and detach reports.
        AddEventListener(trailerCar.gameObject);

        drivingSound = transform.Find("drivingSound").audio;
        standbySound = transform.Find("standbySound").audio;
        ReduceSoundVolumeFromSource(drivingSound);
        ReduceSoundVolumeFromSource(standbySound);

        // The rear light starts hidden.
        HideRearLight();
    }

    public void DetachTrailer() {
        // A detach without an earlier attach, or a second one, does nothing.
        if (isTrailerAttached) {
            isTrailerAttached = false;
            // The trailer goes back under the car's parent, beside the car rather than inside it.
            trailerCar.transform.parent = transform.parent;
            trailerCar.SetIndependentFromLuggageCar(this);
            DispatchMessage("OnLuggageCarTrailerDetached", this);
        }
    }

    // Play sound while moving

    private void FixedUpdate() {
        // Only while the player can drag; during scripted tweens with the car disabled, the sound
        // set by the caller stays.
        if (customPhysicDrag.enabled) {
            if (IsMoving()) {
                PlayDrivingSound();
            }
            else {
                PlayStandbySound();
            }
        }
    }

    // Rear light

    private void OnDragStart() {
        HideRearLight();
    }

    private void OnDragEnd() {
        ShowRearLight();
    }

    // Helpers

    public bool IsMoving() {
        bool isMoving = false;
        float velocityX = Mathf.Abs(rigidbody.velocity.x);
        // Only horizontal speed counts; e.g. velocity x -0.5 is moving, 0.2 is not.
        if (velocityX > 0.3) {
            isMoving = true;
        }
        return isMoving;
    }

    // Align trailer car

    private void OnCarHookAttached(CarHook carHook) {
        // Drag is off and velocity zeroed so the car stays still while the trailer slides into
        // place; OnAlignTrailerCarComplete turns drag back on.
        customPhysicDrag.enabled = false;
        rigidbody.velocity = Vector3.zero;
        trailerCar.transform.parent = transform;
        trailerCar.SetDependentOnLuggageCar(this);
        trailerCar.DisableCar();
        isTrailerAttached = true;
        AlignTrailerCar(trailerCar);
    }

    private void AlignTrailerCar(TrailerCar trailerCar) {
        float offset = CalculateCarHooksDistance(trailerCar);
        var tweenParams = new iTweenParams();
        tweenParams.amount = new Vector3(offset, 0, 0);
        tweenParams.speed = 1;
        tweenParams.isLocal = true;
        tweenParams.onComplete = "OnAlignTrailerCarComplete";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveBy(trailerCar.gameObject, tweenParams.ToHash());
    }

    private float CalculateCarHooksDistance(TrailerCar trailerCar) {
        float trailerHook = trailerCar.GetCarHookPoint().position.x;
        float luggageCarHook = GetCarHookPoint().position.x;
        // Used as the MoveBy amount; e.g. car hook x 2.0 and trailer hook x 1.4 give 0.6, moving
        // the trailer right.
        float offset = luggageCarHook - trailerHook;
        return offset;
    }

    private void OnAlignTrailerCarComplete() {
        customPhysicDrag.enabled = true;
        DispatchMessage("OnLuggageCarTrailerAttached", this);
    }

    // Dis/enable

    public void EnableCar() {
        ToggleCar(true);
    }

    public void DisableCar() {
        ToggleCar(false);
    }

    private void ToggleCar(bool isEnabled) {
        // Disabling also ends any drag in progress and zeroes velocity, so the car doesn't coast.
        outOfScreenPrevention.isAutomatic = isEnabled;
        customPhysicDrag.enabled = isEnabled;
        if (!isEnabled) {
            customPhysicDrag.StopDragging();
            if (rigidbody) {
                rigidbody.velocity = Vector3.zero;
            }
        }
    }

    // Helpers

    public Transform GetCarHookPoint() {
        return carHook.GetHookPoint();
    }

    public void ShowRearLight() {
        EnableRendererOfObject(rearLight);
    }

    public void HideRearLight() {
        DisableRendererOfObject(rearLight);
    }

    public void PlayDrivingSound() {
        StopSound(standbySound);
        // A sound is started only when not already playing, so repeated FixedUpdate calls don't
        // restart it.
        if (!drivingSound.isPlaying) {
            drivingSound.Play();
        }
    }

    public void PlayStandbySound() {
        StopSound(drivingSound);
        if (!standbySound.isPlaying) {
            standbySound.Play();
        }
    }

    public void StopSound(AudioSource sound) {
        if (sound.isPlaying) {
            sound.Stop();
        }
    }

    private void EnableRendererOfObject(GameObject go) {
        if (!go.renderer.enabled) {
            go.renderer.enabled = true;
        }
    }

    private void DisableRendererOfObject(GameObject go) {
        if (go.renderer.enabled) {
            go.renderer.enabled = false;
        }
    }

    private void ReduceSoundVolumeFromSource(AudioSource source) {
        AudioVolumeControl control = source.GetComponent<AudioVolumeControl>();
        // Each sound object needs an AudioVolumeControl; its volume is set to 0.7 relative.
        control.SetRelativeVolume(0.7f);
    }
}
