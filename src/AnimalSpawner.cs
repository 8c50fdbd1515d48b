using UnityEngine;
using System.Collections.Generic ;

using System.Linq;


/// <summary>
/// Builds the animals for this step: first those carried from the last mini-game, then random new
/// ones, up to the drawn limit.
/// </summary>
public class AnimalSpawner : MonoBehaviour
{

	public List<AirportAnimal> animalPrefabList  ; // Only contain animal available on the current map

	public AnimalGame1 animalPrefab ;

	private List<AnimalGame1> animalGameList ;
	
	private AnimalPositionManager animalPositionManager ;

	private Game1Step1 gameStep ;

	//how many animals will be loaded 
	private int animalLoadLimit;
	//how many animal was created.
	private int amountOfAnimalsLoaded;

	void Awake ()
	{

	}

	void Start ()
	{
		gameStep = UnityObjectHelper.FindObjectByType<Game1Step1> ();

		InitAnimalLists () ;

		animalPositionManager = UnityObjectHelper.FindObjectByType<AnimalPositionManager> () ;

		
	}

	void InitAnimalLists() // init list that will contain animal game1
	{
		animalGameList = new List<AnimalGame1> () ;
	}

	
	void Update ()
	{

	}


	// generate the animal when they are coming into the airport
	public void GenerateAnimalGame1Objects()
	{
		//How many animals will be randomly generated.
		animalLoadLimit  = Mathf2.BetterRandomInt (3, 4);

		//Load animal from certain minigame. So that there is relationship in animals.
		LoadAnimalsFromAirport ();

		// If more animals were carried over than the limit, the remainder is zero or negative and
		// no new animals are made.
		LoadRemainderOfAnimals();

		// Each animal takes the start position with the same index, so there must be at least as
		// many start positions as animals.
		SetAnimalGamePosition () ;
	}
	
	public List<AnimalGame1> GetAnimalList()
	{
		return animalGameList ;
	}
	
	void SetAnimalGamePosition()
	{
		List<AnimalInitialPosition> initPositionList =animalPositionManager.GetAnimalInitialPositionList () ;

		for( int i =0 ; i < (animalGameList.Count) ; i++)
		{
			AnimalGame1 animalGame = animalGameList[i] ;
			Transform spawnPosition = initPositionList[i].transform;
			animalGame.transform.localPosition = spawnPosition.localPosition;
		}
	}
	
	#region Airport Animal objects manipulations

	void LinkAnimalToEndScene( AirportAnimal  airportAnimal )
	{
		gameStep.GetEndingScene().AddAnimalType( airportAnimal.animalType );
	}

	void ResizeAnimalGame(AnimalGame1 animal)
	{
		animal.transform.localScale = new Vector3( 0.7f,	0.7f ,  0.7f) ;
	}
	#endregion

	#region Load Animals Methods
	//Load the animals that are not came from the airport, in this game. It's all animals are new.
	void LoadRemainderOfAnimals()
	{
		int  remainder =  animalLoadLimit - amountOfAnimalsLoaded; //How many animals that are not loaded from animal airport.

		for( int i =0 ; i < (remainder); i++)
		{
			AnimalGame1 animalGame = CreateAnimalGameObject ();
			CreateAndAttachRandomAirportAnimalTo (animalGame);
		}
	}

	//Load the animals from  previous Animal airport.
	void LoadAnimalsFromAirport()
	{	
		List<AnimalType> loadedAnimalTypeList = AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame();

		if(loadedAnimalTypeList != null)
		{
			foreach( AnimalType loadedAnimalType in loadedAnimalTypeList)
			{
				// Find returns null when the type is not in the list, for example after the same
				// type was already used and removed; such a type is skipped.
				AirportAnimal airportAnimal = animalPrefabList.Find(animal => animal.animalType == loadedAnimalType);
				if (airportAnimal == null)
				{
					continue;
				}

				AnimalGame1 animalGame = CreateAnimalGameObject () ;
				CreateAndAttachAirportAnimalTo (airportAnimal, animalGame);

				amountOfAnimalsLoaded++;
			}
		}

	}



	#endregion

	#region Create Game Objects Methods

	AnimalGame1 CreateAnimalGameObject()
	{
		AnimalGame1 animalGame = Instantiate(animalPrefab) as AnimalGame1;
		animalGame.InitAnimal () ;
		animalGameList.Add (animalGame);
		return animalGame;
	}
	
	void CreateAndAttachRandomAirportAnimalTo(AnimalGame1 animalgame1)
	{
		// The list shrinks each time an animal is made, so the draw only covers types not yet
		// used. An empty list gives index 0 and the lookup fails.
		int indexRandom = Random.Range (0, animalPrefabList.Count);
		
		AirportAnimal sourceAnimal = animalPrefabList [indexRandom] ;

		CreateAndInitAnimal (sourceAnimal, animalgame1);
	}
	
	void CreateAndAttachAirportAnimalTo(AirportAnimal source, AnimalGame1 animalgame1)
	{		
		CreateAndInitAnimal (source, animalgame1);
	}
	
	void CreateAndInitAnimal(AirportAnimal  source , AnimalGame1 animalgame1)
	{		
		AirportAnimal newAnimalAirport = Instantiate (source) as AirportAnimal ;
		
		animalgame1.AttachAirportAnimal(newAnimalAirport);
		LinkAnimalToEndScene(newAnimalAirport) ;
		ResizeAnimalGame( animalgame1 );

		// This removes the entry from the list set in the inspector on this spawner, not only from
		// a copy.
		animalPrefabList.Remove(source) ; // prevent from spawning two of a kind on the same map
	}
	#endregion
}
