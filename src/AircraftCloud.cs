/*
 * Moves the cloud toward moveToPoint's x at constant speed, keeping its y and z. When iTween
 * completes, Reset jumps it back to startPoint's x and starts again, looping forever.
 */
using UnityEngine;

public class AircraftCloud : MonoBehaviour
{
	
	public Transform moveToPoint;
	public Transform startPoint;
	// Use this for initialization
	void Start ()
	{		
		Move ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	void Move ()
	{
		iTweenParams tweenParams = new iTweenParams ();
		tweenParams.position = new Vector3 (moveToPoint.position.x, transform.position.y, transform.position.z);
		// A speed rather than a time, so the trip's duration grows with the distance.
		tweenParams.speed = 0.1f;
		tweenParams.onCompleteTarget = gameObject;
		tweenParams.onComplete = "Reset";
		iTween.MoveTo (gameObject, tweenParams.ToHash());
	}
	void Reset()
	{
		transform.position = new Vector3 (startPoint.position.x, transform.position.y, transform.position.z);
		Move();
	}
}
