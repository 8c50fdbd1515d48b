/*
 * Holds an animal minigame's child animal points, attaches animals to the first free ones, and
 * answers queries about attached animals and free points. Touches on the minigame or on any
 * attached animal are forwarded as the same OnAirportMinigameTouchAndRelease message from the base
 * class. When the minigame launches, each attached animal shows its happy state, about half the
 * time muted. For minigames with usesBigAnimal, the type of the animal attached last becomes
 * minigameBigAnimalType, which Airport passes on when loading the game.
 */
using System.Collections.Generic;
using System;

public class AirportAnimalMinigame : AirportBaseMinigame
{
    private List<AirportAnimalPoint> animalPoints;
        
    void Awake()
    {
       // Collected once, in child order; that order decides which point fills first and the order
       // of returned animals and types.
       animalPoints = new List<AirportAnimalPoint>(GetComponentsInChildren<AirportAnimalPoint>());
    }
    
    public override void OnAirportMinigameLaunching()
    {
        List<AirportAnimal> attachedAnimals = GetAttachedAnimals();
        foreach ( AirportAnimal animal in attachedAnimals )
        {
            ShowHappyAnimal(animal);
        }
    }
    
    private void ShowHappyAnimal(AirportAnimal animal)
    {
        // Integer Range excludes its upper bound, so this is 0 or 1, each about half the time.
        int randomHappyAnimal = UnityEngine.Random.Range(0, 2);
        if ( randomHappyAnimal == 1 )
        {
            animal.ShowHappyAnimalForPeriod(3f);
        }
        else
        {
            animal.ShowHappyAnimalForPeriodMuted(3f);
        }
    }
    
    public void AttachAnimals(List<AirportAnimal> airportAnimals)
    {
        foreach ( AirportAnimal airportAnimal in airportAnimals)
        {
            AttachAnimals(airportAnimal);
        }
    }
    
    /// <summary>
    /// Fills the first point without an animal; when every point is taken, the call does nothing.
    /// </summary>
    public void AttachAnimals(AirportAnimal airportAnimal)
    {
        AirportAnimalPoint freeAnimalPoint = animalPoints.Find(delegate(AirportAnimalPoint animalPoint) {
            return !animalPoint.HasAnimal();
        });
        
        if ( freeAnimalPoint != null )
        {
            SetBigAnimalTypeIfEnabled(airportAnimal);
            freeAnimalPoint.AttachAnimal(airportAnimal);
            // Listening to the animal lets its touches arrive here as OnAnimalTouchedAndReleased.
            airportAnimal.AddEventListener(gameObject);
        }
    }
    
    private void SetBigAnimalTypeIfEnabled( AirportAnimal airportAnimal )
    {
        if ( usesBigAnimal )
        {
            // Overwritten on each attachment, so with several animals the last one attached wins.
            minigameBigAnimalType = airportAnimal.animalType;
        }   
    }
    
    void OnTouchAndRelease( UnityInputDetectorTouch touch )
    {
        OnAirportMinigameToucheAndRelease(this);
    }
    
    void OnAnimalTouchedAndReleased( AirportAnimal airportAnimal )
    {
        OnAirportMinigameToucheAndRelease(this);
    }
    
    public List<AirportAnimal> GetAttachedAnimals()
    {
        List<AirportAnimal> attachedAnimals = new List<AirportAnimal>();
        
        foreach ( AirportAnimalPoint animalPoint in animalPoints )
        {
            if ( animalPoint.HasAnimal() )
            {
                attachedAnimals.Add(animalPoint.GetAttachedAnimal());
            }
        }
        
        return attachedAnimals;
    }
    
    public List<AnimalType> GetAttachedAnimalTypes()
    {
        List<AnimalType> attachedAnimalTypes = new List<AnimalType>();
        List<AirportAnimal> attachedAnimals = GetAttachedAnimals();
        
        attachedAnimals.ForEach(delegate(AirportAnimal animal) {
            attachedAnimalTypes.Add(animal.animalType);
        });
        
        return attachedAnimalTypes;
    }
    
    public int CountAllAnimalPoints()
    {
        int animalPointsAmount = animalPoints.Count;
        
        return animalPointsAmount;
    }
    
    /// <summary>
    /// Recounted on each call from the points' current state.
    /// </summary>
    public int CountFreeAnimalPoints()
    {
        int freeAnimalPoints = GetFreeAnimalPoints().Count;
        
        return freeAnimalPoints;
    }
    
    public List<AirportAnimalPoint> GetFreeAnimalPoints()
    {
        List<AirportAnimalPoint> freeAnimalPoints = animalPoints.FindAll(delegate(AirportAnimalPoint animalPoint) {
            return !animalPoint.HasAnimal();
        });
        
        return freeAnimalPoints;
    }
    
    public bool HasFreeAnimalPoints()
    {
        bool hasFreeAnimalPoints = false;
        
        if ( CountFreeAnimalPoints() > 0 )
        {
            hasFreeAnimalPoints = true;
        }
        
        return hasFreeAnimalPoints;
    }
    
    public bool HasAnimals()
    {
        bool hasAnimals = false;
        
        if ( GetAttachedAnimals().Count > 0 )
        {
            hasAnimals = true;
        }
        
        return hasAnimals;
    }
}
