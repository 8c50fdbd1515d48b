/*
 * Runs the player's car: it tweens in to a start point, is then moved by a CustomPhysicDrag
 * component, and finally tweens off screen. A small state machine, set by the drag callbacks and
 * the tweens, chooses each FixedUpdate between a driving and a standby sound. While a drag lasts,
 * a coroutine loop adds small vertical bumps at random intervals. The drag's maximum power goes up
 * with repeated drags while moving, and drops back to its starting value whenever the car is slow.
 */
using UnityEngine;
using System.Collections;

public class Car : DispatchingMonoBehaviour {

	/// <summary>
	/// The state picks the sound in UpdateCurrentSound; None silences nothing by itself and only
	/// clears the current sound.
	/// </summary>
	enum CarState
	{
		None,
		InTween,
		Standby,
		Dragging, 
		Sliding
	};

	#region property

	private Game1Step1 gameStep;

	private OutOfScreenPrevention outOfScreenPrevention;

	public CustomPhysicDrag customphysicDrag;

	private Vector3 carStartPosition ;
	  	
	private Vector3 carDisappearPosition;

	private Transform carLeftLimit ;

	private Transform carRightLimit ;

	private float lowSpeedTooLongPeriod = 0.5f ; // if low speed is last for more than that period of time, start show anim
	private float lowSpeedStartedTime ;

	/// <summary>
	/// Value that the drag's maxPower falls back to whenever IsDrivingSlowly sees a horizontal
	/// speed under 0.5.
	/// </summary>
	private float initialMaxPower = 2.5f;

	private AudioSource drivingSound;
	private AudioSource standbySound;	
	private AudioSource currentSound;

	CarState state;
	
	#endregion property

	void Start () 
	{		
		gameStep = UnityObjectHelper.FindObjectByType<Game1Step1> ();
		outOfScreenPrevention = GetComponent<OutOfScreenPrevention> ();
		customphysicDrag = GetComponent<CustomPhysicDrag> ();

		drivingSound = this.transform.Find("drivingSound").audio;
		standbySound = this.transform.Find("standbySound").audio;

		currentSound = this.drivingSound;
		InitCarDrivingPosition ();

	}

	private void InitCarDrivingPosition()
	{
		this.carStartPosition = GameObject.Find ("carStart").transform.localPosition;

		this.carDisappearPosition = GameObject.Find ("carDisappearPosition").transform.localPosition;

		this.carLeftLimit = GameObject.Find ("CarLeftLimit").transform;
		this.carRightLimit = GameObject.Find ("CarRightLimit").transform;

		
	}

	void FixedUpdate()
	{
		UpdateCurrentSound();
		PlayCurrentSound();
	}

	/// <summary>
	/// The sound being left is stopped before the switch, because PlayCurrentSound only ever starts
	/// the current sound and never stops the other one.
	/// </summary>
	private void UpdateCurrentSound()
	{
		switch( this.state )
		{

		case CarState.Sliding:
			if( IsMoving() )
			{
				if( this.currentSound == this.standbySound )
				{
					this.currentSound.Stop();
				}

				this.currentSound = this.drivingSound;
			}
			else
			{
				if( this.currentSound == this.drivingSound )
				{
					this.currentSound.Stop();
				}

				this.currentSound = this.standbySound;
			}
			break;
		case CarState.Dragging:
			if( this.currentSound == this.standbySound )
			{
				this.currentSound.Stop();
			}
				
			this.currentSound = this.drivingSound;

			break;
		case CarState.InTween:
			if( this.currentSound == this.standbySound )
			{
				this.currentSound.Stop();
			}
			
			this.currentSound = this.drivingSound;
			break;

		case CarState.Standby:
			if( this.currentSound == this.drivingSound )
			{
				this.currentSound.Stop();
			}
			
			this.currentSound = this.standbySound;

			break;
		// DriveAway stops the playing sound itself before setting this state, since nothing is
		// stopped here.
		case CarState.None:
			this.currentSound = null;
			break;
		}
	}

	private void PlayCurrentSound()
	{
		if( this.currentSound != null )
		{
			// This runs every physics step, so Play is called only when the sound is idle, which
			// keeps the loop from restarting.
			if( !this.currentSound.isPlaying )
			{
				this.currentSound.Play();
			}

		}
	}

	private void OnDragStart()
	{

		// A drag that starts while the car moves at 0.5 or faster adds 0.5 to maxPower, capped at
		// 5. Starting from 2.5, three such drags give 3.0, 3.5 and then 4.0.
		if( ! IsDrivingSlowly() )
		{
			IncreasePhyisicMaxPower();
		}

		// Started by name so that OnDragEnd can stop it with StopCoroutine by the same name.
		StartCoroutine("StartBumpLoop");

		this.state = CarState.Dragging;
	}

	private void OnDragEnd()
	{
		StopCoroutine("StartBumpLoop");
		this.state = CarState.Sliding;
	}
	
	void LateUpdate() 
	{
	}
	
	#region car movement
	
	public void StopCar()
	{
		rigidbody.velocity = Vector3.zero;
		
	}
	
