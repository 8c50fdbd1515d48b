/*
 * Runs a find-the-item round for a queue of animals. PrepareStep loads the animals, preferring
 * those from the last played minigame, and builds the item field. StartStep registers the animals
 * for the end scene and walks in the first one. gamesCount indexes loadedAnimals and itemsToFind
 * in parallel. When an animal arrives, its target shows in a think balloon; a correct pick flies
 * to the animal, which walks off, and the next one comes in. After animalsToLoad finds, the end
 * animals are shown and the step reports completion to the GameStepManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame11Step1 : MonoBehaviour {
	public List<AirportAnimal> animalPrefabs;
	public int animalsToLoad = 3;
	public int maxWrongClicks = 3;

	/// <summary>
	/// Seconds between automatic highlights of the current target.
	/// </summary>
	private const float HIGHLIGHT_INTERVAL = 20f;

	private ItemsCaster itemsCaster;
	private FindItemThinkBalloon thinkBalloon;
	private List<AirportAnimal> loadedAnimals;
	private RandomList<AirportAnimal> randAnimalsList;

	private int wrongClicks = 0;
	private int gamesCount = 0;
	/// <summary>
	/// Tells OnWalkingFinished whether the finished walk was an arrival or a departure.
	/// </summary>
	private bool animalIsComing = true;
	private bool completed = false;

	private List<ItemBehaviour> itemsToFind;
	private AirportAnimal currentAnimal;

	private AreaSparks areaSparks;
	private AnimalWalkScript animalWalker;
	private Transform animalMoveToPoint;

	private EndCustomAnimalsScript endAnimals;

	//Sounds
	private AudioSource correctItemSound;
	private AudioSource incorrectItemSound;
	private AudioSource clickItemSound;

	private void PrepareStep() {
		areaSparks = GetComponentInChildren<AreaSparks>();
		itemsCaster = GetComponent<ItemsCaster>();
		// Gives one target per animal. It must be set before CreateNewField builds the field.
		itemsCaster.itemToFindAmount = animalsToLoad;
		animalWalker = GetComponentInChildren<AnimalWalkScript>();
		animalWalker.AddEventListener(gameObject);
		animalMoveToPoint = transform.Find("animalMoveToPos");
		thinkBalloon = GetComponentInChildren<FindItemThinkBalloon>();

		endAnimals = UnityObjectHelper.FindObjectByType<EndCustomAnimalsScript>();
		endAnimals.AddEventListener(gameObject);

		// This must exist before InitAnimals, because loading removes the chosen prefabs from it.
		randAnimalsList = new RandomList<AirportAnimal>(animalPrefabs);

		clickItemSound = transform.Find("clickitemSound").audio;

		InitAnimals();
		CreateNewField();
	}

	private void StartStep() {
		InitEndSceneAnimals();
		FindSounds();
		BringNewAnimal();
	}

	private void InitEndSceneAnimals() {
		loadedAnimals.ForEach( (animal) => {
			endAnimals.AddAnimalType(animal.animalType);
		});
	}
	private void InitAnimals() {
		loadedAnimals = new List<AirportAnimal>();
		LoadAnimalsFromAiport();
		// Fills the remaining slots at random. If one animal was loaded and animalsToLoad is 3,
		// two random prefabs are added.
		CreateLeftAnimals();
	}
	
	private void LoadAnimalsFromAiport() {
		List<AnimalType> animals = AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame();

		if(animals != null) {
			foreach(AnimalType type in animals) {
				AirportAnimal animalToLoad = animalPrefabs.Find( (animal) => animal.animalType == type);
				// A type that is not on this map is skipped.
				if(animalToLoad == null) {
					continue;
				}
				AddAnimalToGame(animalToLoad);
				// Removing the prefab keeps the random fill from picking the same one again.
				randAnimalsList.RemoveFromRemaining(animalToLoad);
			}
		}
	}

	private void CreateLeftAnimals() {
		for(int j = loadedAnimals.Count; j < animalsToLoad; j++) {
			AirportAnimal airportAnimal = randAnimalsList.GetAny();

			AddAnimalToGame(airportAnimal);
		}
	}

	private void AddAnimalToGame(AirportAnimal airportAnimal) {
		AirportAnimal newAnimal = Instantiate(airportAnimal) as AirportAnimal;

		// Parked far out of view until the walker brings it in.
		newAnimal.transform.position = new Vector3(100, 100, 100);
		
		newAnimal.transform.parent = transform;
		loadedAnimals.Add(newAnimal);
	}

	private void CreateNewField() {
		itemsCaster.CreateNewField();
		itemsToFind = itemsCaster.ItemsToFind();
	}

	private void BringNewAnimal() {
		currentAnimal = loadedAnimals[gamesCount];

		animalWalker.AttachAnimal(currentAnimal);
		animalWalker.MoveTo(animalMoveToPoint);
		animalIsComing = true;
	}

	private void OnWalkingFinished() {

		if(animalIsComing) {
			PrepareNewItemToFind();
		} else {
			// After the last find, the leaving animal is not replaced, so gamesCount never indexes
			// past the lists.
			if(!completed) {
				animalWalker.DetachAnimal();
				animalWalker.Reset();
				BringNewAnimal();
			}
		}
	}

	private void PrepareNewItemToFind() {
		ShowItemToFindInBalloon();
		// Cancelling first leaves only one pending highlight.
		CancelInvoke("HighlistItemToFind");
		Invoke("HighlistItemToFind", HIGHLIGHT_INTERVAL);
	}

	private void ShowItemToFindInBalloon() {
		thinkBalloon.SetThinkingSprite(itemsToFind[gamesCount]);
		itemsToFind[gamesCount].MoveItemColliderForward(-3.5f);
		thinkBalloon.AttachToAnimal(currentAnimal);
		thinkBalloon.Show();
	}

	private void OnTouchItem(ItemBehaviour item) {
		clickItemSound.Play();
	}
	private void OnItemSelected(ItemBehaviour item) {
		// After the last target is found no item is wanted any more.
		if(completed) {
			item.MoveBackToInitialPosition();
			return;
		}
		if(item == itemsToFind[gamesCount]) {
			ItemFound(item);
		} else {
			item.MoveBackToInitialPosition();
			WrongItemClicked(item);
		}
	}
	
	private void WrongItemClicked(ItemBehaviour item) {
		wrongClicks++;
		item.Shake();
		PlayIncorrectItemSound();

		// After maxWrongClicks misses, for example three, the target is highlighted and the count
		// restarts. A correct find does not reset the count.
		if(wrongClicks >= maxWrongClicks) {
			currentAnimal.ShowCuriousAnimalForPeriod(1f);
			itemsToFind[gamesCount].Hightlight();
			wrongClicks = 0;
		}
	}
	
	private void ItemFound(ItemBehaviour item) {
		CancelInvoke("HighlistItemToFind");

		currentAnimal.ShowHappyAnimalForPeriod(1.1f);
		thinkBalloon.Hide();
		// gamesCount advances here, but currentAnimal stays the same until BringNewAnimal, so the
		// item still flies to the animal that asked for it.
		gamesCount++;
		item.DisableCollider();
		PlayCorrectItemSound();
		ShowSparksAround(item.gameObject);
		MoveItemToAnimal(item);

		// StepCompleted sets completed, which stops OnWalkingFinished from bringing another
		// animal.
		if(gamesCount >= animalsToLoad) {
			StepCompleted();
		}
	}

	private void ShowSparksAround(GameObject target) {
		areaSparks.transform.position =
			Vector3Helper.ModifyXY(areaSparks.transform.position, target.transform.position.x, target.transform.position.y);

		areaSparks.StartSparks();
	}

	private void MoveItemToAnimal(ItemBehaviour item) {
		// Parenting makes the item leave together with the animal. The target is 0.1 closer in z,
		// and with the 0.4 s delay plus 0.6 s tween the animal starts leaving about a second
		// later.
		item.transform.parent = currentAnimal.transform;
		Vector3 targetPosition = currentAnimal.transform.position;
		targetPosition.z -= 0.1f;

		iTweenParams tweenParams = new iTweenParams();
		tweenParams.position = targetPosition;
		tweenParams.time = 0.6f;
		tweenParams.delay = 0.4f;
		tweenParams.easeType = iTween.EaseType.easeOutQuad;
		tweenParams.onComplete = "OnItemMovedToAnimal";
		tweenParams.onCompleteTarget = gameObject;

		iTween.MoveTo(item.gameObject, tweenParams.ToHash());
	}

	private void OnItemMovedToAnimal() {
		MoveOutAnimal();
	}

	private void MoveOutAnimal() {
		CancelInvoke("MoveOutAnimal");
		animalIsComing = false;
		animalWalker.MoveTo(transform.Find("animalMoveAwayPos"));
	}

	private void StepCompleted() {
		completed = true;

		// The end animals appear 0.7 s after the last find.
		Invoke("ShowEndAnimals", 0.7f);
	}
	
	private void ShowEndAnimals() {
		endAnimals.ShowAnimals();
	}

	/// <summary>
	/// Sent by the end scene script this object listens to.
	/// </summary>
	private void OnEndAnimalSceneDone() {
		EndStep();
	}
	
	private void EndStep() {
		GameStepManager manager = UnityObjectHelper.FindObjectByType<GameStepManager>();
		manager.StepComplete();
	}

	private void FindSounds() {
		// Both sounds are optional. TryPlaySound skips a missing source and one that is still
		// playing.
		if(transform.Find("CorrectItemSound")) {
			correctItemSound = transform.Find("CorrectItemSound").GetComponent<AudioSource>();
		}
		if(transform.Find("IncorrectItemSound")) {
			incorrectItemSound = transform.Find("IncorrectItemSound").GetComponent<AudioSource>();
		}
	}
	
	private void PlayCorrectItemSound() {
		TryPlaySound(correctItemSound);
	}
	
	private void PlayIncorrectItemSound() {
		TryPlaySound(incorrectItemSound);
	}
	
	private void TryPlaySound(AudioSource source) {
		if(source != null && !source.isPlaying) {
			source.Play();
		}
	}

	private void HighlistItemToFind() {
		// Reschedules itself every HIGHLIGHT_INTERVAL seconds until ItemFound or a new target
		// cancels it.
		CancelInvoke("HighlistItemToFind");
		itemsToFind[gamesCount].Hightlight();
		Invoke("HighlistItemToFind", HIGHLIGHT_INTERVAL);
	}
}
