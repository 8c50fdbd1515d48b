/*
 * Drives the tire pump. MoveTo hops it to a target with a jump clip, a repeating jump sound and
 * the hose at its normal z. iTween then calls OnMoveInflatorComplete, which lands it, moves the
 * hose to the pumping z and plays the stick sound. Touches made while it stands still pump once
 * per clip and tween the fill up by a random step. Update flags completion at 0.99, and Reset
 * clears the fill and the flag before reuse.
 */
using System;
using UnityEngine;

public class Inflator : DispatchingMonoBehaviour
{
	private float percentage;
	private Vector3 targetPosition;
	private bool isMoving;
	private bool isCompleted;
	private bool isPercantageTweenOn;
	private GameObject inflatorObject;
	private Transform hose;
	
	private float pumpInitialZ;
	private float pumpPumpingZ;
	
	private AudioSource jumpSound;
	private AudioSource pumpingSound;
	private AudioSource stickSound;

	void Awake()
	{
		// No clip may start by itself, since BlowAir pumps only while no clip is playing.
		animation.playAutomatically = false;
	}

	void Start ()
	{
		inflatorObject = transform.Find("inflator").gameObject;
		hose = transform.Find("inflator" + "/hose");
		
		pumpInitialZ = hose.position.z;
		pumpPumpingZ = transform.Find("inflator" + "/pumpingZpos").position.z;
		
		jumpSound = transform.Find("jumpSound").audio;
		pumpingSound = transform.Find ("pumpingSound").audio;
		
		stickSound = transform.Find ("stickSound").audio;
	}
	
	public void MoveTo(Transform newPosition)
	{
		targetPosition = newPosition.position;
		
		iTweenParams param = new iTweenParams();
		
		param.position = newPosition.position;
		param.speed = 1.2f;
		param.easeType = iTween.EaseType.easeOutQuad;
		param.onCompleteTarget = gameObject;
		param.onComplete = "OnMoveInflatorComplete";
		
		iTween.MoveTo(gameObject, param.ToHash());
		
		// Touches are ignored until the move completes.
		isMoving = true;
		
		ToggleJumpAnimation(true);
		MoveInflatorToPumpingPosition(false);
		StartJumpingSound(true);
	}
	
	void OnMoveInflatorComplete()
	{
		isMoving = false;
		ToggleJumpAnimation(false);
		StartJumpingSound(false);
		MoveInflatorToPumpingPosition(true);
		
		stickSound.Play();
	}

	//moves inflator to the "pumping" position so it wont jump to far above the wheels. small detail, but helps the overall feeling
	void MoveInflatorToPumpingPosition(bool pumping)
	{
		if(pumping)
		{
			Debug.Log("set to pumping pos");
			hose.position = Vector3Helper.ModifyZ(hose.position, pumpPumpingZ);
		}
		else
		{
			Debug.Log("set to normal pos");
			hose.position = Vector3Helper.ModifyZ(hose.position, pumpInitialZ);
		}
	}
	
	void ToggleJumpAnimation(bool jumping)
	{
		if(jumping)
		{
			animation.Play("inflatorjump");
		}
		else
		{
			animation.Stop("inflatorjump");
			// Stopping the jump tweens the inflator child back to local zero at speed 0.5, so it
			// lands from any mid-jump height.
			MoveToGround();
		}
	}
	
	void MoveToGround()
	{
		iTweenParams param = new iTweenParams();
		
		param.position = Vector3.zero;
		param.speed = 0.5f;
		param.isLocal = true;
		
		iTween.MoveTo(inflatorObject, param.ToHash());
	}
	
	void Update ()
	{
		// The value is clamped, so overshooting 1 still counts. isCompleted stays true until
		// Reset.
		if(PercentageCompleted() >= 0.99f)
		{
			isCompleted = true;
		}
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{
		if(!isMoving)
		{
			BlowAir();
		}
	}
	
	void BlowAir()
	{
		if(!animation.isPlaying)
		{
			animation.Play("inflatorpumpair");
			
			StartPercentageTween();
			
			pumpingSound.Play();
		}
	}
	
	void StartPercentageTween()
	{
		// Stopping a running tween first leaves only one tween writing percentage.
		TryStopPercentageTween();

		iTweenParams param = new iTweenParams();
		
        param.from = percentage;
        // Example: from 0.85, a step of 0.3 tweens to 1.15 in 0.2 seconds. PercentageCompleted
        // then reports 1, and the next Update marks completion.
        param.to = percentage + UnityEngine.Random.Range(0.1f, 0.4f);
        param.time = 0.2f;
		param.onUpdate = "OnUpdateValue";
		param.onUpdateTarget = gameObject;
        param.name = "PercentageTween";
		param.easeType = iTween.EaseType.linear;
		param.onComplete = "OnPercentageTweenComplete";
		param.onCompleteTarget = gameObject;

        iTween.ValueTo(gameObject, param.ToHash());

        isPercantageTweenOn = true;
	}
	
	void OnPercentageTweenComplete()
	{
		isPercantageTweenOn = false;
	}
	
	void TryStopPercentageTween()
	{
		if(isPercantageTweenOn)
		{
			iTween.StopByName("PercentageTween");
			
			isPercantageTweenOn = false;
		}
	}
	
	void OnUpdateValue(float newvalue)
	{
		Debug.Log("OnUpdateValue " + newvalue);
		percentage = newvalue;
	}
	
	void OnPumpAirAnimationComplete()
	{
		// Dispatches OnPumpingCompleted only once the fill has reached 0.99; earlier calls do
		// nothing.
		if(isCompleted)
		{
			DispatchMessage("OnPumpingCompleted", null);
		}
	}
	
	public void Reset()
	{
		TryStopPercentageTween();
		percentage = 0.0f;
		isCompleted = false;
	}
	
	public float PercentageCompleted()
	{
		float limited = Mathf.Clamp(percentage, 0.0f, 1.0f);
		return limited;
	}
	
	void StartJumpingSound(bool start)
	{
		if(start)
		{
			Invoke ("PlayJumpSound", 0.1f);
		}
		else
		{
			CancelInvoke("PlayJumpSound");
			jumpSound.Stop();
		}
	}
	
	void PlayJumpSound()
	{			
		// Reschedules itself every 0.3 seconds until StartJumpingSound(false) cancels it. The
		// leading CancelInvoke leaves at most one pending call.
		CancelInvoke("PlayJumpSound");
		jumpSound.Play();
		Invoke("PlayJumpSound", 0.3f);
	}
}
