/*
 * Holds the EndAnimalSpawnPos components found under this object at Start and hands out the first
 * unoccupied one. Tall animals first try positions marked preferTallAnimal and then fall back to
 * any free position.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Extensions;

public class EndAnimalSpawnGroup : MonoBehaviour
{
	List<EndAnimalSpawnPos> spawnPositions;

	public int amountAnimalsRequired;
	
	// Use this for initialization
	void Start()
	{
		// Filled in Start, so GetSpawnPositions and IsEmpty see no list if they are called before
		// Start.
		spawnPositions = new List<EndAnimalSpawnPos>( GetComponentsInChildren<EndAnimalSpawnPos>() );
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public List<EndAnimalSpawnPos> GetSpawnPositions()
	{
		return spawnPositions;
	}
	
	public bool IsEmpty()
	{
		bool groupIsEmpty = true;

		if( spawnPositions.Count > 0 ) groupIsEmpty = false;
		
		return groupIsEmpty;
	}
	
	public EndAnimalSpawnPos FindSpawnPosForAnimal( AirportAnimalEnd airportanimal, bool animalIsTall )
	{
		EndAnimalSpawnPos spawnPos = null;
		
		if( animalIsTall )
		{
			spawnPos = TryFindPositionForTallAnimal();
		} 
		else
		{
			// List.Find returns null when every position is occupied, and callers receive that
			// null.
			spawnPos = spawnPositions.Find( delegate( EndAnimalSpawnPos spawnPosition ) { return ! spawnPosition.IsOccupied(); } );
		}
		
		return spawnPos;
	}
	
	private EndAnimalSpawnPos TryFindPositionForTallAnimal()
	{
		EndAnimalSpawnPos spawnPos = spawnPositions.Find( delegate( EndAnimalSpawnPos spawnposition ) { return spawnposition.preferTallAnimal && ! spawnposition.IsOccupied(); } );
		// The Unity object's bool conversion treats a null Find result as false, which triggers
		// the fallback search.
		if( ! spawnPos )
		{
			spawnPos = spawnPositions.Find( delegate( EndAnimalSpawnPos spawnPosition ) { return ! spawnPosition.IsOccupied(); } );
		}

		return spawnPos;
	}
	
	public bool ContainsTallPosition () 
	{
		bool result = false;
	
		// Any one position marked preferTallAnimal makes this true, whether it is occupied or not.
		List<EndAnimalSpawnPos> tallPositions = spawnPositions.FindAll ( delegate( EndAnimalSpawnPos spawnposition ) { return spawnposition.preferTallAnimal == true; } );

		if (tallPositions.Count > 0) 
		{
			result = true;
		}
		
		return result;
		}
}
