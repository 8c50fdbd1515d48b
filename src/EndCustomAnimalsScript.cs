/*
 * Runs the same reveal as EndAnimalsScript, but only for the animal types added before
 * ShowAnimals. Each added type takes at most one matching animal from available_airportAnimals.
 * ShowAnimals then picks the spawn group sized for that animal count and attaches the first tall
 * animal before the rest. After that it starts the particles and the mask fade. The freeze, the
 * lights and the done messages follow in the same order as EndAnimalsScript.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndCustomAnimalsScript : DispatchingMonoBehaviour {
	
	public List<AirportAnimalEnd> available_airportAnimals; // animals that are to be used on the end scene
	private List<AirportAnimalEnd> used_airportAnimals;
	private List<AnimalType> used_animalTypes;
	
	private Transform animalLights;
	private Camera camera;
	
	private int current_spawn_nr;
	
	private EndDarkMask darkmask;
	private List<EndAnimalSpawnGroup> spawnGroups;
	
	private EndAnimalSpawnGroup chosenspawngroup;
	
	private EndParticles endparticles;
	
	private void Awake() {
		
		used_airportAnimals = new List<AirportAnimalEnd>();
		used_animalTypes = new List<AnimalType>();
		
		spawnGroups = new List<EndAnimalSpawnGroup>(transform.Find("Objects/SpawnGroups").GetComponentsInChildren<EndAnimalSpawnGroup>());
		
		darkmask = GetComponentInChildren<EndDarkMask>();
		darkmask.AddEventListener(gameObject);
		
		endparticles = GetComponentInChildren<EndParticles>();
		
		animalLights = transform.Find("Objects/Lights");
		animalLights.transform.localScale = new Vector3(0, 0, 1);
	}
	
	void Test(){
		AddAnimalType(AnimalType.Hippo);
		AddAnimalType(AnimalType.Coon);
		AddAnimalType(AnimalType.Cow);
		AddAnimalType(AnimalType.Bear);
		AddAnimalType(AnimalType.Monkey);
		
		Invoke("ShowAnimals", 1);
	}

	private void Update () {
		
	}
	
	public void ShowAnimals(){
		
		// Placement runs before the fade, so the animals already sit in their spawn slots when the
		// animation first plays.
		PickAndPrepareSpawnGroup();
		endparticles.ShowEndParticles();
		darkmask.FadeIn();
	}
	

	private void OnDarkMaskFaded() {
		animation.SetToPercentageAndPlay(0);
	}
	
	private void OnAnimalsShowed() {
		
		animation.SetPlaySpeed(0);
		
		// Only animals matched by added types are shown; if none were matched, the loop does
		// nothing.
		used_airportAnimals.ForEach(animal => {
			animal.ShowHappyAnimalForPeriodMuted(0);
		});
		
		DispatchMessage("OnAnimalsShowed"  , this);
		
		// Three seconds later OnEndSceneDone clears any duplicate pending call and dispatches
		// OnEndAnimalSceneDone.
		Invoke("OnEndSceneDone", 3);		
		ShowLights();
	}

	private void OnEndSceneDone(){
		CancelInvoke("OnEndSceneDone");
		DispatchMessage("OnEndAnimalSceneDone", this);		
	}

	private void OnAnimalsHidden() {
		DispatchMessage("OnAnimalsHidden" , this);		
	}
	
	// should be called on the next level load, to reset animations
	public void HideAnimals(){
		// Resumes the frozen animation at normal speed and stops the looping light spin by its
		// name.
		animation.SetPlaySpeed(1);
		iTween.StopByName(animalLights.gameObject, "LightRotation");
	}
	
	void ShowLights() {
		iTween.ScaleTo(animalLights.gameObject, Vector3.one, 2.0f);
		RotateLights();
	}
	
	void RotateLights() {
		
	 	iTweenParams tweenparams = new iTweenParams();
	 	tweenparams.name = "LightRotation";
		tweenparams.isLocal = true;
		tweenparams.amount = new Vector3(0, 0, 1);
		tweenparams.time = 4;
		tweenparams.loopType = iTween.LoopType.loop;
		
		// One full local turn about z every four seconds, looped until HideAnimals stops it by
		// name.
		iTween.RotateBy(animalLights.gameObject, tweenparams.ToHash());
	}
	
	public void AddAnimalTypes(List<AnimalType> animalTypes){
		animalTypes.ForEach(animaltype => {
			AddAnimalType(animaltype);
		});
	}
	
	public void AddAnimalType(AnimalType animalType){
		PrepareAnimalType(animalType);
	}
	
	// is needed for both spawning and getting the total amount of animals for position pick
	
	private void PrepareAnimalType(AnimalType animalType){
		
		// A type is recorded even when no animal matches it, so adding it again neither retries
		// nor duplicates. Adding Cow twice still yields one cow.
		if(!used_animalTypes.Contains(animalType)){
			
			// Yields null if no available animal has this type; that type shows no animal.
			AirportAnimalEnd airportAnimal = available_airportAnimals.Find(animal => animal.animalType == animalType);
			// The type is recorded before the null check, so an unmatched type is never looked up
			// again.
			used_animalTypes.Add(animalType);
			if(airportAnimal != null){
				used_airportAnimals.Add(airportAnimal);
			}
		}
	}


	EndAnimalSpawnGroup PickEndSpawnGroup(){
		
		// The first group whose amountAnimalsRequired equals the animal count is chosen: five
		// matched types pick a five-animal group. A count with no such group returns null.
		return spawnGroups.Find(spawn => spawn.amountAnimalsRequired == used_airportAnimals.Count);
	}
	
	void PlaceAnimal(AirportAnimalEnd animal){
		// Needs chosenspawngroup to be set. Animals already marked isPlaced are skipped, which
		// keeps the tall animal from being placed a second time in the loop below.
		if(!chosenspawngroup.IsEmpty() && !animal.isPlaced){
			EndAnimalSpawnPos spawnpos = chosenspawngroup.FindSpawnPosForAnimal(animal, animal.isTallAnimal);
			
			spawnpos.AttachAnimal(animal);
		}
	}
	
	void PickAndPrepareSpawnGroup(){
		
		chosenspawngroup = PickEndSpawnGroup();
		// With no group of this size no animal is placed.
		if(chosenspawngroup == null){
			// Nothing is attached, but ShowAnimals still goes on to the particles and the fade.
			return;
		}

		//first, we find a tall animal in the set and then place it
		AirportAnimalEnd tallanimal = FindTallAnimal();
		
		// Only the first tall animal in the list gets this priority, and only when the group has a
		// tall position; otherwise it is placed in list order with the rest.
		if(tallanimal != null && chosenspawngroup.ContainsTallPosition()){
			PlaceAnimal(tallanimal);
		}
		
		used_airportAnimals.ForEach(animal => {
			PlaceAnimal(animal);
		});
		
	}
	
	AirportAnimalEnd FindTallAnimal(){
		return used_airportAnimals.Find(candidate => candidate.isTallAnimal == true);
	}
}
