/*
 * Spawns and holds one maze animal. GetAny clones a template from a shared list, parents it under
 * the "Holder" child, scales it and initialises it with this container's transform, which the
 * animal then moves along its path.
 */
using UnityEngine;
using System.Collections.Generic;

public class MazeAnimalContainer : DispatchingMonoBehaviour
{
	private List<AnimalType> animalTypesInAirport;
	
	private MazeAnimal animalInstance;
	public float scaleFactor;
	#region Unity events
	void Awake()
	{
		// A scale factor that is unset or not positive becomes 1, so the animal keeps its template
		// scale.
		if(scaleFactor <= 0) scaleFactor = 1;
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	#endregion
	public MazeAnimal AnimalInstance
	{
		get{return animalInstance;}
	}
	
	public void LoadAnimalTypes()
	{
	}
	
	public MazeAnimal GetAny(List<MazeAnimal> animals)
	{
		// Prefers the first animal type, reported for the last played minigame, that has a
		// template here, and drops leading types without one. Example: types [A, B] with only B
		// available gives B; with neither available, the pick is random.
		animalTypesInAirport = new List<AnimalType>(AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame());
		
		if(animalTypesInAirport != null && animalTypesInAirport.Count > 0)
		{
			while(!animals.Exists(a=> a.animalType == animalTypesInAirport[0]))
			{
				animalTypesInAirport.RemoveAt(0);
				if(animalTypesInAirport.Count == 0) break; //no more animals in the airport that we need to unlock
			}
		}
		MazeAnimal animal;
		int index;

		if(animalTypesInAirport.Count > 0)
		{
			index = animals.FindIndex(a => a.animalType == animalTypesInAirport[0]);
			animal = animals[index];
			animalTypesInAirport.RemoveAt(0);
			// Removing the template keeps later containers from getting the same animal.
			animals.RemoveAt(index);
		}
		else
		{
			index = UnityEngine.Random.Range(0, animals.Count);
			animal = animals[index];
			animals.RemoveAt(index);
		}

		animalInstance = Instantiate(animal) as MazeAnimal;
		animalInstance.GetComponent<MazePathLine>().DepthPosition = transform.localPosition.z;
		animalInstance.transform.parent = transform.FindChild("Holder");
		
		transform.Find("Holder/" + animalInstance.transform.name).localScale *= scaleFactor;
		
		
		animalInstance.transform.localPosition = Vector3.zero;
		animalInstance.Init(transform);

		return animalInstance;
	}
	
	public void Reset()
	{
		Destroy(gameObject);
	}
}
