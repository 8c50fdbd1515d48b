/*
 * Flies one aircraft through a per-physics-step state machine. In automatic states it moves
 * straight along a heading; in manual state it follows a point list handed to StartFollowing. When
 * a terminal of the same type connects, the terminal's guide line goes to the path line and speed
 * doubles. Running out of points then lands the aircraft, which dispatches "OnAircraftLanded",
 * fades its sprites with an iTween value tween and destroys itself. A short raycast along the
 * heading finds invisible walls, which cancel the approach and steer toward the scene object
 * "RotationTarget". Initialize must run before any flight method, since it caches child
 * components, sounds and listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Aircraft : DispatchingMonoBehaviour
{
	
	/// <summary>
	/// The list given to StartFollowing is stored by reference, not copied, and FlyTo removes
	/// reached points from its front.
	/// </summary>
	List<Vector3> path;
	public AircraftType aircraftType;
	/// <summary>
	/// Unit heading in the XY plane: FlyAutomatic moves along it and DoRayCast casts along it. It
	/// stays zero, so automatic flight does not move, until RotateTo or RotateInstant sets it.
	/// </summary>
	private Vector3 direction;
	public float aircraftSpeed = 0.5f;
	/// <summary>
	/// Captured in Initialize so EvadeWalls can undo the doubling done in OnTerminalConnected.
	/// </summary>
	private float originalSpeed;
	private float rotationSpeed = 5f;
	/// <summary>
	/// A path point counts as reached once the aircraft is closer than this.
	/// </summary>
	private float arrivalDistance = 0.01f;
	private float spriteAlphaValue = 1f;
	private float fadeoutvalue = 0.02f;
	private AircraftPathLine pathLine;
	private AircraftCollider thisAircraftCollider;
	private tk2dSprite airplanesprite;
	private List<tk2dAnimatedSprite> propelloranimations;
	private List<tk2dPropertyAnimator> propertyanimators;
	private bool isFlyingIntoTerminal;
	private bool isInitialized;
	private bool isSelected;
	/// <summary>
	/// Set when landing begins; it blocks repeated terminal collisions and wall evasion from then
	/// on.
	/// </summary>
	private bool isBusy;
	public AirplaneState currentAirplaneState;
	private Transform rotationTarget;
	private tk2dSprite sprite;
	private Transform spriteContainer;
	private ParticleSystem smokeTrailEmitter;
	private Terminal connectedTerminal;
	private AircraftAnimal aircraftAnimal;
	private AudioSource landingSound;
	private AudioSource flyingSound;
	private AudioSource onClickSound;
	
	public enum AirplaneState
	{
		Idle, FlyingManual, FlyingAutomatic, FlyingIntro, AtTerminal, FadingOut, Inactive
	}
	
	void Start ()
	{
		Initialize();
	}
	
	public void Initialize()
	{
		// Start and StartFlyIntro both call this, so the flag keeps the setup from running twice.
		if (!isInitialized)
		{
			if (transform.Find("SmokeTrail"))
			{
				smokeTrailEmitter = transform.Find("SmokeTrail").GetComponent<ParticleSystem>();
				smokeTrailEmitter.Play();
			}			
			spriteContainer = transform.Find("Sprites");
			propelloranimations = new List<tk2dAnimatedSprite>(spriteContainer.Find("PropellorAnimations").GetComponentsInChildren<tk2dAnimatedSprite>());
			sprite = spriteContainer.GetComponentInChildren<tk2dSprite>();
			propertyanimators = new List<tk2dPropertyAnimator>(spriteContainer.GetComponentsInChildren<tk2dPropertyAnimator>());
			rotationTarget = GameObject.Find("RotationTarget").transform;
			airplanesprite = GetComponentInChildren<tk2dSprite>();
			thisAircraftCollider = GetComponentInChildren<AircraftCollider>();
			// Registers this game object with the child collider's dispatcher, and below with the
			// animal's, so their messages reach this component.
			thisAircraftCollider.AddEventListener(gameObject);
			pathLine = GetComponent<AircraftPathLine>();			
			Enable();
			aircraftAnimal = spriteContainer.GetComponentInChildren<AircraftAnimal>();
			aircraftAnimal.AddEventListener(gameObject);
			aircraftAnimal.Initialize();
			isBusy = false;
			isInitialized = true;
			originalSpeed = aircraftSpeed;
			landingSound = transform.Find("LandingSound").GetComponent<AudioSource>();
			flyingSound = transform.Find("FlyingSound").GetComponent<AudioSource>();
			onClickSound = transform.Find("OnClickSound").GetComponent<AudioSource>();
			flyingSound.Play();
		}
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{		
		// Touching during a terminal approach plays no sound and highlights nothing, but still
		// marks the aircraft selected.
		if (!isFlyingIntoTerminal)
		{
			onClickSound.Play();
			// Looks up the terminal whose type equals this aircraft's type; List.Find yields null
			// when none matches.
			Terminal matchingTerminal = UnityObjectHelper.FindObjectByType<Minigame5Step1>().GetTerminals().Find(terminal => terminal.aircraftType == aircraftType);
			matchingTerminal.HighLight();
		}
		isSelected = true;
	}
	
	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		Terminal matchingTerminal = UnityObjectHelper.FindObjectByType<Minigame5Step1>().GetTerminals().Find(terminal => terminal.aircraftType == aircraftType);
		matchingTerminal.StopHighLight();
	}
	
	void FixedUpdate()
	{
		// FlyingIntro moves straight with no wall check; FlyingAutomatic also checks walls first;
		// every other state leaves the aircraft still.
		switch(currentAirplaneState)
		{
			case AirplaneState.FlyingIntro:
				FlyAutomatic();
				break;
			case AirplaneState.FlyingAutomatic:
				EvadeWalls();
				FlyAutomatic();
				break;
			case AirplaneState.FlyingManual:
				FlyManual();
				break;
		} 
	}
	
	void FlyAutomatic()
	{
		// Only x and y change and z is kept. Example: direction (1,0), speed 0.5 and deltaTime
		// 0.02 move x by 0.01 per step.
		transform.position = transform.position.ModifyXY(transform.position.x + direction.x * aircraftSpeed * Time.deltaTime, transform.position.y + direction.y * aircraftSpeed * Time.deltaTime);
	}
	
	void FlyManual()
	{		
		if (path.Count > 0)
		{
			Vector3 nextPlace = path[0];
			nextPlace.z = transform.position.z;
			FlyTo(nextPlace);
			RotateTo(nextPlace);
		}
		else
		{
			// An empty path ends the flight: after a terminal connection it lands, otherwise the
			// line is cleared and the aircraft keeps flying along its last heading.
			if (isFlyingIntoTerminal)
			{
				SwitchState(AirplaneState.AtTerminal);
				OnLandedAtTerminal();
			}
			else
			{
				pathLine.ClearPath();
				SwitchState(AirplaneState.FlyingAutomatic);
			}
		}
		// Redraws the remaining points every step, so the line shrinks as points are consumed.
		DrawPath();
	}
	
	void DrawPath()
	{
		if (path != null)
		{
			// Copies the list so inserting the current position affects only the drawn line, which
			// then starts at the aircraft.
			List<Vector3> linePath = new List<Vector3>(path);
			linePath.Insert(0, transform.position);
			pathLine.DrawPoints(linePath);
		}
	}
	
 	void FlyTo(Vector3 destination)
	{
		// A reached point is removed in a step that does not move, so each point costs one
		// motionless step.
		if (Vector3.Distance(destination, transform.position) < arrivalDistance)
		{
			path.RemoveAt(0);
		}
		else
		{
			// MoveTowards stops exactly on the destination rather than overshooting it.
			Vector3 newPosition = Vector3.MoveTowards(transform.position, destination, aircraftSpeed * Time.deltaTime);
			transform.position = newPosition;
		}
	}
	
	void RotateTo(Vector3 destination)
	{
		Vector3 lookToVector = destination - transform.position;
		lookToVector.Normalize();
		// The Slerp fraction is deltaTime times rotationSpeed, for example 0.02 × 5 = 0.1, so the
		// heading turns a tenth of the way toward the target each step.
		Vector3 rotVectorValue = Vector3.Slerp(direction, lookToVector, Time.deltaTime * rotationSpeed);
		float angle = Mathf.Atan2(rotVectorValue.y, rotVectorValue.x) * Mathf.Rad2Deg;
		Vector3 directionValue = new Vector3(rotVectorValue.x, rotVectorValue.y, 0);
		// Builds the rotation from the current orientation to the target angle. The extra -90
		// accounts for the nose pointing along local up, while Atan2 measures from the x axis: a
		// heading of (0,1) gives angle 90 and, from rotation 0, a turn of 0.
		Quaternion relativeRotation = Quaternion.Inverse(transform.rotation) * Quaternion.Euler(new Vector3(0, 0, angle));
		transform.Rotate(new Vector3(relativeRotation.eulerAngles.x, relativeRotation.eulerAngles.y, relativeRotation.eulerAngles.z - 90));
		direction = directionValue;
	}
	
	void RotateInstant(Vector3 destination)
	{
		Vector3 lookToVector = destination - transform.position;
		lookToVector.Normalize();		
		Vector3 directionValue = new Vector3(lookToVector.x, lookToVector.y, 0);
		// Snaps the nose straight at the target with no smoothing.
		transform.up = directionValue;
		direction = directionValue;
	}
	
	public void StartFollowing (List<Vector3> points)
	{
		path = points;
		SwitchState(AirplaneState.FlyingManual);
	}
	
	public void OnFlyIntroEnd ()
	{
		if (currentAirplaneState == AirplaneState.FlyingIntro)
		{
			SwitchState(AirplaneState.FlyingAutomatic);
		}
	}
	
	public void StartFlyIntro(Vector3 flyDestination)
	{
		// The heading is aimed at the destination, but the state set is FlyingAutomatic, so wall
		// checks apply from the start.
		Initialize();
		flyDestination.z = transform.position.z;
		RotateInstant(flyDestination);
		SwitchState(AirplaneState.FlyingAutomatic);
	}
	
	public void OnTerminalCollide (Terminal terminal)
	{
		// Only a collision with the matching terminal, during an approach and before landing has
		// begun, counts.
		if (!isBusy && terminal.aircraftType == aircraftType && isFlyingIntoTerminal)
		{
			if (smokeTrailEmitter)
			{
				smokeTrailEmitter.Stop();
			}
			flyingSound.Stop();
			landingSound.Play();
			connectedTerminal = terminal;
			propelloranimations.ForEach(anim => anim.Play("onland"));
			ChangeSpritesZposition(0.0095f);
			ScaleDown();
			isBusy = true;
		}
	}
	
	public void OnTerminalConnected (Terminal terminal)
	{
		if (terminal.aircraftType == aircraftType)
		{
			pathLine.TurnOnDrawOnly();
			isFlyingIntoTerminal = true;
			AppendLinesOfTerminalToPath(terminal);
			aircraftAnimal.ShowHappyAnimalForPeriod(2f);
			// Restored to originalSpeed when a wall cancels the approach.
			aircraftSpeed *= 2;
			pathLine.ColorLineGreen();
		}
	}
	
	void OnLandedAtTerminal ()
	{
		// Disable also clears isInitialized besides turning off both colliders.
		Disable();
		pathLine.ClearPath();
		// Dispatched before the fade starts, while the object still exists.
		DispatchMessage("OnAircraftLanded", this);						
		if (smokeTrailEmitter)
		{
			smokeTrailEmitter.Clear();
		}		
		SwitchState(AirplaneState.FadingOut);
		// The tween calls UpdateAlphaOnSprites on every update and OnFadeOutComplete at the end,
		// which destroys the aircraft.
		FadeOut();
		connectedTerminal.ShowSparks();
	}
	
	void Enable ()
	{
		collider.enabled = true;
		thisAircraftCollider.collider.enabled = true;
	}
	
	void Disable ()
	{
		collider.enabled = false;
		thisAircraftCollider.collider.enabled = false;
		isInitialized = false;
	}
	
	public void SwitchState (AirplaneState apstate)
	{
		currentAirplaneState = apstate;
	}
	
	void EvadeWalls ()
	{
		if (!isBusy)
		{
			GameObject collidedObject = DoRayCast(0.4f);
			if (collidedObject)
			{
				InvisibleWall invisibleWall = collidedObject.GetComponent<InvisibleWall>();
				if (invisibleWall)
				{
					isFlyingIntoTerminal = false;
					aircraftSpeed = originalSpeed;
					pathLine.TurnOffDrawOnly();
					isSelected = false;
					TurnAround();
				}
			}
		}
	}
	
	public void TurnAround ()
	{
		RotateTo(rotationTarget.position);
		pathLine.ClearPath();
		SwitchState(AirplaneState.FlyingAutomatic);
	}
	
	/// <summary>
	/// Returns the object hit within distance along the heading, or null; EvadeWalls uses 0.4
	/// units.
	/// </summary>
	GameObject DoRayCast (float distance)
	{
		GameObject objectToReturn = null;
		Debug.DrawRay(transform.position, direction, Color.red);
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(transform.position, direction, out hit, distance);
		if (hit.transform)
		{
			objectToReturn = hit.transform.gameObject;
		}
		return objectToReturn;
	}
	
	public void UnSelect ()
	{
		isSelected = false;
	}
	
	public bool IsSelected ()
	{
		return isSelected;
	}
	
	public void ChangeSpritesZposition (float targetZposition)
	{
		spriteContainer.position = spriteContainer.position.ModifyZ(targetZposition);
	}
	
	void ScaleDown ()
	{
		iTweenParams itp = new iTweenParams();
		itp.scale = new Vector3(0.7f, 0.7f, 1f);
		itp.time = 0.5f;
		iTween.ScaleTo(spriteContainer.gameObject, itp.ToHash());
	}
	
	tk2dSprite GetSprite ()
	{
		return sprite;
	}
	
	void FadeOut ()
	{		
		Hashtable ht = new Hashtable();
		// Starts from the current alpha, which is 1 unless a fade already changed it.
		ht.Add("from", spriteAlphaValue);
		ht.Add("to", 0f);
		ht.Add("oncompletetarget", gameObject);
		ht.Add("oncomplete", "OnFadeOutComplete");
		ht.Add("onupdate", "UpdateAlphaOnSprites");
		iTween.ValueTo(gameObject, ht);
	}
	
	void UpdateAlphaOnSprites (float value)
	{
		// The alpha follows the tweened value, from its start value down to zero.
		spriteAlphaValue = value;
		// Writes the alpha into the color of every property animator under the sprite container.
		propertyanimators.ForEach(prop => prop.color.a = spriteAlphaValue);
	}
	
	void OnFadeOutComplete ()
	{
		SwitchState(AirplaneState.Inactive);
		Object.Destroy(gameObject);
	}
	
	public void OnAnimalHappy ()
	{
		AnimationHelper.SetToPercentageAndPlay(animation, 0);
	}
	
	public void OnHappyAnimationComplete ()
	{
		AnimationHelper.SetToPercentage(animation, 0);
	}
	
	public void PauseAnimation ()
	{
		AnimationHelper.SetPlaySpeed(animation, 0);
		// Freezes the animation for 0.1 seconds, after which ResumeAnimation restores normal
		// speed.
		Invoke("ResumeAnimation", 0.1f);
	}
	
	void ResumeAnimation ()
	{
		AnimationHelper.SetPlaySpeed(animation, 1);
	}
	
	void AppendLinesOfTerminalToPath (Terminal terminal)
	{
		// The guide line has three points when the terminal defines a middle point, and two
		// otherwise.
		if (terminal.HasMiddlePoint())
		{
			pathLine.AppendCustomLine(terminal.GetStartPoint(), terminal.GetMiddlePoint(), terminal.GetEndPoint());
		}
		else
		{
			pathLine.AppendCustomLine(terminal.GetStartPoint(), terminal.GetEndPoint());
		}
	}
}
