/*
 * Runs one step of a luggage-loading scene as a chain of callbacks: luggage drops onto the
 * trailer, the luggage car is tweened in and handed to the player, a camera follows the car to the
 * reload area, a luggage track is dragged into place and carries the luggage into the airplane,
 * the plane takes off, and a high five ends the step. Each stage starts when a registered
 * component dispatches a message whose name matches one of the On... methods here, or when an
 * iTween onComplete or an Invoke names the next method. PrepareStep must run before StartStep and
 * before any callback, since it fills every reference the later methods use. The followingCamera
 * and cameraLimitedTransform fields are shared with LateUpdate, which pauses or resumes camera
 * following against the drive borders.
 */
using UnityEngine;

public class Game4Step1 : MonoBehaviour {
    private GameStepManager manager;
    private HighFiveScript highFive;

    // Cars
    private LuggageCar luggageCar;
    private TrailerCar trailerCar;

    // Airplane
    private LuggageAirplaneAnimator luggageAirplaneAnimator;
    private LuggageAirplane luggageAirplane;

    // Track
    private LuggageTrack luggageTrack;

    // Waypoints
    private Vector3 luggageCarStartPosition;
    private Vector3 luggageCarUnloadPosition;
    private Vector3 luggageCarFinishPosition;
    private Vector3 luggageTrackStartPosition;
    private Vector3 luggageTrackFinishPosition;

    // Areas
    private LuggageReloadArea luggageReloadArea;
    private LuggageTrackArea luggageTrackArea;
    private LuggageAirplaneArea luggageAirplaneArea;

    // Follow the car
    private FollowingCamera followingCamera;
    private Transform cameraLimitedTransform;
    /// <summary>
    /// Easing that ToggleFollowingCamera restores when following resumes; each StartFollowing
    /// method sets it, 0.1 for normal following and 0.015 for the slow follow after the flight.
    /// </summary>
    private float followingCameraEasing = 0.1f;
    private CarDriveBorders carDriveBorders;

    private LuggageDropper luggageDropper;
    private PandaDriver pandaDriver;

    // Init

    private void PrepareStep() {
        manager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        highFive = UnityObjectHelper.FindObjectByType<HighFiveScript>();
        // Registering as listener is what lets OnHighFiveCompleted receive the high five's
        // message.
        highFive.AddEventListener(gameObject);
        InitWaypoints();
        InitAreas();
        InitVehicles();
        // Cars start disabled so the player can't drag them while the scripted drop and drive-in
        // run; OnLuggageCarBroughtToStart enables them.
        DisableCars();

        pandaDriver = GetComponentInChildren<PandaDriver>();
        carDriveBorders = GetComponentInChildren<CarDriveBorders>();
    }

    private void InitWaypoints() {
        // Waypoints are read as local positions, matching the isLocal tweens that later move the
        // car and track to them.
        luggageCarStartPosition = transform.FindChild("Waypoints/LuggageCarStart").localPosition;
        luggageCarUnloadPosition = transform.FindChild("Waypoints/LuggageCarUnload").localPosition;
        luggageCarFinishPosition = transform.FindChild("Waypoints/LuggageCarFinish").localPosition;
        luggageTrackStartPosition = transform.FindChild("Waypoints/LuggageTrackStart").localPosition;
        luggageTrackFinishPosition = transform.FindChild("Waypoints/LuggageTrackFinish").localPosition;
    }

    private void InitAreas() {
        luggageReloadArea = GetComponentInChildren<LuggageReloadArea>();
        // Each area dispatches its entered message to this object, so the handler names below must
        // match those messages.
        luggageReloadArea.AddEventListener(gameObject);
        luggageTrackArea = GetComponentInChildren<LuggageTrackArea>();
        luggageTrackArea.AddEventListener(gameObject);
        luggageAirplaneArea = GetComponentInChildren<LuggageAirplaneArea>();
        luggageAirplaneArea.AddEventListener(gameObject);
    }

    private void InitVehicles() {
        luggageAirplaneAnimator = GetComponentInChildren<LuggageAirplaneAnimator>();
        luggageAirplane = GetComponentInChildren<LuggageAirplane>();
        luggageAirplane.AddEventListener(gameObject);
        luggageTrack = GetComponentInChildren<LuggageTrack>();
        luggageCar = GetComponentInChildren<LuggageCar>();
        luggageCar.AddEventListener(gameObject);
        trailerCar = GetComponentInChildren<TrailerCar>();

        luggageDropper = GetComponentInChildren<LuggageDropper>();
        luggageDropper.AddEventListener(gameObject);
    }

