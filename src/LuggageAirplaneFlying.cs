/*
 * Flies a plane repeatedly in one direction at planeSpeed: it tweens from where it is to the
 * PlaneDestination x, jumps back to the PlaneSource x on arrival and starts again, with no end.
 * Its height and depth stay fixed through GetPositionForPlane, and a turning animation is
 * restarted at the start of each leg and every 8 s.
 */
using UnityEngine;

public class LuggageAirplaneFlying : DispatchingMonoBehaviour {
    private Vector3 source;
    private Vector3 destination;
    public float planeSpeed = 0.8f;

    // Fly to and from points

    private void Start() {
        source = GameObject.Find("PlaneSource").transform.localPosition;
        destination = GameObject.Find("PlaneDestination").transform.localPosition;
        StartMoving(destination);
    }

    public void StartMovingFromSource(Vector3 destination, Vector3 source) {
        transform.localPosition = GetPositionForPlane(source);
        StartMoving(destination);
    }

    public void StartMoving(Vector3 destination) {
        TurnPlaneRandomly();

        var tweenParams = new iTweenParams();
        tweenParams.position = GetPositionForPlane(destination);
        tweenParams.speed = planeSpeed;
        tweenParams.isLocal = true;
        tweenParams.easeType = iTween.EaseType.linear;
        tweenParams.onComplete = "OnDestinationReached";
        tweenParams.onCompleteTarget = gameObject;
        iTween.MoveTo(gameObject, tweenParams.ToHash());
    }

    private Vector3 GetPositionForPlane(Vector3 normalPosition) {
        // Keeps the plane's current height and depth and takes only x from the given position.
        float y = transform.localPosition.y;
        float z = transform.localPosition.z;
        Vector3 vector = Vector3Helper.ModifyYZ(normalPosition, y, z);
        return vector;
    }

    private void OnDestinationReached() {
        StartMovingFromSource(destination, source);
    }

    // Turn plane randomly

    private void TurnPlaneRandomly() {
        // Cancelling first leaves a single pending call; each new leg also resets the 8 s timer.
        CancelInvoke("TurnPlaneRandomly");
        Invoke("TurnPlaneRandomly", 8.0f);
        ShowPlaneTurning();
    }

    private void ShowPlaneTurning() {
        // A clip that is still playing is not restarted.
        if (!animation.isPlaying) {
            AnimationHelper.SetToPercentageAndPlay(animation, 0.0f);
        }
    }
}
