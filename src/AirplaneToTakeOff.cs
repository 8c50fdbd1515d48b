/*
 * Sends the plane off. Start caches a scene marker and two child components, and Start must run
 * before Leave. Leave tweens the plane toward that marker while playing the takeoff sound and the
 * engine flame, and the flame stops when iTween calls back on arrival.
 */
using UnityEngine;

public class AirplaneToTakeOff : MonoBehaviour {
	private Transform planeDisappearPosition;

	private AudioSource takeoffSound;
	private ParticleSystem engineFlame;

	// Use this for initialization
	void Start () {
		planeDisappearPosition = GameObject.Find("planeDisappearPosition").transform;
		engineFlame = transform.FindChild("EngineFlame").particleSystem;
		takeoffSound = transform.Find("TakeoffSound").audio;
	}

	public void Leave() {
		float currentPlaneZ = transform.localPosition.z;
		// Only the marker's x and y are used, so the plane keeps its own depth.
		Vector3 overlayedPosition = Vector3Helper.ModifyZ(planeDisappearPosition.localPosition, currentPlaneZ);

		iTweenParams hash = new iTweenParams();
		hash.position = overlayedPosition;
		hash.isLocal = true;
		hash.speed = 0.8f;
		hash.easeType = iTween.EaseType.easeOutBack;

		hash.onComplete = "OnArrivedAtDisappearposition";
		hash.onCompleteTarget = gameObject;

		iTween.MoveTo(gameObject, hash.ToHash());

		// The sound is not restarted if Leave runs again while it still plays.
		if(!takeoffSound.isPlaying) {
			takeoffSound.Play();
		}

		engineFlame.Play();
	}

	private void OnArrivedAtDisappearposition() {
		engineFlame.Stop();
	}
}
