/*
 * Saves the animal types of each animal minigame as one string in PersistentData, and rebuilds the
 * dictionary from that string. Each entry is written as
 * "<MinigameType>;<AnimalType>,<AnimalType>,|", with a separator after every item. Loading skips
 * any entry that fails to parse. It then adds a None-only list for each animal minigame type that
 * has no entry and drops keys that are not animal minigames, so the loaded keys are exactly the
 * animal minigame types.
 */
using System.Collections.Generic;
using System.Linq;

public class AirportSaver
{
	/*
 	 * Loads all Minigames stored in PersistentData
	 */
	public static Dictionary<MinigameType, List<AnimalType>>LoadAnimalMinigames ()
	{
		string minigamesString = PersistentData.Get().airportMinigamesData;
		Dictionary<MinigameType, List<AnimalType>> airportMinigames = ReadAllAnimalMinigamesFromString(minigamesString);
		// Filling runs before clean-up, so callers can index any animal minigame type without
		// checking for the key.
		airportMinigames = FillMissingMinigameTypeEntries(airportMinigames);
		airportMinigames = CleanUpMinigameTypeEntries(airportMinigames);
		return airportMinigames;
	}

	private static List<MinigameType> GetAnimalMinigameTypesOnly ()
	{
		// Starts from every value declared in MinigameType, so a newly added enum value counts as
		// an animal minigame unless it is removed below.
		List<MinigameType> animalMinigamesOnly = new List<MinigameType>((MinigameType[])System.Enum.GetValues(typeof(MinigameType)));
		animalMinigamesOnly.Remove(MinigameType.None);
		animalMinigamesOnly.Remove(MinigameType.MiniGame4LuggageCar);
		animalMinigamesOnly.Remove(MinigameType.MiniGame5FlightControl);
		animalMinigamesOnly.Remove(MinigameType.MiniGame6WashPlane);
		return animalMinigamesOnly;
	}
	
	private static Dictionary<MinigameType, List<AnimalType>>FillMissingMinigameTypeEntries (Dictionary<MinigameType, List<AnimalType>> animalMinigames)
	{
		Dictionary<MinigameType, List<AnimalType>> filledAnimalMinigames = new Dictionary<MinigameType, List<AnimalType>>(animalMinigames);
        List<MinigameType> animalMinigamesOnly = GetAnimalMinigameTypesOnly();
		foreach(MinigameType currentMinigameType in animalMinigamesOnly)
		{
			if(!filledAnimalMinigames.ContainsKey(currentMinigameType))
			{
				// A missing minigame gets a single None entry rather than an empty list, in line
				// with ReadAnimalTypesFromString.
				List<AnimalType> animalTypes = new List<AnimalType>(){AnimalType.None};
				filledAnimalMinigames.Add(currentMinigameType, animalTypes);
			}
		}
		return filledAnimalMinigames;
	}

	private static Dictionary<MinigameType, List<AnimalType>>CleanUpMinigameTypeEntries (Dictionary<MinigameType, List<AnimalType>> animalMinigames)
	{
		Dictionary<MinigameType, List<AnimalType>> cleanedUpAnimalMinigames = new Dictionary<MinigameType, List<AnimalType>>(animalMinigames);
        List<MinigameType> animalMinigamesOnly = GetAnimalMinigameTypesOnly();
		// Enumerates the original and removes keys from the copy, because removing keys from a
		// Dictionary while enumerating it throws.
		foreach (KeyValuePair<MinigameType, List<AnimalType>> pair in animalMinigames) 
		{
			if(!(animalMinigamesOnly.Contains(pair.Key)))
			{
				cleanedUpAnimalMinigames.Remove(pair.Key);
			} 
		}
		return cleanedUpAnimalMinigames;
	}

