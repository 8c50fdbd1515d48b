/*
 * Plays the intro flight. StartAnimations sets the plane to airplaneScaleWhileFlying, plays the
 * fly-by sound and moves the plane to FlyTarget over two seconds. When that tween completes, the
 * plane is turned for landing, the landing sound starts and it moves to LandingTarget over two
 * seconds while growing back to its stored scale over one second. When the landing completes,
 * OnAirplaneAnimationsFinished is dispatched.
 */
using UnityEngine;

public class IntroAirplane : DispatchingMonoBehaviour {

	public float airplaneScaleWhileFlying = 4f;

	private GameObject airplaneGameObject;
	private Vector3 originalAirplaneScale;

	private Transform flyTarget;
	private Transform landingTarget;

	private AudioSource flybysound;
	private AudioSource landingsound;

	// Use this for initialization
	void Awake() {
		flyTarget = transform.Find("Positions/FlyTarget");
		landingTarget = transform.Find("Positions/LandingTarget");
		airplaneGameObject = transform.Find("Airplane").gameObject;
		// Captured in Awake, before any scaling, so Enlarge can restore it later.
		originalAirplaneScale = airplaneGameObject.transform.localScale;
		flybysound = transform.Find("FlyBySound").GetComponent<AudioSource>();
		landingsound = transform.Find("LandingSound").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartAnimations() {
		ScaleAirplaneDown();
		FLyToFlightTarget();
	}

	private void ScaleAirplaneDown() {
		airplaneGameObject.transform.localScale = new Vector3(airplaneScaleWhileFlying, airplaneScaleWhileFlying, airplaneScaleWhileFlying);
	}

	private void FLyToFlightTarget() {
		flybysound.Play();

		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = flyTarget.position;
		tweenProperties.time = 2f;
		tweenProperties.onComplete = "OnFlyingToTargetDone";
		tweenProperties.onCompleteTarget = gameObject;
		iTween.MoveTo(airplaneGameObject, tweenProperties.ToHash());
		
	}

	private void OnFlyingToTargetDone() {
		PrepareRotationForLanding();
		MoveToLandTarget();
		// The scale tween lasts one second, half as long as the landing move, so the plane reaches
		// full size midway through the descent.
		Enlarge();
	}

	private void PrepareRotationForLanding() {
		// Sets an absolute local rotation of 180 degrees about y with a 5 degree z tilt, replacing
		// whatever rotation the plane had.
		airplaneGameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 5));
	}

	private void MoveToLandTarget() {
		landingsound.Play();

		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = landingTarget.position;
		tweenProperties.time = 2f;
		tweenProperties.easeType = iTween.EaseType.easeOutQuad;
		tweenProperties.onComplete = "OnLandingDone";
		tweenProperties.onCompleteTarget = gameObject;
		iTween.MoveTo(airplaneGameObject, tweenProperties.ToHash());
	}

	private void Enlarge() {
		iTween.ScaleTo(airplaneGameObject, originalAirplaneScale, 1f);
	}

	private void OnLandingDone() {
		OnAirplaneAnimationsFinished();
	}

	public void OnAirplaneAnimationsFinished() {
		DispatchMessage("OnAirplaneAnimationsFinished", this);
	}
}
