/*
 * Walks one animal at a time into a destination animal minigame. BringAnimal hands the animal to
 * the outdoor walker, and when that walk ends the animal waits. It goes in when the door opens and
 * the destination has a free point; the indoor walker then takes it to the first free point. When
 * the indoor walk ends, the animal is attached to the minigame and the minigame's attached types
 * are saved in AirportManager. The held animal stays set from BringAnimal until that attachment,
 * which keeps IsReady false.
 */
using System.Collections.Generic;

public class AirportAnimalBringer : DispatchingMonoBehaviour
{
    /**
     * Members
     * **/
	public AirportDoor airportDoor;
	public AirportAnimalMinigame destinationMinigame;
    public AnimalWalkScript outdoorWalker;
    public AnimalWalkScript indoorWalker;
    
	private AirportAnimal animal;
    private bool isAnimalWaiting = false;    
    
    /**
     * Built-in
     * **/	
	void Start()
	{
		airportDoor.AddEventListener(gameObject);
        outdoorWalker.AddEventListener(gameObject);
        indoorWalker.AddEventListener(gameObject);
	}
    
    /**
     * Functionality
     * **/
    public void BringAnimal(AirportAnimal airportAnimal)
    {
        animal = airportAnimal;
        
        outdoorWalker.ResetAnimalWalkPoint();
        outdoorWalker.AttachAnimal(airportAnimal);
        outdoorWalker.MoveMuted();
    }
    
    /**
     * Event listeners
     * */
    void OnWalkingFinished(AnimalWalkScript animalWalkScript)
    {
        // Walkers are told apart by reference; any walker other than the outdoor one is treated as
        // the indoor one.
        if ( animalWalkScript == outdoorWalker )
        {
            isAnimalWaiting = true;
        }
        else
        {
            isAnimalWaiting = false;
            AttachAnimalToDestinationMinigame();
        }
    }
    
    private void AttachAnimalToDestinationMinigame()
    {
        destinationMinigame.AttachAnimals(animal);
        
        List<AnimalType> attachedAnimalTypes = destinationMinigame.GetAttachedAnimalTypes();
        // Saves the full set of attached types, not just the new one, so the manager's entry
        // matches the minigame.
        AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(destinationMinigame.minigameType, attachedAnimalTypes);
        
        // Clearing the field makes HasAnimal false, letting Airport's timer bring the next animal.
        animal = null;
    }
    
    void OnAirportDoorOpened(AirportDoor airportDoor)
    {
		// With no free point the animal keeps waiting and goes in at a later opening.
		if ( isAnimalWaiting && AsserDestinationMinigameFree() )
		{
			BringAnimalToMinigame();
            
            // Airport receives this message and takes no action on it.
            DispatchMessage("OnAnimalEnteredThroughDoor", null);
            
            isAnimalWaiting = false;
		}
    }
    
    private void BringAnimalToMinigame()
    {
        List<AirportAnimalPoint> freeAnimalPoints = destinationMinigame.GetFreeAnimalPoints();
        
        if ( freeAnimalPoints.Count > 0 )
        {
            animal.ShowHappyAnimalForPeriod(1f);
            
            indoorWalker.ResetAnimalWalkPoint();
            indoorWalker.AttachAnimal(animal);
            // Targets the first free point in child order.
            indoorWalker.MoveTo(freeAnimalPoints[0].transform);
        }
    }

    private bool AsserDestinationMinigameFree()
    {
        bool assertDestinationMinigameFree = false;
        
        if ( destinationMinigame.HasFreeAnimalPoints() )
        {
            assertDestinationMinigameFree = true;
        }
        
        return assertDestinationMinigameFree;
    }
    
    public bool HasAnimal()
    {
        bool hasAnimal = false;
        
        if ( animal != null )
        {
            hasAnimal = true;
        }
        
        return hasAnimal;
    }
    
    /// <summary>
    /// True only when no animal is held and the destination has a free point.
    /// </summary>
    public bool IsReady()
    {
        bool isReady = false;
        
        if ( !HasAnimal() && AsserDestinationMinigameFree() )
        {
            isReady = true;
        }
        
        return isReady;
    }
}