    // Step Start

    private void StartStep() {
        // StartDroppingLuggage runs one second later; the step continues in OnLuggageDropped once
        // the dropper has placed every piece.
        Invoke("StartDroppingLuggage", 1.0f);
    }

    private void StartDroppingLuggage() {
        luggageDropper.DropLuggage();
        trailerCar.OpenTrailer();
    }

    private void OnLuggageDropped(LuggageDropper luggageDropper) {
        BringLuggageCarToStart();
    }

    // Dis/enable Cars

    private void DisableCars() {
        luggageCar.DisableCar();
        trailerCar.DisableCar();
    }

    private void EnableCars() {
        luggageCar.EnableCar();
        trailerCar.EnableCar();
    }

    // Camera Limit

    private void LateUpdate() {
        // Re-evaluates every frame, after the Update pass, whether the camera may keep following.
        LimitCamera();
    }

    private void BringLuggageCarToStart() {
        // Drives the car to the start waypoint at speed 1.25 with an overshooting easeOutBack; the
        // driving sound is started by hand because a disabled car's FixedUpdate doesn't switch
        // sounds.
        var tweenParams = new iTweenParams();
        tweenParams.position = luggageCarStartPosition;
        tweenParams.isLocal = true;
        tweenParams.speed = 1.25f;
        tweenParams.easeType = iTween.EaseType.easeOutBack;
        tweenParams.onComplete = "OnLuggageCarBroughtToStart";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(luggageCar.gameObject, tweenParams.ToHash());

        luggageCar.HideRearLight();
        luggageCar.PlayDrivingSound();
    }

    private void OnLuggageCarBroughtToStart() {
        luggageCar.ShowRearLight();
        luggageCar.PlayStandbySound();

        trailerCar.CloseTrailer();
        pandaDriver.ShowPandaNormalWaving(1.0f);
        // Only from here can the player drag the car; hooking the trailer leads on to
        // OnLuggageCarTrailerAttached.
        EnableCars();
    }

    // Follow The Car To The Airplane

    private void OnLuggageCarTrailerAttached(LuggageCar luggageCar) {
        StartFollowingLuggageCar();
    }

    private FollowingCamera CreateFollowingCamera() {
        FollowingCamera followingCamera = null;
        // Reuses a FollowingCamera already on the manager, otherwise adds one; after
        // OnLuggageCarBroughtToUnload destroys it, the next follow adds a fresh component.
        if (manager.GetComponent<FollowingCamera>() == null) {
            followingCamera = manager.gameObject.AddComponent<FollowingCamera>();
        }
        else {
            followingCamera = manager.GetComponent<FollowingCamera>();
        }
        return followingCamera;
    }

    private void StartFollowingLuggageCar() {
        followingCameraEasing = 0.1f;
        followingCamera = CreateFollowingCamera();
        followingCamera.SetFollowObject(luggageCar.gameObject, followingCameraEasing, FollowingCamera.FollowMode.XOnly);
        SetCameraLimitedTransform(luggageCar.transform);
    }

    private void StartFollowingLuggageCarSlowly() {
        followingCameraEasing = 0.015f;
        followingCamera = CreateFollowingCamera();
        followingCamera.SetFollowObject(luggageCar.gameObject, followingCameraEasing, FollowingCamera.FollowMode.XOnly);
        SetCameraLimitedTransform(luggageCar.transform);
    }

    private void StartFollowingLuggageCarHook() {
        followingCameraEasing = 0.1f;
        followingCamera = CreateFollowingCamera();
        // Follows the hook point instead of the car body, and the border check in LimitCamera
        // tests the hook point too.
        followingCamera.SetFollowObject(luggageCar.GetCarHookPoint().gameObject, followingCameraEasing, FollowingCamera.FollowMode.XOnly);
        SetCameraLimitedTransform(luggageCar.GetCarHookPoint());
    }

    private void SetCameraLimitedTransform(Transform cameraLimitedTransform) {
        this.cameraLimitedTransform = cameraLimitedTransform;
    }

    // Limit Camera To Not Go Too Far

