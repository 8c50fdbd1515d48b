/*
 * Controls the washing robot. Start wires the drag listeners, the hand's drag and the sponge to
 * this object, and leaves the robot at frame zero without control. AnimateIn drives it in,
 * OnAnimatedIn reports OnWashingRobotArrived, and EnableControlling(true) then allows dragging.
 * Body or hand drags turn on sponge washing, particles, the antenna clip and looping sounds, and
 * ending a drag turns them off. Meanwhile each OnSpongeWashing is passed on as OnSpongeWash, so
 * the step can cut dirt at GetBubbleCastPosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class WashingRobot : DispatchingMonoBehaviour
{
	public Transform handBounds;
	public Transform bubbleCastPoint;
	
	Transform washinghand;
	bool keepHandInBounds;
	Bounds bounds;
	
	List<PhysicDrag> draggers;
	
	WashingSponge sponge;
	
	RobotKeepInBounds robotBounds;
	
	List<RobotArmPart> robotArms;
	
	WashingParticles washParticles;
	
	AudioSource cleaningSound;
	AudioSource drivingSound;
	
	bool playCleaningSound;
	bool playDrivingSound;

	void Start ()
	{
		robotBounds = GetComponentInChildren<RobotKeepInBounds>();
		robotBounds.enabled = false;
		
		GetComponentInChildren<RobotHandDragListener>().AddEventListener(gameObject);
		GetComponentInChildren<RobotBodyDragListener>().AddEventListener(gameObject);
		
		washinghand = transform.Find("robot" + "/hands" + "/" + "hand");
		washinghand.GetComponent<PhysicDrag>().AddEventListener(gameObject);
		
		sponge = UnityObjectHelper.FindObjectByType<WashingSponge>();
		sponge.AddEventListener (gameObject);
		sponge.EnableWashing(false);
		
		draggers = new List<PhysicDrag>(GetComponentsInChildren<PhysicDrag>());
		robotArms = new List<RobotArmPart>(GetComponentsInChildren<RobotArmPart>());
		
		washParticles = GetComponentInChildren<WashingParticles>();
		
		cleaningSound = transform.Find("cleaningSound").audio;
		drivingSound = transform.Find("drivingSound").audio;

		AnimationHelper.SetToPercentage(animation, 0);

		// This runs last because it uses draggers, robotArms and robotBounds, which must already
		// be filled in.
		EnableControlling(false);
	}
	
	void Update ()
	{
		// While a flag is set, its sound is replayed whenever it has ended, so it keeps sounding
		// until the matching Stop method clears the flag.
		if(playCleaningSound)
		{
			PlayCleaningSound();
		}
		
		if(playDrivingSound)
		{
			PlayDrivingSound();
		}
	}
	
	void FixedUpdate()
	{
		if(keepHandInBounds)
		{
			// Clamps the hand to the handBounds collider box on each physics step. Example: with
			// box x from -2 to 2, a hand at 2.5 is set to 2. y is clamped the same way, and z is
			// left as it is.
			Bounds handLimits = handBounds.collider.bounds;
			
			Vector3 newPosition = washinghand.transform.position;
			
			if(washinghand.transform.position.x >= handLimits.max.x)
			{
				newPosition.x = handLimits.max.x;
			}
			else if(washinghand.transform.position.x <= handLimits.min.x)
			{
			 	newPosition.x = handLimits.min.x;
			}
			
			if(washinghand.transform.position.y < handLimits.min.y)
			{
				newPosition.y = handLimits.min.y;
			}
			else if(washinghand.transform.position.y > handLimits.max.y)
			{
				newPosition.y = handLimits.max.y;
			}
			
			washinghand.transform.position = newPosition;
		}
	}
	
	public void AnimateIn()
	{
		AnimationHelper.SetToPercentageAndPlay(animation, 0);
		
		PlayRobotShakeAnimation(true);
		
		PlayDrivingSound();
	}
	
	void OnAnimatedIn()
	{
		DispatchMessage ("OnWashingRobotArrived", null);
		
		ToggleArmsKinematic(true);
		
		PlayRobotShakeAnimation(false);
	}
	
	void OnDragginRobotBody()
	{
		sponge.EnableWashing(true);

		// Body dragging keeps the arms kinematic and adds the shake clip and the driving sound.
		ToggleArmsKinematic(true);

		washParticles.PlayParticles(true);
		PlayAntennaAnimation(true);
		PlayRobotShakeAnimation(true);
		
		playCleaningSound = true;
		playDrivingSound = true;
	}
	
	void OnDragginRobotBodyEnd()
	{
		sponge.EnableWashing(false);

		ToggleArmsKinematic(true);

		washParticles.PlayParticles(false);
		PlayAntennaAnimation(false);
		PlayRobotShakeAnimation(false);
		
		StopCleaningSound();
		StopDrivingSound();
	}
	
	void OnDragginRobotHand()
	{
		sponge.EnableWashing(true);
		
		// Only hand dragging makes the arms non-kinematic; every drag end makes them kinematic
		// again.
		ToggleArmsKinematic(false);

		washParticles.PlayParticles(true);
		PlayAntennaAnimation(true);
		
		playCleaningSound = true;
	}
	
	void OnDragginRobotHandEnd()
	{
		sponge.EnableWashing(false);
		
		ToggleArmsKinematic(true);

		PlayAntennaAnimation(false);
		washParticles.PlayParticles(false);
		
		StopCleaningSound();
	}
	
	void OnSpongeWashing()
	{
		DispatchMessage("OnSpongeWash", this);
	}
	
	public void EnableControlling(bool enable)
	{
		foreach(PhysicDrag drag in draggers)
		{	
			drag.enabled = enable;
		}
		
		// Arms are kinematic whenever control is off. Hand clamping and the body's x bounds switch
		// along with control.
		ToggleArmsKinematic(!enable);
		
		keepHandInBounds = enable;
		
		robotBounds.enabled = enable;
	}
	
	public void ToggleArmsKinematic(bool enable)
	{
		robotArms.ForEach(delegate(RobotArmPart arm) 
		{
			arm.rigidbody.isKinematic = enable;
		});
	}
	
	public Vector3 GetBubbleCastPosition()
	{
		return bubbleCastPoint.position;
	}
	
	public void MoveOut()
	{
		iTweenParams param = new iTweenParams();
		
		// Tweens the robot 3 units toward negative x at speed 2 with a cubic ease-in. The driving
		// sound plays once, without setting the loop flag.
		param.amount = new Vector3(-3.0F, 0, 0);
		param.speed = 2.0F;
		param.easeType = iTween.EaseType.easeInCubic;
		
		iTween.MoveBy(gameObject, param.ToHash());
		
		PlayDrivingSound();
	}
	
	void PlayAntennaAnimation(bool play)
	{
		if(play)
		{
			animation.Play("robotantenna");
		}
		else
		{
			animation.Stop("robotantenna");
		}
	}
	
	void PlayRobotShakeAnimation(bool play)
	{
		
		if(play)
		{
			// The shake clip lives on the robot child, while this object's own animation holds the
			// drive-in and antenna clips.
			transform.Find("robot").animation.Play("robotshake");
		}
		else
		{
			transform.Find("robot").animation.Stop("robotshake");
		}
		
	}
	
	void PlayCleaningSound()
	{
		if(!cleaningSound.isPlaying)
		{
			cleaningSound.Play();
		}
	}
	
	void PlayDrivingSound()
	{
		if(!drivingSound.isPlaying)
		{
			drivingSound.Play();
		}
	}
	
	void StopCleaningSound()
	{
		cleaningSound.Stop();
		
		// Clearing the flag stops Update from restarting the sound on the next frame.
		playCleaningSound = false;
	}
	
	void StopDrivingSound()
	{
		drivingSound.Stop();
		
		playDrivingSound = false;
	}
}
