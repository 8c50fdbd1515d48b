/*
 * Makes a coin draggable and throwable toward a CoinGate. While dragged, gravity is off and the
 * coin is held inside its left, right and lower limits. On release, gravity returns and a decaying
 * push in the last mouse direction is applied each frame. If the coin's model overlaps the gate,
 * it is tweened into the slot through translate and rotate, then OnCoinReachedEnterPosition,
 * MoveCoinDown and OnCoinEntered. OnCoinEntered dispatches OnCoinSum and, one second later,
 * OnCoinDisappeared.
 */
using UnityEngine;

public class CoinBehavior : DispatchingMonoBehaviour{

	public Transform coinDownLimit;
	public Transform coinRightLimit;
	public Transform coinLeftLimit;
	public float value;

	private CoinGate coinGate;
	private Collider modelCollider;
	private Collider touchPointCollider;
	private AudioSource coinInsertSound;
	private AudioSource coinFallSound;
	private AudioSource coinPickedUp;

	// Force multiplier when coin is thrown.
	private float forceMultiplier;
    private Vector3 forceDirection;
	private float desiredSpeed = 10f;
	private float forceConstant = 100f;
	private bool isPickedUp;
	private bool isCollided;

	void Start () {
		transform.FindChild("touchPoint").GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);	
		coinGate = UnityObjectHelper.FindObjectByType<CoinGate>();
		// IsOnGate tests the 3dmodel's collider.
		touchPointCollider = transform.FindChild("touchPoint").collider;
		modelCollider = transform.FindChild("3dmodel").collider;

		// Each sound is optional and is played only when found.
		if(transform.Find("CoinInsertSound")) {
		coinInsertSound = transform.Find("CoinInsertSound").GetComponent<AudioSource>();
		}

		if(transform.Find("CoinFallingSound")) {
		coinFallSound = transform.Find("CoinFallingSound").GetComponent<AudioSource>();
		}

