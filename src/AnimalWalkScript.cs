/*
 * Walks an attached animal by tweening the child transform "AnimalWalkPoint", which the animal is
 * parented to, so the animal moves along with that point. AttachAnimal must come before any move,
 * stop or detach call, since those all use the attached animal. A move starts the
 * "MoveToDestination" tween on the walk point and the animal's own up-down motion. When the tween
 * arrives, or Interrupt is called, StopWalking stops both tweens and tweens the animal back to its
 * saved position. That final tween calls OnWalkingDone, which dispatches "OnWalkingFinished" to
 * listeners.
 */
using UnityEngine;
using Common.Extensions;

public class AnimalWalkScript : DispatchingMonoBehaviour
{
	AirportAnimal attachedAnimal;
	Transform testMovePoint;
	Transform animalWalkPoint;
	
	Vector3 animalWalkPointStartPosition;

	public Transform moveDestination;
	
	Transform savedParentTransform;

	public bool scaleAnimal = false;
	public float scaleValue = 1.0f;
	
	// Use this for initialization
	void Awake()
	{
		Initialize();
	}
	
	void Initialize()
	{
		animalWalkPoint = transform.Find( "AnimalWalkPoint" );
		
		// Kept so ResetAnimalWalkPoint can restore the authored spot, whereas Reset moves the
		// point to zero.
		animalWalkPointStartPosition = animalWalkPoint.localPosition;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void AttachAnimal( AirportAnimal animal )
	{
		// Only one parent is remembered, so attaching a second animal before detaching the first
		// overwrites it.
		savedParentTransform = animal.transform.parent;
		animal.transform.parent = animalWalkPoint;
		animal.transform.localPosition = GetAnimalLoacalPosition( animal );
		
		animal.transform.localScale = GetAnimalLoacalScale( animal );	
		animal.SavePositionTemp();
		attachedAnimal = animal;
	}
	
	Vector3 GetAnimalLoacalPosition( AirportAnimal animal ) 
	{
		// Negating the bottom point puts the animal's bottom on the walk point; a bottom at
		// (0,-2,0) gives (0,2,0), and with scaling and scaleValue 0.5 it gives (0,1,0).
		Vector3 pos = Vector3.zero - animal.GetBottomPoint();
				
		if( scaleAnimal )
		{
			pos *= scaleValue;	
		}
			
		return pos;
	}
	
	Vector3 GetAnimalLoacalScale( AirportAnimal animal )
	{
		Vector3 scale = animal.transform.localScale;
		
		if( scaleAnimal )
		{
			// X and Y are replaced by scaleValue rather than multiplied, and Z keeps its current
			// value.
			scale = scale.ModifyXY( scaleValue, scaleValue );
		}
		
		return scale;
	}
	
	public AirportAnimal DetachAnimal()
	{
		attachedAnimal.transform.parent = savedParentTransform;
	
		return attachedAnimal;
	}
	
	public void MoveAnimalToPoint( Vector3 point, bool muted )
	{
		MoveAnimalItween( attachedAnimal, point );
		
		if( ! muted )
		{		
			attachedAnimal.PlayWalkSound();
		}
		
		attachedAnimal.MoveUpDown();
	}

	public void MoveMuted()
	{
		if (moveDestination)
		{
			MoveAnimalToPoint(moveDestination.position, true);
		}
	}

	public void Move()
	{

		if (moveDestination)
		{
			MoveAnimalToPoint(moveDestination.position, false);
		}
	}

	public void MoveTo( Transform destination )
	{
		MoveAnimalToPoint( destination.position, false );
	}
	
	void OnArrivedAtDestination()
	{
		StopWalking();
	}
	
	public void Reset()
	{
		animalWalkPoint.localPosition = Vector3.zero;
	}

	void StopWalking()
	{
		attachedAnimal.StopWalkSound();
		// These names must match the tween names used for the walk and up-down motion, or the
		// tweens keep running.
		iTween.StopByName( animalWalkPoint.gameObject, "MoveToDestination" );
		iTween.StopByName( attachedAnimal.GetAnimalTransform().gameObject, "MoveUpDown" );
		// MoveDown ends in OnWalkingDone, so an interrupted walk also dispatches
		// "OnWalkingFinished".
		MoveDown();
	}

	public void Interrupt()
	{
		StopWalking();
	}
	
	void OnWalkingDone()
	{
		DispatchMessage( "OnWalkingFinished", this );
	}
	
	void MoveDown()
	{
		MoveAnimalDown( attachedAnimal );
	}
	
	public void ResetAnimalWalkPoint()
	{
		animalWalkPoint.localPosition = animalWalkPointStartPosition;
	}

	void MoveAnimalItween( AirportAnimal animal, Vector3 destination )
	{	
		iTweenParams attributes = new iTweenParams();
		attributes.name = "MoveToDestination";
		// animalWalkPoint is a child found under this transform, so the target is converted into
		// this transform's space to match the local tween.
		attributes.position = transform.InverseTransformPoint( destination );
		attributes.isLocal = true;  // フックの子オブジェクトなのでローカル値を使うといいです
		attributes.speed = animal.moveSpeed;
		attributes.onComplete = "OnArrivedAtDestination";
		attributes.onCompleteTarget = gameObject;
		iTween.MoveTo( animalWalkPoint.gameObject, attributes.ToHash() );
	}
	
	void MoveAnimalDown( AirportAnimal animal )
	{
		iTweenParams attributes = new iTweenParams();
		attributes.isLocal = true;
		attributes.speed = animal.moveUpAndDownSpeed;
		attributes.position = animal.GetSavedPosition();
		attributes.onComplete = "OnWalkingDone";
		attributes.onCompleteTarget = gameObject;
		iTween.MoveTo( animal.GetAnimalTransform().gameObject, attributes.ToHash() );	
	}
	
	public AirportAnimal GetAnimal()
	{
		return attachedAnimal;	
	}
}