    private void LimitCamera() {
        // Pauses following (easing 0) when the camera is at or past a border and resumes it when
        // the followed transform is strictly inside. Example: borders -5 and 5, camera x 5.2 gives
        // easing 0; once the car's x is 4.0 easing returns to followingCameraEasing. Both tests
        // run each frame, so with the camera outside and the target inside the second call wins
        // and following continues.
        if (followingCamera != null && cameraLimitedTransform != null) {
            float leftCameraLimit = carDriveBorders.GetLeftBorderCameraPosition();
            float rightCameraLimit = carDriveBorders.GetRightBorderCameraPosition();
            float cameraPositionX = followingCamera.transform.position.x;
            if (leftCameraLimit >= cameraPositionX || cameraPositionX >= rightCameraLimit) {
                ToggleFollowingCamera(false);
            }
            float cameraLimitedPositionX = cameraLimitedTransform.position.x;
            if (leftCameraLimit < cameraLimitedPositionX && cameraLimitedPositionX < rightCameraLimit) {
                ToggleFollowingCamera(true);
            }
        }
    }

    private void ToggleFollowingCamera(bool isFollowing) {
        // Easing 0 pauses following while the component stays attached.
        followingCamera.easing = isFollowing ? followingCameraEasing : 0.0f;
    }

    // Bring the luggage to the dropping area

    private void OnLuggageCarEnteredReloadArea(LuggageReloadArea luggageReloadArea) {
        // Car control is taken away before the scripted drive to the unload point.
        DisableCars();
        BringLuggageCarToUnload();
    }

    private void BringLuggageCarToUnload() {
        StartFollowingLuggageCarHook();
        var tweenParams = new iTweenParams();
        tweenParams.position = luggageCarUnloadPosition;
        tweenParams.isLocal = true;
        tweenParams.speed = 1.25f;
        tweenParams.easeType = iTween.EaseType.easeOutQuad;
        tweenParams.onComplete = "OnLuggageCarBroughtToUnload";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(luggageCar.gameObject, tweenParams.ToHash());
    }

    private void OnLuggageCarBroughtToUnload() {
        // Detaching re-parents the trailer away from the car, so the car can drive off without it.
        luggageCar.DetachTrailer();
        trailerCar.OpenTrailer();
        trailerCar.UnlockLoad();

        luggageCar.ShowRearLight();
        luggageCar.PlayStandbySound();

        // Destroying the camera component ends car following, and LimitCamera then skips because
        // the destroyed component compares equal to null.
        Destroy(followingCamera);
        carDriveBorders.DisableBorderColliders();

        pandaDriver.ShowPandaNormalWaving();
        // The car leaves after 1 s and the track starts after 1.5 s; starting the track also stops
        // the car's driving sound, 0.5 s into its drive.
        Invoke("BringLuggageCarToFinish", 1.0f);
        Invoke("BringLuggageTrackToStart", 1.5f);
    }

    // Bring the luggage track to the truck

    private void BringLuggageCarToFinish() {
        luggageCar.HideRearLight();
        luggageCar.PlayDrivingSound();

        var tweenParams = new iTweenParams();
        tweenParams.position = luggageCarFinishPosition;
        tweenParams.isLocal = true;
        tweenParams.speed = 1.25f;
        tweenParams.easeType = iTween.EaseType.easeOutQuad;
        tweenParams.onComplete = "OnBringLuggageCarToFinished";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(luggageCar.gameObject, tweenParams.ToHash());
    }

    private void OnBringLuggageCarToFinished() {
        luggageCar.StopSound(luggageCar.drivingSound);
    }

    private void BringLuggageTrackToStart() {
        var tweenParams = new iTweenParams();
        tweenParams.position = luggageTrackStartPosition;
        tweenParams.isLocal = true;
        // Waits 0.5 s, then moves over a fixed 1 s rather than at a speed.
        tweenParams.delay = 0.5f;
        tweenParams.time = 1.0f;
        tweenParams.easeType = iTween.EaseType.easeOutQuad;
        tweenParams.onComplete = "OnLuggageTrackBroughtToStart";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(luggageTrack.gameObject, tweenParams.ToHash());

        luggageCar.StopSound(luggageCar.drivingSound);
        luggageTrack.PlayDragSound();
    }

    private void OnLuggageTrackBroughtToStart() {
        // Dragging is allowed at once; when the highlight punch ends, the track shakes every 3 s
        // until it reaches its area.
        luggageTrack.EnableTrackDragging();
        LuggageTrackHighLight();
    }