	private static Dictionary<MinigameType, List<AnimalType>> ReadAllAnimalMinigamesFromString (string animalMinigamesString)
	{
		Dictionary<MinigameType, List<AnimalType>> animalMinigames = new Dictionary<MinigameType, List<AnimalType>>();
		// RemoveEmptyEntries drops the empty piece after the trailing "|". An empty saved string
		// yields no entries, and the fill step then supplies the defaults.
		string[] animalMinigamesStringArray = animalMinigamesString.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string minigameString in animalMinigamesStringArray) 
		{
			try
			{
				// Any exception skips only this entry. Causes include an unknown name in
				// Enum.Parse, a missing ";" part, or a duplicate minigame key in Add, where the
				// first occurrence wins.
				KeyValuePair<MinigameType, List<AnimalType>> minigame = ReadAnimalMinigameFromString(minigameString);
				animalMinigames.Add(minigame.Key, minigame.Value);
			}
			catch
			{
				UnityEngine.Debug.Log("Error while reading a saved minigame. Skipping.");
			} 
		}
		return animalMinigames;
	}

	private static KeyValuePair<MinigameType, List<AnimalType>> ReadAnimalMinigameFromString (string animalMinigameString)
	{
		// "MiniGame4LuggageCar;None," splits into ["MiniGame4LuggageCar", "None,"]. An entry saved
		// with an empty list reads as "MiniGame4LuggageCar;", which splits into one part, so
		// parts[1] throws and the entry is skipped.
		string[] parts = animalMinigameString.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
		string minigameTypeString = parts[0];
		string animalTypesString = parts[1];
		MinigameType readMinigameType = (MinigameType) System.Enum.Parse(typeof(MinigameType), minigameTypeString);
		List<AnimalType> readAnimalTypes = ReadAnimalTypesFromString(animalTypesString);
		KeyValuePair<MinigameType, List<AnimalType>> readAnimalMinigame = new KeyValuePair<MinigameType, List<AnimalType>>(readMinigameType, readAnimalTypes);
		return readAnimalMinigame;
	}

	private static List<AnimalType>ReadAnimalTypesFromString (string animalTypesString)
	{
		List<AnimalType> animalTypes = new List<AnimalType>();
		// The trailing "," leaves an empty piece that is dropped. An unknown animal name throws,
		// and the caller then skips the whole minigame entry.
		string[] animalTypesArray = animalTypesString.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string animalTypeString in animalTypesArray) 
		{
			AnimalType readAnimalType = (AnimalType) System.Enum.Parse(typeof(AnimalType), animalTypeString);
			animalTypes.Add(readAnimalType);
		}
		//Make sure, we always have at least one animal type in the list (in case it's corrupted)
		if(animalTypes.Count == 0)
		{animalTypes = new List<AnimalType>(){ AnimalType.None };}
		return animalTypes;
	}

	/*
 	 * Saves all Minigames in the modelAirport to the PersistentData
	 */
	public static void SaveAnimalMinigames (Dictionary<MinigameType, List<AnimalType>> animalMinigames)
	{
		string saveString = ParseAllAnimalMinigamesToString(animalMinigames);
		PersistentData.Get().airportMinigamesData = saveString;
		PersistentData.Get().Save();
	}

	private static string ParseAllAnimalMinigamesToString (Dictionary<MinigameType, List<AnimalType>> animalMinigames)
	{
		string totalString = string.Empty;
		foreach (KeyValuePair<MinigameType, List<AnimalType>> animalMinigame in animalMinigames) 
		{
			string currentMinigame = ParseAnimalMinigameToString(animalMinigame);
			// Every entry, including the last, ends with "|"; the reader ignores the empty tail.
			totalString = totalString + currentMinigame + "|";
		}
		return totalString;
	}

	private static string ParseAnimalMinigameToString (KeyValuePair<MinigameType, List<AnimalType>> animalMinigame)
	{
		string currentMinigame = string.Empty;
		MinigameType minigameType = animalMinigame.Key;
		List<AnimalType> animalTypes = animalMinigame.Value;
		string minigameTypeString = minigameType.ToString();
		string animalTypesString = ParseAnimalTypesToString(animalTypes);
		currentMinigame = minigameTypeString + ";" + animalTypesString;
		return currentMinigame;
	}

	private static string ParseAnimalTypesToString (List<AnimalType> animalTypes)
	{
		string animalTypesString = string.Empty;
		foreach (AnimalType animalType in animalTypes) 
		{
			animalTypesString = animalTypesString + animalType.ToString() + ",";
		}
		return animalTypesString;
	}
	
	}
