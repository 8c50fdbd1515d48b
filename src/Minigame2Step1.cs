/*
 * Runs a luggage-belt minigame: animal customers arrive in batches at random spawn points, and
 * luggage, special items and at most one squirrel keep spawning on a timer until the last batch
 * has left. PrepareStep caches scene objects and must run before StartStep, which seeds the random
 * pools and starts the first batch. Animals arrive one every 0.5 s through SpawnRandomAnimals
 * re-invoking itself, and the luggage loop starts 1 s after a batch is placed. OnAnimalWalkIn and
 * OnAnimalWalkOut keep animalDesiredLuggages in step with the waiting animals, and the end runs
 * through OnMinigameEnd, OnAnimalsShowed and EndGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Minigame2Step1 : MonoBehaviour
{
    /// <summary>
    /// Deliveries needed before difficulty moves: two correct raise it, two incorrect lower it, and
    /// each counter resets on reaching its cap.
    /// </summary>
    private int maxAmountCorrLuggages = 2;
    private int maxAmountIncorrLuggages = 2;
    /// <summary>
    /// Respawns allowed after the first batch; with 2, three batches come in before the game can
    /// end.
    /// </summary>
    private int maxAmountOfBatches = 2;
    /// <summary>
    /// Cap on chair_special luggage for the whole game; further chair picks are re-rolled.
    /// </summary>
    private int maxAmountSpawnedChairs = 2;

    public List<Luggage> luggages;
    /// <summary>
    /// Holds one luggage prefab per waiting animal, used only for its luggageType; the same type
    /// may appear twice when two animals want it.
    /// </summary>
    public List<Luggage> animalDesiredLuggages;
    public List<AirportAnimal> animals;
    /// <summary>
    /// Animals currently in the scene; this list reaching zero drives both respawning and the end
    /// check.
    /// </summary>
    public List<AirportAnimal> spawnedAnimals;
    public List<AnimalType> mainSceneAnimalTypes;
    private DifficultyHandler difficultyHandler;
    private GameObject animalWalkerStartPoint;
    private LuggageBand luggageBand;
    private LuggageHandler luggageHandler;
    public Squirrel squirrelPrefab;
    /// <summary>
    /// Never reset, so only one squirrel appears per game.
    /// </summary>
    private bool squirrelSpawned;
    private bool firstLuggageSpawned;
    private int amountCorrectLuggages;
    private int amountIncorrectLuggages;
    private int batchOfNewCustomers;
    private int amountOfChairsSpawned;
    private bool mainSceneGroupIsSpawned;
    private bool turnedBeltOn;
    public AnimalWalkScript animalWalkerPrefab;
    public List<AnimalPoint> spawnPoints;
    public RandomList<AnimalPoint> randomSpawnPoints;
    public RandomList<AirportAnimal> randomAnimals;
    private GameStepManager gameStepManager;
    /// <summary>
    /// Remaining count for the current batch, kept in a field because Invoke cannot pass an
    /// argument to SpawnRandomAnimalsDelayed.
    /// </summary>
    private int amountOfAnimals;
    private EndCustomAnimalsScript endAnimals;
    private Transform luggageParent;

    /// <summary>
    /// The scene objects named animalin and luggages must exist, as later steps use them without
    /// null checks.
    /// </summary>
    void PrepareStep()
    {
        endAnimals = UnityObjectHelper.FindObjectByType<EndCustomAnimalsScript>();
        animalWalkerStartPoint = GameObject.Find("animalin");
        difficultyHandler = UnityObjectHelper.FindObjectByType<DifficultyHandler>();
        luggageBand = UnityObjectHelper.FindObjectByType<LuggageBand>();
        luggageHandler = UnityObjectHelper.FindObjectByType<LuggageHandler>();
        gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        spawnPoints = UnityObjectHelper.FindObjectsByTypeAsList<AnimalPoint>();
        luggageParent = GameObject.Find("luggages").transform;
    }

    void StartStep()
    {
        randomSpawnPoints = new RandomList<AnimalPoint>(spawnPoints);
        randomAnimals = new RandomList<AirportAnimal>(animals);
        mainSceneAnimalTypes = AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame();

        amountOfAnimals = difficultyHandler.amountOfAnimals;
        SpawnRandomAnimals(amountOfAnimals);

        // Runs right after the first animal is placed; the rest of the batch arrives later through
        // Invoke.
        DisableAllSpawnpoints();
    }

    /// <summary>
    /// Spawns one animal per call and schedules the next 0.5 s later until the count reaches zero,
    /// which schedules the luggage loop 1 s later. For 3: spawn, 2 left; spawn, 1 left; spawn, 0
    /// left; the next call starts the luggage timer. The chain continues only when GetAny returns a
    /// spawn point.
    /// </summary>
    public void SpawnRandomAnimals(int animalsToSpawn)
    {
        if (animalsToSpawn == 0)
        {
            Invoke("RandomizeSpawnLuggage", 1f);
            return;
        }

        AnimalPoint spawnpoint = randomSpawnPoints.GetAny();

        AirportAnimal newAnimal = null;
        if (spawnpoint)
        {
            //Instantiate walking script at in pos
            AnimalWalkScript animalWalkScript = (AnimalWalkScript)Instantiate(animalWalkerPrefab);
            animalWalkScript.transform.parent = spawnpoint.transform;
            // Parented to the spawn point but placed at the shared animalin entrance.
            animalWalkScript.transform.position = animalWalkerStartPoint.transform.position;


            newAnimal = GetRandomAnimal();
            // The added LuggageAnimal gets this object as a listener, and this class has the
            // matching OnAnimalWalkIn and OnAnimalWalkOut handlers.
            newAnimal.gameObject.AddComponent<LuggageAnimal>();
            newAnimal.transform.parent = spawnpoint.transform;
            endAnimals.AddAnimalType(newAnimal.animalType);
            LuggageAnimal luggageAnimal = newAnimal.GetComponent<LuggageAnimal>();
            luggageAnimal.AddEventListener(this.gameObject);
            luggageAnimal.WalkIn(newAnimal, spawnpoint);
            spawnedAnimals.Add(newAnimal);

            animalsToSpawn--;
            amountOfAnimals = animalsToSpawn;
            Invoke("SpawnRandomAnimalsDelayed", 0.5f);
        }
    }

    /// <summary>
    /// Takes the last minigame's animal types first, one per call, then falls back to random
    /// prefabs; a chosen main-scene prefab is also passed to RemoveFromRemaining on randomAnimals.
    /// </summary>
    private AirportAnimal GetRandomAnimal()
    {
        AirportAnimal animal = null;
        if (mainSceneAnimalTypes == null || mainSceneAnimalTypes.Count == 0)
        {
            animal = (AirportAnimal)Instantiate(randomAnimals.GetAny());
        }
        else
        {
            AnimalType mainSceneAnimalType = GetAnimalTypeFromMainScene();
            animal = (AirportAnimal)Instantiate(animals.Find((AirportAnimal correctAnimal) => correctAnimal.animalType == mainSceneAnimalType));
            randomAnimals.RemoveFromRemaining(animals.Find((AirportAnimal correctAnimal) => correctAnimal.animalType == mainSceneAnimalType));
        }

        return animal;
    }

    /// <summary>
    /// Returns the first entry and drops it from the list.
    /// </summary>
    private AnimalType GetAnimalTypeFromMainScene()
    {
        AnimalType type = AnimalType.Elephant;
        for (int i = 0; i < mainSceneAnimalTypes.Count; i++)
        {
            type = mainSceneAnimalTypes[i];
            mainSceneAnimalTypes.Remove(type);
            break;
        }
        return type;
    }

    void SpawnRandomAnimalsDelayed()
    {
        SpawnRandomAnimals(amountOfAnimals);
    }

    /// <summary>
    /// Starts the next batch after rebuilding the luggage type, animal and spawn point pools;
    /// batchOfNewCustomers counts only respawns, not the first batch.
    /// </summary>
    private void RespawnAnimals()
    {
        luggageHandler.randomLuggageTypes = new RandomList<LuggageType>(luggageHandler.luggageTypes);
        randomAnimals = new RandomList<AirportAnimal>(animals);
        randomSpawnPoints = new RandomList<AnimalPoint>(spawnPoints);

        amountOfAnimals = difficultyHandler.amountOfAnimals;
        SpawnRandomAnimals(amountOfAnimals);

        batchOfNewCustomers++;
    }

    private void OnAnimalWalkIn(LuggageType type)
    {
        animalDesiredLuggages.Add(luggages.Find((Luggage luggage) => luggage.luggageType == type));
    }

    private void OnAnimalWalkOut(AirportAnimal animal)
    {
        LuggageAnimal luggageAnimal = animal.GetComponent<LuggageAnimal>();

        spawnedAnimals.Remove(animal);
        // Removes only the first entry of the leaving animal's type, so a second animal wanting
        // the same type keeps its entry.
        animalDesiredLuggages.Remove(animalDesiredLuggages.Find((Luggage luggage) => luggage.luggageType == luggageAnimal.desiredLuggageType));

        // With maxAmountOfBatches 2: first batch leaves at 0, respawn, 1; second leaves, respawn,
        // 2; third leaves and the game can end.
        if (spawnedAnimals.Count == 0 && batchOfNewCustomers != maxAmountOfBatches)
        {
            RespawnAnimals();
        }

        // After a respawn the first new animal is added in the same call when a spawn point is
        // found, so the end check sees a non-empty list.
        CheckIfGameFinished();
    }

    /// <summary>
    /// Self-rescheduling loop; CancelInvoke first drops any other pending call, such as the one
    /// each finished batch schedules, so only one timer is left.
    /// </summary>
    private void RandomizeSpawnLuggage()
    {
        luggageBand.TurnBeltOn();
        CancelInvoke("RandomizeSpawnLuggage");

        CheckLuggagesToSpawn();

        // Higher band speed shortens gaps: speed 1 gives 1.0 to 1.9 s before the next spawn, speed
        // 2 gives 0.5 to 1.4 s.
        float minWaitTime = 1.5f - difficultyHandler.rotatingBandSpeed / 2;
        float maxWaitTime = 2.4f - difficultyHandler.rotatingBandSpeed / 2;
        Invoke("RandomizeSpawnLuggage", UnityEngine.Random.Range(minWaitTime, maxWaitTime));
    }

    private void CheckLuggagesToSpawn()
    {
        // If no animal is waiting this index is 0 and the wanted-luggage branch is skipped.
        int randomIndex = UnityEngine.Random.Range(0, animalDesiredLuggages.Count);
        int randomIndexAllLuggages = UnityEngine.Random.Range(0, luggages.Count);
        // Three equal outcomes: 0 is squirrel or random luggage, 1 is luggage someone wants (or as
        // 0 when no one waits), 2 is special paper or random luggage.
        int randomChance = UnityEngine.Random.Range(0, 3);

        if (randomChance == 1 && animalDesiredLuggages.Count > 0)
        {
            SpawnLuggage(animalDesiredLuggages[randomIndex].luggageType);
        }
        else if (randomChance == 2)
        {
            // Within outcome 2, one pick in three is paper_special, otherwise any luggage prefab.
            if (UnityEngine.Random.Range(0, 3) == 1)
            {
                SpawnLuggage(LuggageType.paper_special);
            }
            else
            {
                SpawnLuggage(luggages[randomIndexAllLuggages].luggageType);
            }
        }
        else
        {
            // Outcome 0, and 1 with nobody waiting, gives the squirrel once, but only after some
            // luggage has appeared.
            if (!squirrelSpawned && firstLuggageSpawned)
            {
                SpawnSquirrel();
            }
            else
            {
                SpawnLuggage(luggages[randomIndexAllLuggages].luggageType);
            }
        }
    }

    /// <summary>
    /// Non-chair instances get this object as a listener, matching OnCorrectLuggageGiven and
    /// OnIncorrectLuggageGiven here.
    /// </summary>
    private void SpawnLuggage(LuggageType type)
    {
        Luggage luggage = luggages.Find((Luggage obj) => obj.luggageType == type);
        Luggage newLuggage = null;

        if (luggage.luggageType == LuggageType.chair_special)
        {
            SpawnChairLuggageIfAble(luggage);
        }
        else
        {

            newLuggage = (Luggage)Instantiate(luggage);
            newLuggage.AddEventListener(this.gameObject);
            newLuggage.transform.parent = luggageParent;
        }

        // Set even when a capped chair was re-rolled, which lets the squirrel appear on later
        // rolls.
        firstLuggageSpawned = true;
    }

    private void SpawnSquirrel()
    {
        Instantiate(squirrelPrefab);
        squirrelSpawned = true;
    }

    /// <summary>
    /// At the cap the chair pick becomes a fresh CheckLuggagesToSpawn roll, which may pick a chair
    /// again and recurse until another outcome comes up.
    /// </summary>
    private void SpawnChairLuggageIfAble(Luggage luggage)
    {
        Luggage newLuggage = null;

        if (amountOfChairsSpawned < maxAmountSpawnedChairs)
        {
            amountOfChairsSpawned++;

            newLuggage = (Luggage)Instantiate(luggage);
            newLuggage.transform.parent = luggageParent;
        }
        else
        {
            CheckLuggagesToSpawn();
        }
    }

    public void OnCorrectLuggageGiven(Luggage luggage)
    {
        amountCorrectLuggages++;

        if (amountCorrectLuggages == maxAmountCorrLuggages)
        {
            amountCorrectLuggages = 0;

            difficultyHandler.IncreaseLevel();
        }
    }

    public void OnIncorrectLuggageGiven(Luggage luggage)
    {
        amountIncorrectLuggages++;

        if (amountIncorrectLuggages == maxAmountIncorrLuggages)
        {
            amountIncorrectLuggages = 0;

            difficultyHandler.DecreaseLevel();
        }
    }

    /// <summary>
    /// Fires only when the scene is empty after the last allowed respawn: stops the luggage loop
    /// and calls OnMinigameEnd 4 s later.
    /// </summary>
    private void CheckIfGameFinished()
    {
        if (spawnedAnimals.Count == 0 && batchOfNewCustomers == maxAmountOfBatches)
        {
            CancelInvoke("RandomizeSpawnLuggage");

            Invoke("OnMinigameEnd", 4f);
        }
    }

    void DisableAllSpawnpoints()
    {
        foreach (AnimalPoint point in spawnPoints)
            point.collider.enabled = false;
    }

    void OnMinigameEnd()
    {
        // Registers for the display's completion, handled by OnAnimalsShowed, which ends the step
        // 2 s later.
        endAnimals.AddEventListener(this.gameObject);
        endAnimals.ShowAnimals();

        luggageBand.TurnBeltOff();
    }

    void OnAnimalsShowed()
    {
        Invoke("EndGame", 2);
    }

    void EndGame()
    {
        gameStepManager.StepComplete();
    }

    void OnSparkShowAtSpawnpoint(AnimalPoint spawnPoint)
    {
        // Starts the first AreaSparks found under the given spawn point.
        AreaSparks spark = spawnPoint.GetComponentInChildren<AreaSparks>();
        spark.StartSparks();
    }
}