    private void LuggageTrackHighLight() {
        var tweenParams = new iTweenParams();
        tweenParams.amount = new Vector3(0.3f, 0.3f, 0.3f);
        tweenParams.time = 1.0f;
        tweenParams.onComplete = "OnLuggageTrackHighlightFinish";
        tweenParams.onCompleteTarget = gameObject;
        iTween.PunchScale(luggageTrack.gameObject, tweenParams.ToHash());
    }

    private void OnLuggageTrackHighlightFinish() {
        luggageTrack.ShakeEachXSeconds(3.0f);
    }

    // Drag luggage to the handout

    private void OnLuggageTrackEnteredArea(LuggageTrackArea luggageTrackArea) {
        // Dragging stops so the player can't move the track while it is tweened to the finish
        // waypoint.
        luggageTrack.DisableTrackDragging();
        BringLuggageTrackToFinish();
    }

    private void BringLuggageTrackToFinish() {
        var tweenParams = new iTweenParams();
        tweenParams.position = luggageTrackFinishPosition;
        tweenParams.isLocal = true;
        tweenParams.time = 1.0f;
        tweenParams.easeType = iTween.EaseType.easeOutQuad;
        tweenParams.onComplete = "OnLuggageTrackBroughtToFinish";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(luggageTrack.gameObject, tweenParams.ToHash());
    }

    private void OnLuggageTrackBroughtToFinish() {
        // Ends the repeating shake started in OnLuggageTrackHighlightFinish.
        luggageTrack.CancelShake();
        luggageAirplane.OpenCargoDoor();
        luggageTrack.TurnOnTrack();
    }

    // Add luggage to the airplane

    private void OnLuggageDeliveredToAirplane(int amountOfLuggageDeliveries) {
        // Acts when the airplane's running count equals the total the dropper recorded at start;
        // e.g. with 6 pieces, the sixth delivery closes the door and stops the track.
        if (amountOfLuggageDeliveries == luggageDropper.GetAmountOfLuggageDeliveries()) {
            luggageAirplane.CloseCargoDoor();
            luggageTrack.TurnOffTrack();
            MoveOutTrackAndTrailer();
        }
    }

    private void MoveOutTrackAndTrailer() {
        // One params object serves both tweens: the track moves 2 units right and the trailer 2
        // units left over the same 1 s. The onComplete is set only after the track tween is
        // started, so only the trailer tween continues the step.
        var tweenParams = new iTweenParams();

        tweenParams.amount = new Vector3(2.0f, 0, 0);
        tweenParams.isLocal = true;
        tweenParams.time = 1.0f;
        tweenParams.easeType = iTween.EaseType.easeInQuad;
        iTween.MoveBy(luggageTrack.gameObject, tweenParams.ToHash());

        tweenParams.amount = new Vector3(-2.0f, 0, 0);
        tweenParams.onComplete = "OnMovedOutTrackAndTrailer";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveBy(trailerCar.gameObject, tweenParams.ToHash());
    }

    private void OnMovedOutTrackAndTrailer() {
        // No later method here uses trailerCar or luggageTrack.
        Destroy(trailerCar.gameObject);
        Destroy(luggageTrack.gameObject);
        
        StartFollowingAirplane();
        luggageAirplaneAnimator.PlayTakeOffAnimation();
    }

    // Follow the airplane

    private void StartFollowingAirplane() {
        // Parenting the manager to the airplane makes the manager's object move with it during
        // take-off.
        manager.transform.parent = luggageAirplane.transform;
    }

    private void StopFollowingAirplane() {
        manager.transform.parent = null;
    }

    // Stop following the airplane and follow the car

    private void OnLuggageAirplaneEnteredArea(LuggageAirplaneArea luggageAirplaneArea) {
        StopFollowingAirplane();
        // Hands the camera back to the car with slow 0.015 easing; the high five shows 3 s later.
        StartFollowingLuggageCarSlowly();
        Invoke("ShowHighFive", 3.0f);
    }

    // high five with the panda

    private void ShowHighFive() {
        highFive.ShowPandaHighFive();
    }

    private void OnHighFiveCompleted(HighFiveScript highFiveScript) {
        CompleteStep();
    }
    
    // Finish the step

    private void CompleteStep() {
        // Reached only through OnHighFiveCompleted; the manager is told the step is done.
        pandaDriver.ShowPandaNormal();
        manager.StepComplete();
    }
}
