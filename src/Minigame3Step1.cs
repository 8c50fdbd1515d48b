/*
 * Runs the line-up step: PrepareStep builds the animal set, first the types from the last minigame
 * and then random prefabs up to animalsLoadLimit, and puts one random animal in each container.
 * When a dragged animal crosses the line, OnAnimalEnteringLine gives it the next spot by spot_ID
 * and a random walker takes it there. Each OnWalkingFinished counts a filled spot, and once every
 * spot is filled the step completes 1 s later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame3Step1 : MonoBehaviour
{
    private List<Minigame3AnimalContainer> animalsContainers;
    public List<AirportAnimal> loadable_animals;
    private List<AirportAnimal> animals;
    private List<AnimalSpot> animalspots;
    private int total_amount_of_spots;
    public int animalsLoadLimit;
    private int amountOfAnimalsLoaded;
    private int amount_spots_filled;
    private int current_spot_index;
    private EnterLineCollider linecollider;
    private RandomList<AnimalWalkScript> animalwalkers;
    private EndCustomAnimalsScript customEndAnimals;
    private float mostForwardZvalue;
    private AreaSparks floorSparks;

    void Start()
    {

    }

    /// <summary>
    /// Order matters: LoadRemainderOfAnimals uses the count set by LoadAnimalsFromAirport, and
    /// PrepareAnimals draws from the animals both of them fill.
    /// </summary>
    void PrepareStep()
    {
        floorSparks = transform.Find("Background/Line").GetComponentInChildren<AreaSparks>();

        animals = new List<AirportAnimal>();
        customEndAnimals = UnityObjectHelper.FindObjectByType<EndCustomAnimalsScript>();
        List<AnimalWalkScript> walkers = new List<AnimalWalkScript>(this.transform.Find("EnterLineCollider").GetComponentsInChildren<AnimalWalkScript>());
        walkers.ForEach(delegate(AnimalWalkScript walker)
        {
            walker.AddEventListener(this.gameObject);
        });
        animalwalkers = new RandomList<AnimalWalkScript>(walkers);

        linecollider = UnityObjectHelper.FindObjectByType<EnterLineCollider>();
        linecollider.AddEventListener(this.gameObject);
        animalsContainers = new List<Minigame3AnimalContainer>(UnityObjectHelper.FindObjectsByType<Minigame3AnimalContainer>());
        animalspots = new List<AnimalSpot>(UnityObjectHelper.FindObjectsByType<AnimalSpot>());

        animalsContainers.ForEach(delegate(Minigame3AnimalContainer animalcontainer)
        {
            animalcontainer.AddEventListener(this.gameObject);
        });

        animalspots.ForEach(delegate(AnimalSpot animalspot)
        {
            animalspot.AddEventListener(this.gameObject);
        });

        LoadAnimalsFromAirport();
        LoadRemainderOfAnimals();
        PrepareAnimals();
    }

    void StartStep()
    {

    }

    /// <summary>
    /// Spots are taken in spot_ID order from 0, as current_spot_index starts at 0 and rises once
    /// per entering animal.
    /// </summary>
    private AnimalSpot FindAnimalSpot()
    {
        return animalspots.Find(delegate (AnimalSpot animalspot)
        {
            return animalspot.spot_ID == current_spot_index;
        });
    }

    void OnWalkingFinished(AnimalWalkScript animalwalk)
    {
        // Turns the line trigger back on for the next animal.
        linecollider.Enable();
        amount_spots_filled++;
        animalwalk.DetachAnimal();
        if (amount_spots_filled >= animalspots.Count)
        {
            Invoke("CompleteStep", 1);
        }
    }

    void OnAnimalEnteringLine(AirportAnimal animal)
    {
        AnimalSpot spot = FindAnimalSpot();
        current_spot_index++;
        spot.SetAnimalType(animal.animalType);

        AnimalWalkScript walker = animalwalkers.GetAny();
        walker.AttachAnimal(animal);
        walker.MoveTo(spot.transform);
    }

    /// <summary>
    /// The floor sparks only while no spot is filled. A touched animal behind the current front
    /// value moves 0.05 ahead of it: start z 0 gives front -0.01, the first touch sets -0.06,
    /// another animal's touch -0.11; retouching the front animal changes nothing.
    /// </summary>
    void OnAnimalTouched(AirportAnimal animal)
    {
        if(amount_spots_filled == 0)
        {
            HighlightFloor();
        }
        if (animal.transform.localPosition.z > mostForwardZvalue)
        {
            mostForwardZvalue -= 0.05f;
            SetAnimalLocalPosition(animal, mostForwardZvalue);
        }
    }

    void Update()
    {
    }

    void CompleteStep()
    {
        UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
    }

    /// <summary>
    /// The kinematic Rigidbody without gravity lets the line's trigger detect the animal while
    /// physics leaves its position alone.
    /// </summary>
    void PrepareAnimals()
    {
        RandomList<AirportAnimal> randomAnimals = new RandomList<AirportAnimal>(animals);
        Debug.Log("animal count " + animals.Count);
        foreach (Minigame3AnimalContainer animalcontainer in animalsContainers)
        {
            AirportAnimal animal = randomAnimals.GetAny();
            animal.gameObject.AddComponent<Drag>();
            animal.gameObject.AddComponent<Rigidbody>();
            animal.gameObject.rigidbody.isKinematic = true;
            animal.gameObject.rigidbody.useGravity = false;
            animalcontainer.AttachAnimal(animal);
            animalcontainer.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }

        // Seeds the front value just ahead of the first container's animal, for OnAnimalTouched.
        mostForwardZvalue = animalsContainers[0].GetAnimal().transform.localPosition.z - 0.01f;
    }

    private void SetAnimalLocalPosition(AirportAnimal animal, float newPosZ){
        animal.transform.localPosition = Vector3Helper.ModifyZ(animal.transform.localPosition, newPosZ);
    }

    /// <summary>
    /// Fills up to animalsLoadLimit: limit 5 with 2 from the airport loads 3 random prefabs; if the
    /// airport gave more than the limit, the loop adds none.
    /// </summary>
    private void LoadRemainderOfAnimals(){
        int amountToLoad = animalsLoadLimit - amountOfAnimalsLoaded;

        for (int i = 0; i < amountToLoad; i++){
            int index = UnityEngine.Random.Range(0, loadable_animals.Count);
            AirportAnimal animal = loadable_animals[index];
            CreateAnimal(animal);
        }
    }
    

    private void LoadAnimalsFromAirport(){
        List<AnimalType> animalsOfMainScene = AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame();

        if(animalsOfMainScene != null){
            foreach(AnimalType type in animalsOfMainScene){

                AnimalType animaltype = type;
                AirportAnimal animal = loadable_animals.Find(delegate (AirportAnimal candidate)
                {
                    return candidate.animalType == animaltype;
                });
                // A type already used or not on this map has no prefab left and is skipped.
                if (animal == null)
                {
                    continue;
                }

                CreateAnimal(animal);
                amountOfAnimalsLoaded++;
            }
        }
    }

    /// <summary>
    /// Removing the source from loadable_animals keeps each prefab to one copy, and each created
    /// type is recorded for the end display; AttachAnimal later reparents and moves the instance.
    /// </summary>
    private void CreateAnimal(AirportAnimal sourceAnimal){
        AirportAnimal animal = (AirportAnimal)Instantiate(sourceAnimal, new Vector3(500, 500, 0), Quaternion.Euler(new Vector3(0, 0, 0)));
        animals.Add(animal);
        loadable_animals.Remove(sourceAnimal);
        customEndAnimals.AddAnimalType(animal.animalType);
    }

    private void HighlightFloor()
    {
        floorSparks.StartSparks();
    }
}
