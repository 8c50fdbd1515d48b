/*
 * The coin step of the phone game. PrepareStep spawns the animal, places it at a phone point
 * chosen by its type, disables the keypad and listens to the coin manager. StartStep then starts
 * the coins. Each coin sum is shown on the phone. When every coin has entered, the animal looks
 * happy and the step completes a second later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game10Step1 : MonoBehaviour
{

    private GameStepManager gameStepManager;
    private AirportAnimal animal;
    private CoinManager coinManager;
    private PhoneManager phoneManager;

    // Use this for initialization
    void Start()
    {

    }

    private void PrepareStep()
    {        
        gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();        

        phoneManager = UnityObjectHelper.FindObjectByType<PhoneManager>();
        phoneManager.DesactivatePhonePadInteraction();
        coinManager = UnityObjectHelper.FindObjectByType<CoinManager>();
		// Registers for OnDisplayCoinsSum and OnAllCoinEntered, which are handled below.
		coinManager.AddEventListener (gameObject);

		CreateAnimal();	
		PositionAnimal();
    }

    void CreateAnimal()
    {
		UnityObjectHelper.FindObjectByType<AnimalSpawnerGame10>().InitiateAnimal();
		animal = UnityObjectHelper.FindObjectByType<AirportAnimal>();
    }

    void PositionAnimal()
    {
		AnimalWalkScript animalWalk = UnityObjectHelper.FindObjectByType<AnimalWalkScript>();
		PhonePoint point = FindAppropriatePhonePoint(animal);	
		point.PlaceAnimalAtPhonePosition (animalWalk);
    }

    PhonePoint FindAppropriatePhonePoint(AirportAnimal animal)
    {       
		List<PhonePoint> phonePoints = new List<PhonePoint>(GetComponentsInChildren<PhonePoint>());
        PhonePoint point;
        if (animal.animalType == AnimalType.Bear)
        {
            // Bears use the "High" point and every other type uses "Low". Find returns null when
            // no child point carries that name.
            point = phonePoints.Find(p => p.phonePosition == "High");
        }
        else
        {
            point = phonePoints.Find(p => p.phonePosition == "Low");
        }
        return point;
    }

    private void StartStep()
    {
        coinManager.Initialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

	void OnAllCoinEntered()
	{
		animal.ShowHappyAnimalForPeriod(1f);
		// The one-second delay matches the happy period before the step manager is told.
		Invoke("CompleteStep", 1f);
	}

    void OnDisplayCoinsSum(float sum)
    {
        phoneManager.DisplayMoney(sum);
    }

    void CompleteStep()
    {
        gameStepManager.StepComplete();
    }
}
