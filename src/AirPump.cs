/*
 * Turns touches into a pumping progress value and reports when that value is full. A touch, when
 * the pump is not travelling and no animation is playing, plays the pump animation and tweens
 * percentage up by a random 0.1 to 0.4 over 0.2 seconds. Update dispatches OnPumpingCompleted on
 * every frame while the clamped value is at or above 0.99 and isActive is true. MoveTo tweens the
 * pump to a new spot with a jump animation, ignores touches until that move completes, then eases
 * it back down to the target height.
 */
using UnityEngine;

public class AirPump : DispatchingMonoBehaviour {

	private Vector3 cursorRotation;
	private const float returnSpeed = 0.8f;
	private const float maxRotation = 358f;
	private const float minRotation = 5f;
	float speed;
	float preasure;
	float percentage;
	float complitedPercentage;
	Vector3 targetPosition;
	bool isMoving;
	float smooth = 3f;
	bool isActive = true;

	void Awake(){
		animation.playAutomatically = false;
	}

	// Use this for initialization
	void Start () {
		Reset();
	}

	public void ToggleActive(bool active){
		isActive = active;
	}

	public void ToggleJumpAnimation(bool jumping){
		if(jumping){
			animation.Play("inflatorjump");
		}else{
			animation.Stop("inflatorjump");
			TweenBackDown();
		}
	}

	void TweenBackDown(){
		iTweenParams tweenparams = new iTweenParams();
		// Keeps the current x and z and eases only y back to the height stored by the last MoveTo.
		tweenparams.position = new Vector3(transform.position.x, targetPosition.y, transform.position.z);
		tweenparams.speed = 0.1f;
		iTween.MoveTo(gameObject, tweenparams.ToHash());
	}

	public void MoveTo(Transform newPosition){
		targetPosition = newPosition.position;
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.position = newPosition.position;
		tweenparams.speed = 1.2f;
		tweenparams.easeType = iTween.EaseType.easeOutQuad;
		tweenparams.onCompleteTarget = gameObject;
		tweenparams.onComplete = "OnMoveInflatorComplete";
		iTween.MoveTo(gameObject, tweenparams.ToHash());
		isMoving = true;
		ToggleJumpAnimation(true);
	}

	void OnMoveInflatorComplete(){
		isMoving = false;
		ToggleJumpAnimation(false);
	}

	void Update(){
		if(isActive){
			if(PercentageCompleted() >= 0.99f){
				Completed();
			}
		}
	}

	void OnTouch(UnityInputDetectorTouch touch){
		if(!isMoving){
			BlowAir();
		}
	}

	void BlowAir(){
		// isPlaying also covers the jump animation, so a touch that lands during a jump does
		// nothing.
		if(!animation.isPlaying){
			animation.Play("inflatorpumpair");
			StartPercentageTween();
		}
	}

	void StartPercentageTween(){
		// Stopping the named tween first means each pump starts from the current value instead of
		// running alongside an older tween; for example, at 0.5 a touch tweens to somewhere
		// between 0.6 and 0.9.
		iTween.StopByName("PercentageTween");
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.from = percentage;
		tweenparams.to = percentage+Random.Range(0.1f,0.4f);
		tweenparams.time = 0.2f;
		tweenparams.onUpdate = "OnUpdateValue";
		tweenparams.onUpdateTarget = gameObject;
		tweenparams.name = "PercentageTween";
		tweenparams.easeType = iTween.EaseType.linear;
		iTween.ValueTo(gameObject, tweenparams.ToHash());
	}

	void OnUpdateValue(float newvalue){
		percentage = newvalue;
	}

	void Completed(){
		DispatchMessage("OnPumpingCompleted", null);
	}

	public void Reset(){
		iTween.StopByName("PercentageTween");
		speed = 0;
		percentage = 0;
	}
	public float PercentageCompleted(){

		// Pumps keep adding, so percentage itself can pass 1, for example 0.9 + 0.3 = 1.2; the
		// result is clamped to 0..1.
		return Mathf.Clamp(percentage,0,1);

	}



}
