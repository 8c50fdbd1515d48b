/*
 * Keeps the airport's one shared record of which animals occupy which minigame. It also tracks
 * which minigame was played and completed last and how many completions have been counted. The
 * first GetManager call builds it and loads the dictionary through AirportSaver, and each change
 * of occupants is saved at once. A minigame is free when its list contains AnimalType.None and
 * occupied otherwise, so removing its animals stores a one-element [None] list instead of deleting
 * the key.
 */
using System.Collections.Generic;
using UnityEngine;


public class AirportManager 
{
	private Dictionary<MinigameType, List<AnimalType>> animalMinigamesDictionary;
	private RandomList<MinigameType> randomAnimalMinigameTypes;
	
	private MinigameType lastPlayedMinigameType = MinigameType.None;
	private MinigameType lastCompletedMinigameType =MinigameType.None;
	
	private int amountOfCompletedMinigames = 0;
	private int amountOfMinigamesToReward = 5;


#region Initialization stuff

	private AirportManager() 
	{
		animalMinigamesDictionary = LoadAnimalMinigames();
		randomAnimalMinigameTypes = new RandomList<MinigameType>(new List<MinigameType>(animalMinigamesDictionary.Keys));
	}
	
	
	/// <summary>
	/// The instance is created on first access. The private constructor leaves GetManager as the
	/// only way to obtain one.
	/// </summary>
	private static AirportManager airportManager = null;
	public static AirportManager GetManager()
	{
		if (airportManager == null)
		{
			airportManager = new AirportManager();
		}
		return airportManager;
	}
	
	
	private Dictionary<MinigameType, List<AnimalType>> LoadAnimalMinigames()
	{
		Dictionary<MinigameType, List<AnimalType>> animalMinigamesDict = AirportSaver.LoadAnimalMinigames();		
        return animalMinigamesDict;
	}
	