	public bool IsMoving()
	{
		bool isMoving = false ;
		
		float speed = Mathf.Abs(rigidbody.velocity.x);
		
		// Only horizontal speed counts, and the threshold is 0.1 rather than the 0.5 used for
		// slowness, so a speed of 0.3 counts as both moving and slow.
		if( speed > 0.1 )
		{
			isMoving = true;
			
		}
		
		return isMoving;
	}

	private float GetSpeed()
	{		
		float speed = Mathf.Abs(rigidbody.velocity.x);
		return speed ;
	}
	
	public void EnableCar()
	{
		ToggleCar( true );
	}

	public void DisableCar()
	{
		ToggleCar( false );
	}
	
	private void ToggleCar( bool isEnabled )
	{
		this.outOfScreenPrevention.isAutomatic = isEnabled ;
		
		// Disabling also ends any drag in progress and zeroes the velocity, so the car stays where
		// it is.
		collider.enabled = isEnabled;
		
		if( !isEnabled)
		{
			this.customphysicDrag.StopDragging();
			rigidbody.velocity = Vector3.zero;

		}
	}
	
	#endregion car movement
	
	#region Car Driving
	public void DriveToStart()
	{
		iTweenParams param = new iTweenParams();
		
		param.position  = this.carStartPosition;
		param.isLocal   = true;
		param.speed = 1.25f;
		param.easeType  = iTween.EaseType.easeOutBack;
		param.onComplete   = "OnCarReachStart";
		param.onCompleteTarget  = this.gameObject; 

		iTween.MoveTo( this.gameObject , param.ToHash() );

		// InTween keeps the driving sound on until the tween's OnCarReachStart callback switches
		// to Standby.
		this.state = CarState.InTween;

	}
	
	private void OnCarReachStart()
	{
		this.state = CarState.Standby;
		// Listeners such as Game1Step1 receive this message and enable the car.
		DispatchMessage("OnCarReachStart", null );
	}

	public void DriveAway()
	{
		this.currentSound.Stop();

		// With the right limit's collider off, that limit no longer collides with the car on its
		// way to the disappear position.
		this.carRightLimit.collider.enabled  = false ;

		iTweenParams param = new iTweenParams();

		param.position = this.carDisappearPosition;
		param.isLocal = true;
		param.speed = 1.25f;
		param.easeType = iTween.EaseType.easeOutQuad;		

		iTween.MoveTo(this.gameObject, param.ToHash());

		this.state = CarState.None;
	}

	/// <summary>
	/// The start of the slow period is reset on every call made while the car is fast, so the
	/// method has to be polled regularly. For example, slow since 10.0 s and polled at 10.6 s gives
	/// 0.6 &gt; 0.5, which returns true.
	/// </summary>
	public bool IsDrivingSlowlyForAWhile()
	{
		bool isSlow = false ;

		if( IsDrivingSlowly() )
		{
			float time = Time.time - this.lowSpeedStartedTime ;
			if( time > lowSpeedTooLongPeriod )
			{
				isSlow = true ;
			}
		}
		else
		{
			this.lowSpeedStartedTime	= Time.time;
		}

		return isSlow;
	}

	public void ResetLowSpeedStartedTime()
	{
		this.lowSpeedStartedTime	= Time.time;
	}

	private bool IsDrivingSlowly()
	{
		bool isSlow = false ;

		if(Mathf.Abs (rigidbody.velocity.x) < 0.5f )
		{
			isSlow = true ;
			// Side effect: every slowness check also puts maxPower back to its starting value.
			customphysicDrag.maxPower = initialMaxPower;
		}

		return isSlow ;
	}

	private void IncreasePhyisicMaxPower()
	{
		if(this.customphysicDrag.maxPower < 5.0f)
		{
			this.customphysicDrag.maxPower += 0.5f;
		}
		else
		{
			this.customphysicDrag.maxPower = 5.0f ;
		}


	}

	/// <summary>
	/// Steps the angle by limit/15 up to 1.5π, which takes 15 frames, and each frame offsets y by
	/// sin(angle)·0.001. The original y is then restored, so no drift remains.
	/// </summary>
	IEnumerator ApplyBump()
	{
		float rad = 0;
		float limit = 2.0f * Mathf.PI * 0.75f;
		float initialY = transform.position.y;

		while (rad < limit) {
			rad += limit / 15;
			transform.position = transform.position + new Vector3 (0, Mathf.Sin (rad) * 0.001f, 0);

			yield return null;
		}

		transform.position = transform.position.ModifyY(initialY);
	}

	/// <summary>
	/// The loop never ends by itself; only OnDragEnd stops it. Slowness is sampled after each
	/// random 0.5–1 s wait, and a bump is started only while the car is not slow.
	/// </summary>
	IEnumerator StartBumpLoop()
	{
		bool stop = false;
		bool isSlow = IsDrivingSlowly();
		while (!stop) {
			if(!isSlow)
			{
				StartCoroutine("ApplyBump");
			}
			
			float waitTime = Random.Range(0.5f,1.0f);
			
			yield return new WaitForSeconds( waitTime);
			
			isSlow = IsDrivingSlowly();
		}
	}
	
	#endregion car driving
}