		if(transform.Find("CoinPickedSound")) {
		coinPickedUp = transform.Find("CoinPickedSound").GetComponent<AudioSource>();
		}

	}

	void OnCollisionEnter(Collision collision) {

		// isCollided is set on release, so the falling sound plays for the first qualifying hit
		// after a throw and not again until the next release.
		if (isCollided) {
			if (collision.collider.GetType() == typeof(CapsuleCollider) || AssertLowerBoundCollision(collision)) {
				if (coinFallSound) {
					coinFallSound.Play();
				}
				isCollided = false;
			}
		}
	}

	private bool AssertLowerBoundCollision(Collision collision) {
		for (int i = 0; i < collision.contacts.Length; i++) {
			// Compares each contact's world y with the lower limit's world y for exact equality.
			if (collision.contacts[i].point.y == coinDownLimit.position.y) {
				return true;
			}
		}
		return false;
	}

	public void PlayFallingSound() {
		if (coinFallSound) {
			coinFallSound.Play();
		}
	}

	void Update () {
		// forceMultiplier is zero until the first release, so there is no push before any throw.
		// After a throw it shrinks by 0.05 each frame; for example, 0.6 reaches zero after 12
		// frames.
		rigidbody.AddForce(forceDirection * (forceMultiplier * Time.deltaTime * forceConstant));
		if (forceMultiplier > 0){
			forceMultiplier = Mathf.Clamp01(forceMultiplier - 0.05f);
		}
    }

	void OnDragStart() {
		gameObject.GetComponent<Rigidbody>().useGravity = false;
		coinGate.PlayParticle();
	}

	void OnDrag() {	
		// The pick-up sound plays once per drag, on the first drag frame with upward mouse motion;
		// OnDragEnd resets the flag.
		if (!isPickedUp && Input.GetAxis("Mouse Y") > 0){ 
			if (coinPickedUp) {
				coinPickedUp.Play();
			}
			isPickedUp = true;
		}		
		limitDraggingArea();
	}
	
	private void limitDraggingArea() {

		float coinDownY = coinDownLimit.localPosition.y;
		float coinLeftX = coinLeftLimit.localPosition.x;
		float coinRightX = coinRightLimit.localPosition.x;

		// Only the bottom, left and right edges are clamped, in local space, so the coin can still
		// be dragged upward without limit.
		if (transform.localPosition.y < coinDownY) {
			transform.localPosition = Vector3Helper.ModifyY(transform.localPosition, coinDownY);
		}

		if (transform.localPosition.x < coinLeftX) {
			transform.localPosition = Vector3Helper.ModifyX(transform.localPosition, coinLeftX);
		}

		if (transform.localPosition.x > coinRightX) {
			transform.localPosition = Vector3Helper.ModifyX(transform.localPosition, coinRightX);;
		}
	}

	void OnDragEnd() {
		gameObject.GetComponent<Rigidbody>().useGravity = true;
		isPickedUp = false;
		isCollided = true;

		// Calculates throwing power.
		forceDirection = new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
		// Slower coins get a stronger push. With desiredSpeed 10, a velocity of 4 gives (10-4)/10
		// = 0.6, and a velocity of 10 or more gives 0.
		forceMultiplier = Mathf.Clamp01((desiredSpeed - rigidbody.velocity.magnitude) / desiredSpeed);

		
		coinGate.StopParticle();

		// Gate entry is decided only at release, by whether the 3dmodel collider bounds overlap
		// the gate collider bounds.
		if (IsOnGate()) {
			MoveToEnterPosition();
			DispatchMessage("OnCoinEnter", this);
        }

	}

	private bool IsOnGate() {
		Collider coinGateCollider = coinGate.collider;
		bool isOnGate = modelCollider.bounds.Intersects(coinGateCollider.bounds);
		
		return isOnGate;
	}

	//Animation when coin is touching the coingate
	private void MoveToEnterPosition() {

		// Turning gravity off and putting the body to sleep stop the physics from moving the coin
		// while the tweens carry it.
		this.rigidbody.useGravity = false;
		this.rigidbody.Sleep();

		TranslateToEnterPosition();
		RotateToEnterPosition();
	}

	private void TranslateToEnterPosition() {
		
		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = coinGate.coinEnterPosition.position;
		tweenProperties.time = 0.1f;
		tweenProperties.isLocal = false;
		tweenProperties.easeType = iTween.EaseType.easeInOutQuad;
		iTween.MoveTo(gameObject, tweenProperties.ToHash());
	}

	private void RotateToEnterPosition() {
		this.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;


		Vector3 coinAngleToReach = GetCoinAngleToReach();
		
		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.rotation = coinAngleToReach;
		tweenProperties.time = 0.1f;
		tweenProperties.isLocal = false;
		tweenProperties.easeType = iTween.EaseType.linear;
		tweenProperties.onComplete = "OnCoinReachedEnterPosition";
		tweenProperties.onCompleteTarget = gameObject;
		// Both enter tweens last 0.1 seconds and run together. Only the rotation continues the
		// chain through onComplete.
		iTween.RotateTo(gameObject, tweenProperties.ToHash());

	}

	private Vector3 GetCoinAngleToReach() {
		
		Quaternion currentRotation = transform.rotation;		
		// Rotates the real transform 80 degrees about world up to read the resulting orientation,
		// then restores it. Nothing visibly turns before the tween.
		transform.RotateAround(transform.position, Vector3.up, 80f);		
		Quaternion rotationToReach = transform.rotation;
		transform.rotation = currentRotation;
		return rotationToReach.eulerAngles;
	}

	private void OnCoinReachedEnterPosition() {

		coinGate.DisplayGateSprite();

		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = coinGate.coinInsidePosition.position;
		tweenProperties.time = 0.1f;
		tweenProperties.isLocal = false;
		tweenProperties.easeType = iTween.EaseType.linear;
		tweenProperties.onComplete = "MoveCoinDown";
		tweenProperties.onCompleteTarget = gameObject;		
		iTween.MoveTo(gameObject, tweenProperties.ToHash());
	}

	private void MoveCoinDown() {
		PlayCoinInsertSound();

		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = coinGate.coinInsideDownPosition.position;
		tweenProperties.time = 0.1f;
		tweenProperties.isLocal = false;
		tweenProperties.easeType = iTween.EaseType.linear;
		tweenProperties.onComplete = "OnCoinEntered";
		tweenProperties.onCompleteTarget = gameObject;	
		iTween.MoveTo(gameObject, tweenProperties.ToHash());
	}

	private void OnCoinEntered() {
		DispatchMessage("OnCoinSum", this);
		Invoke("DestoryCoin", 1.0f);
	}

	private void DestoryCoin() {
		DispatchMessage("OnCoinDisappeared", this);
	}

	private void PlayCoinInsertSound() {
		TryPlaySound(coinInsertSound);
	}

	private void TryPlaySound(AudioSource soundToPlay) {
		// Skips a sound that is already playing, so a repeated insert does not restart it.
		if(soundToPlay != null && !soundToPlay.isPlaying) {
			soundToPlay.Play();
		}
	}

}