	private void SaveAnimalMinigames()
	{
		AirportSaver.SaveAnimalMinigames(animalMinigamesDictionary);
	}
#endregion
	
	
#region Get and set animals on minigames
	
	
	public List<AnimalType> GetAnimalTypesInLastPlayedMinigame()
	{
		List<AnimalType> animalTypes = GetAnimalTypesInAnimalMinigame(lastPlayedMinigameType);		
		return animalTypes;
	}
	
	
	public List<AnimalType> GetAnimalTypesInAnimalMinigame( MinigameType minigameType )
	{
		List<AnimalType> animalMinigameAnimalTypes = new List<AnimalType>();
		// When the key is missing, TryGetValue writes null to the out variable, so the empty list
		// created above is discarded. MakeCopyOfList handles that null.
		animalMinigamesDictionary.TryGetValue(minigameType, out animalMinigameAnimalTypes);
		return MakeCopyOfList(animalMinigameAnimalTypes);
	}
	
	
	private List<AnimalType> MakeCopyOfList( List<AnimalType> sourceList )
	{
		List<AnimalType> resultList = new List<AnimalType>();
		if ( ( sourceList != null ) && ( sourceList.Count > 0 ) )
		{
			resultList.AddRange(sourceList);
		}
		// A copy whose first entry is None is emptied. A missing key and a free minigame therefore
		// both give an empty list, and callers always get a new list they may change.
		resultList = ValidateAnimalList(resultList);
		return resultList;
	}
	
	
	private List<AnimalType> ValidateAnimalList( List<AnimalType> sourceList )
	{
		List<AnimalType> resultList = sourceList;
		if ( resultList.Count > 0 )
		{
			if ( resultList[0] == AnimalType.None )
			{
				resultList.Clear();
			}
		}
		else
		{
			resultList.Clear();
		}
		return resultList;
	}
	
	
	public void SetAnimalTypesInAnimalMinigame( MinigameType minigameType, AnimalType animalType )
	{
		List<AnimalType> animalTypes = new List<AnimalType>(){animalType};
		SetAnimalTypesInAnimalMinigame(minigameType, animalTypes);
	}
	
	
	//Minigame keys could/should? only be affected by code
	public void SetAnimalTypesInAnimalMinigame( MinigameType minigameType, List<AnimalType> animalTypes )
	{ 
		// Only keys that are already loaded can be replaced, so the set of minigames stays as
		// AirportSaver returned it. None and unknown types are ignored without saving.
		if (( minigameType != MinigameType.None) && ( animalMinigamesDictionary.ContainsKey(minigameType)))
		{
			animalMinigamesDictionary.Remove(minigameType);
			animalMinigamesDictionary.Add(minigameType, animalTypes);
			
			SaveAnimalMinigames();
		}
	}
	
	
	public void RemoveAnimalTypesFromAnimalMinigame( MinigameType minigameType )
	{
		List<AnimalType> noneAnimalType = new List<AnimalType>(){ AnimalType.None};
		SetAnimalTypesInAnimalMinigame(minigameType, noneAnimalType);
	}
	
	
	public void RemoveAnimalTypesFromLastPlayedAnimalMinigame()
	{
		RemoveAnimalTypesFromAnimalMinigame(lastPlayedMinigameType);
	}

	
#endregion
	
	
#region Get animal minigames
	
	
	public List<MinigameType> GetOccupiedAnimalMinigameTypes()
	{
		return GetAnimalMinigameTypes(false);
	}
	
	
	public List<MinigameType> GetFreeAnimalMinigameTypes()
	{
		return GetAnimalMinigameTypes(true);
	}
	
	
	private List<MinigameType> GetAnimalMinigameTypes( bool areFree )
	{
		List<MinigameType> animalMinigameTypes = new List<MinigameType>();
		
		foreach (KeyValuePair<MinigameType, List<AnimalType>> kvp in animalMinigamesDictionary) 
		{ 
		   MinigameType minigameType = kvp.Key; 
		   List<AnimalType> animalTypes = kvp.Value;
		
			// For example, a value of [None] is listed when areFree is true, and a list holding
			// only animals is listed when it is false.
			if (animalTypes.Contains(AnimalType.None) == areFree)
			{
				animalMinigameTypes.Add(minigameType);
			}
		}
		return animalMinigameTypes;
	}
	
	
	public MinigameType GetRandomFreeAnimalMinigameType( bool excludeLastCompletedMinigame )
	{
		List<MinigameType> randomAnimalMinigameTypes = GetRandomFreeAnimalMinigameType(excludeLastCompletedMinigame, 1);
		MinigameType randomAnimalMinigame = randomAnimalMinigameTypes[0];
		return randomAnimalMinigame;
	}
	
	
	public List<MinigameType> GetRandomFreeAnimalMinigameType( bool excludeLastCompletedMinigame, int amount )
	{
		List<MinigameType> resultList = new List<MinigameType>();
		
		List<MinigameType> freeAnimalMinigameTypes = GetFreeAnimalMinigameTypes();
		// The last played minigame is dropped only if it was also completed.
		if ( excludeLastCompletedMinigame && AssertLastPlayedMinigameIsCompleted() )
		{
			freeAnimalMinigameTypes.Remove(lastPlayedMinigameType);
		}
		// Clamps the request to the free count: asking for 5 with 3 free gives at most 3. The loop
		// below therefore never waits for more free minigames than exist.
		amount = Mathf.Min(amount, freeAnimalMinigameTypes.Count);

		while ( resultList.Count < amount )
		{
			// Draws from all loaded minigames and keeps only the draws that are free.
			MinigameType randomMinigame = randomAnimalMinigameTypes.GetAny();
			if (freeAnimalMinigameTypes.Contains(randomMinigame))
			{
				resultList.Add(randomMinigame);
			}
		}
		
		return resultList;
	}

	
	public bool AssertLastPlayedMinigameIsCompleted()
	{
		bool isCompleted = false;
		bool isAnyMinigameStarted = !(lastPlayedMinigameType == MinigameType.None);
		// True only when something was played and CompleteLastPlayedMinigame then marked that same
		// type completed.
		bool isStartedMinigameCompleted = lastPlayedMinigameType == lastCompletedMinigameType;
		if ( isAnyMinigameStarted && isStartedMinigameCompleted)
		{
			isCompleted = true;
		}
		return isCompleted;
	}
	
	
#endregion
	
	
#region MinigameType stuff

	
	public void SetLastPlayedMinigameType( MinigameType lastPlayedMinigameType )
	{
		this.lastPlayedMinigameType = lastPlayedMinigameType;
	}
	
	
	public MinigameType GetLastPlayedMinigameType()
	{
		return lastPlayedMinigameType;
	}
	
	
	public MinigameType GetLastCompletedMinigameType()
	{
		return lastCompletedMinigameType;
	}
	
	
	public void CompleteLastPlayedMinigame()
	{
		lastCompletedMinigameType = lastPlayedMinigameType;
	}
	
	
#endregion
	
	
#region Counting completions stuff
	
	
	public bool AssertRewardAchieved()
	{
		bool isAchieved = false;
		// With the limit at 5, the reward is reached after the fifth
		// IncreaseAmountOfCompletedMinigames call and stays reached until
		// ResetAmountOfCompletedMinigames runs.
		if (amountOfCompletedMinigames >= amountOfMinigamesToReward)
		{
			isAchieved = true;
		}
		return isAchieved;	
	}
	
	
	public void IncreaseAmountOfCompletedMinigames()
	{
		amountOfCompletedMinigames++;	
	}
	
	
	public void ResetAmountOfCompletedMinigames()
	{
		amountOfCompletedMinigames = 0;
	}
	

#endregion
}
