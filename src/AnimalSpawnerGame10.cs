/*
 * Spawns one animal for the walking minigame found in this object's children. InitiateAnimal picks
 * the prefab whose type matches the first animal type reported for the last played minigame, or a
 * random prefab otherwise. It then instantiates that prefab and attaches it to the game. Start
 * must run before InitiateAnimal, because it builds both lookups.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalSpawnerGame10 : MonoBehaviour {
		
	public List<AirportAnimal> animalPrefabList;

	private AnimalWalkScript animalGame;	

	private RandomList<AirportAnimal> animalPrefabRandomList;
	
	void Awake() {
	}
	
	void Start() {
		animalGame = transform.GetComponentInChildren<AnimalWalkScript>();
		animalPrefabRandomList = new RandomList<AirportAnimal>(animalPrefabList);
	}
	
	void Update() {
	}
	
	public void InitiateAnimal() {
		
		List<AnimalType> animalTypesInAirport = AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame();
		AirportAnimal animalPrefab = null;
		if (animalTypesInAirport.Count > 0) {
			// Only the first type counts; if no prefab matches, a random one is used as below.
			animalPrefab = animalPrefabRandomList.GetSource().Find ( (AirportAnimal animal) => animal.animalType == animalTypesInAirport[0]);			
		}
		if (animalPrefab == null) {
			animalPrefab = animalPrefabRandomList.GetAny();		
		}
				
		AirportAnimal emptyAnimal = GameObject.Instantiate(animalPrefab) as AirportAnimal;
		
		animalGame.AttachAnimal(emptyAnimal);
	}
}
