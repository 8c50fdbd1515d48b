/*
 * Coordinates the first step of the game. PrepareStep finds and initialises the gates, ending
 * scene, animals, car and seats, and registers this object as their listener. StartStep tweens the
 * car in, and the car's OnCarReachStart message enables it and turns on camera following. Each
 * animal that leaves removes itself through OnAnimalLeft. When none remain, the car is disabled,
 * the panda waves, and one second later the car drives away while the ending scene plays;
 * OnEndAnimalSceneDone then reports completion to the step manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game1Step1: MonoBehaviour 
{
	#region vars
	private GameStepManager gameStepManager ;

	private FollowingCamera followingCamera;

	private Car car;

	private PandaDriver pandaDriver ;

	List<AnimalGame1> animalList ;
	
	RandomList<AnimalGame1> randomAnimalList ;

	private SeatManager seatManager ;

	private GateManager gateManager ;

	private GateBehavior gate ;
	
	private EndCustomAnimalsScript endingScene ;  

	#endregion vars

	public EndCustomAnimalsScript GetEndingScene()
	{
		return endingScene ;
	}

	void Start () 
	{

	}
	
	#region init
	
	/// <summary>
	/// The ending scene must be found before the animals are spawned, because spawning adds each
	/// animal's type to it. The gates must be initialised before animals are linked to them.
	/// </summary>
	void PrepareStep()
	{
		gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager> () ;

		gateManager = UnityObjectHelper.FindObjectByType<GateManager> ();
		gateManager.InitGates();

		InitEndingScene ();

		InitAnimal ();
		
		InitCar ();

		InitSeatManager ();

		LinkAnimalToGate ();

		pandaDriver = UnityObjectHelper.FindObjectByType<PandaDriver> ();
	}
	
	void InitAnimal()
	{		
		
		AnimalSpawner animalSpawner = UnityObjectHelper.FindObjectByType<AnimalSpawner> ();

		animalSpawner.GenerateAnimalGame1Objects()  ;
		
		animalList = animalSpawner.GetAnimalList() ;
		
		animalList.ForEach(animal => animal.AddEventListener( this.gameObject ) ) ;
	}
	
	void LinkAnimalToGate()
	{
		animalList.ForEach(animal => gateManager.LinkAnimalToRandomGate( animal) ) ;
	}

	void InitCar()
	{
		car = GetComponentInChildren<Car> ();
		
		car.AddEventListener (this.gameObject);
		
		// The car stays disabled until OnCarReachStart, so it cannot collide while it tweens in.
		car.DisableCar ();
	}

	void InitSeatManager()
	{
		seatManager = UnityObjectHelper.FindObjectByType<SeatManager> () ;
		seatManager.AddEventListener( this.gameObject );
	}

	void InitEndingScene()
	{
		endingScene = UnityObjectHelper.FindObjectByType<EndCustomAnimalsScript> () ;
		endingScene.AddEventListener( this.gameObject );
	}

	#endregion init
	
	void StartStep()
	{
		car.DriveToStart ();
	}
	
	void OnCarReachStart()
	{
		pandaDriver.ShowPandaNormalWaving( 1.0f ) ;

		car.EnableCar();
		
		StartFollowingCar ();
	}
	
	
	#region game routine
	
	
	void Update () 
	{
		
	}
	
	void LateUpdate() 
	{
		
	}
	
	void StartFollowingCar()
	{
		ToggleFollowingCamera (true);

	}
	
	void StopFollowingCar()
	{
		ToggleFollowingCamera (false);

	}


	
	// called when animal left
	void OnAnimalLeft( AnimalGame1 animal )
	{
		// play a plane leave animation
		animal.GetGate().MakePlaneLeave();

		animal.GetGate().FadeTube() ;
		
		// remove animal from the animal list
		animalList.Remove( animal ) ;

		// remove the animal gameobject
		Destroy(animal.gameObject);
		
		// animalList is the spawner's own list, so removing an animal here also shrinks what
		// GetAnimalList returns.
		if( animalList.Count == 0 ) // game 1 done when all animal left
		{
			StopFollowingCar();
			car.DisableCar();
			PlayFinalScene();
		}
		
	}

	void PlayFinalScene()
	{
		pandaDriver.ShowPandaNormalWaving( 1.0f ) ;

		// Invoked by name after a one-second delay, so the wave plays before the car leaves.
		Invoke( "PlayCarDriveAwayAndEndScence" , 1.0f) ;



	}

	private void PlayCarDriveAwayAndEndScence()
	{
		car.DriveAway();
		this.DisplayEndScene();
	}

	void DisplayEndScene()
	{
		endingScene.ShowAnimals ();
		print("display scene called ");

	}

	void OnEndAnimalSceneDone()
	{
		StepComplete () ;
	}

	void StepComplete()
	{
		print("step completed");

		gameStepManager.StepComplete();
	}
	#endregion game routine

	void ToggleFollowingCamera( bool isFollowing)
	{
	
		// The FollowingCamera is added to the step manager's object only once and set to track the
		// car's x. Later calls reuse it and change only its easing.
		if( gameStepManager.GetComponent<FollowingCamera> () == null )
		{
			followingCamera = gameStepManager.gameObject.AddComponent("FollowingCamera") as FollowingCamera;
			followingCamera.SetFollowObject( car.gameObject  , 0 , FollowingCamera.FollowMode.XOnly);
		}
		else
		{
			followingCamera = gameStepManager.GetComponent<FollowingCamera> ();
		}

		if( isFollowing)
		{
			followingCamera.easing = 0.1f ;
		}
		else
		{
			followingCamera.easing = 0.0f ;
		}
	}
	
}
