/*
 * Test driver for AnimalWalkScript. At Start it gathers the family animals, the big animals and
 * the scene's walk script, and registers itself for the walk script's messages. It then attaches
 * the first animal matching animaltype, optionally with a random test luggage. Next it starts one
 * of three kinds of move and can schedule an interrupt. When the walk finishes, the animal is
 * shown happy for five seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WalkTestScript : MonoBehaviour
{
	public AnimalType animaltype;
	private bool moveFamily = false;
	
	public Transform moveDestination;
	public bool moveBigAnimal = false;
	
	
	AnimalWalkScript animalwalkscript;
	
	public float interruptAfter = 0.0f;
	
	private List<AirportAnimalFamily> animalfamilies;
	private List<AirportAnimal> bigAnimals;
	private List<AirportAnimal> animals;
	
	private List<GameObject> testLuggages;
	public bool usesLuggage = false;
	public bool walkToPoint = false;
	public bool moveToPublicPoint = false;
	// Use this for initialization
	void Start()
	{
		// Fails at Start unless the scene holds objects named "AnimalFamilies" and "BigAnimals"
		// and an AnimalWalkScript.
		Transform animalFamilies = GameObject.Find( "AnimalFamilies" ).transform;
	
		animalfamilies = new List<AirportAnimalFamily>(UnityObjectHelper.FindObjectsByType<AirportAnimalFamily>());
		
		animals = new List<AirportAnimal>( animalFamilies.GetComponentsInChildren<AirportAnimal>() );
		bigAnimals = new List<AirportAnimal>( GameObject.Find( "BigAnimals" ).GetComponentsInChildren<AirportAnimal>() );
		
		animalwalkscript = UnityObjectHelper.FindObjectByType<AnimalWalkScript>();
		// Registering is what lets the OnWalkingFinished message dispatched by the walk script
		// reach this object.
		animalwalkscript.AddEventListener( gameObject );
		
		if( usesLuggage )
		{
			testLuggages = new List<GameObject>();
			testLuggages.Add( GameObject.Find( "Luggage1" ) );
			testLuggages.Add( GameObject.Find( "Luggage2" ) );
		}
		
		StartTest();
	}
	
	void StartTest()
	{
		if( moveBigAnimal )
		{
			// List.Find gives null when no animal has the type, and AttachAnimal would then fail.
			AirportAnimal animal = bigAnimals.Find( delegate( AirportAnimal a ) { return a.animalType == animaltype; } );
			
			animalwalkscript.AttachAnimal( animal );
			
			if( usesLuggage )
			{
				animal.AttachLuggage( GetAnyLuggage() );
			}
		}
		else
		{
			AirportAnimal animal = animals.Find( delegate( AirportAnimal a ) { return a.animalType == animaltype; } );
			
			animalwalkscript.AttachAnimal( animal );
			
			if( usesLuggage )
			{
				animal.AttachLuggage( GetAnyLuggage() );
			}
		}
		
		// moveToPublicPoint wins over walkToPoint; Move uses the walk script's own
		// moveDestination, and the other two branches use this script's moveDestination.
		if( moveToPublicPoint )
    	{
			animalwalkscript.Move();	
		}
		else if( walkToPoint )
		{
			animalwalkscript.MoveAnimalToPoint( moveDestination.position, false );	
		}
		else
		{
			animalwalkscript.MoveTo( moveDestination );
		}
			
		// A zero or negative interruptAfter means the walk is never interrupted.
		if( interruptAfter > 0.0f ) Invoke( "Interrupt", interruptAfter );
	}
	
	void Interrupt()
	{
		animalwalkscript.Interrupt();
	}
		
	void Update()
	{
	}
	
	void OnWalkingInterrupted()
	{
		Debug.Log( "Walking got interrupted" );	
	}
	
	void OnWalkingFinished()
	{
		animalwalkscript.GetAnimal().ShowHappyAnimalForPeriod( 5.0f );
		Debug.Log( "Walking finished" );	
	}
	
	GameObject GetAnyLuggage()
	{
		// Range with int bounds excludes the upper bound, so with two luggages dice is 0 or 1;
		// each pick removes the chosen luggage, so a third pick would fail.
		int dice = UnityEngine.Random.Range( 0, testLuggages.Count );
		GameObject luggage = testLuggages[ dice ];
		testLuggages.Remove( luggage );
		
		return luggage;
	}
}
