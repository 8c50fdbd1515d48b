/*
 * Runs a draggable luggage conveyor that starts switched off and undraggable. A colliding
 * LuggageDelivery is adopted once, stripped of physics and dragging, and moved by two chained
 * tweens to the start point. It is then moved to the end point while shrinking, and handed to
 * LuggageAirplane. Shaking repeats through InvokeRepeating. A drag or a bag arriving cancels it.
 * After ShakeEachXSeconds has been called once, every drag end restarts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuggageTrack : MonoBehaviour
{	
	LuggageAirplane luggageAirplane;
	Transform trackBags;
	Transform trackEntrance;
	/// <summary>
	/// Set only in ShakeEachXSeconds and never cleared in this class.
	/// </summary>
	bool hasToShake;

	Transform trackStartPoint;
	Transform trackEndPoint;
	LuggageTrackBelt luggageTrackBelt;
	/// <summary>
	/// Bags currently travelling along the belt; a bag is removed at the end point and can then be
	/// accepted again.
	/// </summary>
	List<LuggageDelivery> possessedBags = new List<LuggageDelivery>();

	CustomPhysicDrag customPhysicDrag;
	OutOfScreenPrevention outOfScreenPrevention;
	AudioSource dragSound;

	// Use this for initialization
	void Start ()
	{
		luggageAirplane = UnityObjectHelper.FindObjectByType<LuggageAirplane> ();
		luggageTrackBelt = GetComponentInChildren<LuggageTrackBelt> ();
		trackBags = transform.FindChild ("Bags");
		trackEntrance = transform.FindChild ("TrackEntrance");
		trackEntrance.GetComponent<ColliderEventListener>().AddEventListener(gameObject);
		trackStartPoint = transform.FindChild ("TrackPoints/StartPoint");
		trackEndPoint = transform.FindChild ("TrackPoints/EndPoint");
		customPhysicDrag = GetComponent<CustomPhysicDrag> ();
		outOfScreenPrevention = GetComponent<OutOfScreenPrevention> ();
		dragSound = transform.Find ("dragSound").audio;
		// The track begins off and undraggable until TurnOnTrack and EnableTrackDragging are
		// called.
		TurnOffTrack ();
		DisableTrackDragging ();

	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
	}
	public void TurnOnTrack()
	{
		luggageTrackBelt.TurnBeltOn();
		ToggleTrackEntrance(true);
		
	}
	public void ShakeEachXSeconds(float seconds)
	{
		// Cancelling first keeps repeated calls from stacking several InvokeRepeating schedules,
		// which would shake more than once per interval.
		CancelShake ();
		// The first shake comes after 1.5 seconds, then one every seconds.
		InvokeRepeating ("Shake",1.5f, seconds);
		hasToShake = true;
	}
	public void TurnOffTrack()
	{
		luggageTrackBelt.TurnBeltOff();
		ToggleTrackEntrance(false);
		
	}
	void ToggleTrackEntrance(bool isEnabled)
	{
		trackEntrance.collider.enabled = isEnabled;
	}
	void OnCollisionEnter(Collision c)
	{
		LuggageDelivery luggageDelivery = c.gameObject.GetComponent<LuggageDelivery> ();
		if(luggageDelivery != null)
		{
			PutLuggageOnTrack(luggageDelivery);
			// A delivered bag stops the shaking, but hasToShake stays true.
			CancelShake(); 
		}
	}
	void PutLuggageOnTrack(LuggageDelivery luggageDelivery)
	{
		// A bag that collides again while already travelling is ignored.
		if(!possessedBags.Contains(luggageDelivery))
		{
			possessedBags.Add(luggageDelivery);
			luggageDelivery.DisableLuggagePhysics();
			luggageDelivery.DisableLuggageDragging();
			luggageDelivery.PlayDropBeltSound(0f);
			luggageDelivery.transform.parent = trackBags;			
			MoveLuggageToStartPoint(luggageDelivery);
		}
	}
	void MoveLuggageToStartPoint (LuggageDelivery luggageDelivery)
	{
		// Snapping z to the start point's depth first means the tween only travels in x and y.
		luggageDelivery.transform.position = Vector3Helper.ModifyZ(luggageDelivery.transform.position,trackStartPoint.position.z);
		iTweenParams tweenParams = new iTweenParams ();
		tweenParams.position = trackStartPoint.position;
		tweenParams.speed = 2f;
		tweenParams.easeType = iTween.EaseType.linear;
		tweenParams.onComplete = "OnLuggageAtTrackStartPoint";
		tweenParams.onCompleteTarget = gameObject;
		Hashtable hashTableParams = tweenParams.ToHash ();
		// iTween passes oncompleteparams to the onComplete method, so each callback knows which
		// bag arrived even when several travel at once.
		hashTableParams.Add ("oncompleteparams", luggageDelivery);
		iTween.MoveTo (luggageDelivery.gameObject, hashTableParams);		
	}
	void OnLuggageAtTrackStartPoint (LuggageDelivery luggageDelivery)
	{
		MoveLuggageToEndPoint (luggageDelivery);
	}
	void MoveLuggageToEndPoint (LuggageDelivery luggageDelivery)
	{
		iTweenParams scaleTweenParams = new iTweenParams ();
		// Scaling and moving both take 5 seconds, linear, so the bag reaches 0.35 scale exactly as
		// it reaches the end point.
		scaleTweenParams.scale = new Vector3 (0.35f, 0.35f, 1);
		scaleTweenParams.time = 5f;
		scaleTweenParams.easeType = iTween.EaseType.linear;
		iTween.ScaleTo (luggageDelivery.gameObject, scaleTweenParams.ToHash ());
		iTweenParams moveTweenParams = new iTweenParams ();
		moveTweenParams.position = trackEndPoint.position;
		moveTweenParams.time = 5f;
		moveTweenParams.easeType = iTween.EaseType.linear;
		moveTweenParams.onComplete = "OnLuggageAtTrackEndPoint";
		moveTweenParams.onCompleteTarget = gameObject;
		Hashtable hashTableParams = moveTweenParams.ToHash ();
		hashTableParams.Add ("oncompleteparams", luggageDelivery);
		iTween.MoveTo (luggageDelivery.gameObject, hashTableParams);		
	}
	void OnLuggageAtTrackEndPoint(LuggageDelivery luggageDelivery)
	{
		possessedBags.Remove (luggageDelivery);
		luggageAirplane.AddLuggage (luggageDelivery);
		luggageDelivery.PlayDropCabinetSound (0f);
	}
	public void EnableTrackDragging()
	{
		ToggleTrackDragging (true);
	}
	public void DisableTrackDragging()
	{
		ToggleTrackDragging (false);
	}
	void ToggleTrackDragging(bool isEnabled)
	{
		customPhysicDrag.enabled = isEnabled;
		outOfScreenPrevention.isAutomatic = isEnabled;
		// With dragging off, the rigidbody is kinematic, so physics forces do not move the track.
		rigidbody.isKinematic = !isEnabled;
	}
	void OnDrag()
	{
		CancelShake ();
		// The check keeps the sound from restarting on every drag call.
		if (!dragSound.isPlaying) 
		{
			PlayDragSound ();
		}
	}
	void OnDragEnd()
	{
		dragSound.Stop ();
		if(hasToShake)
		{
			// The restart always uses 3 seconds, not the interval first passed to
			// ShakeEachXSeconds.
			ShakeEachXSeconds(3f);
		}
	}
	public void PlayDragSound()
	{
		dragSound.Play ();
	}
	public void Shake ()
	{
		iTweenParams tweenParams = new iTweenParams();
		tweenParams.amount = new Vector3(1f, 1f, 3f);
		tweenParams.time = 0.5f;
		iTween.ShakeRotation(gameObject, tweenParams.ToHash());
	}
	public void CancelShake ()
	{
		CancelInvoke ("Shake");

	}
}
