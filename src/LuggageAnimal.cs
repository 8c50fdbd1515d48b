/*
 * Controls one animal at the luggage counter. On Start it picks a wanted LuggageType from its
 * animal's luggage group and announces it. A walker moves it in, and it then waits with a balloon
 * showing the wanted type. Once given matching luggage, it walks out to the object named animalout
 * and its walker is destroyed. The state goes from walking to waiting to gotluggage, and that
 * state decides what a finished walk means.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuggageAnimal : DispatchingMonoBehaviour {

    public AirportAnimal airportAnimal;
    public Transform headPoint;
    public AnimalState animalState;
	public LuggageType desiredLuggageType;
    public List<LuggageAnimalBalloon> balloons;

    GameObject animalWalkPoint;
    GameObject animalWalkerStartPoint;

    AnimalWalkScript animalWalker;
    LuggageHandler luggageHandler;
    AnimalPoint spawnPoint;
		
	void Start () {
        luggageHandler = UnityObjectHelper.FindObjectByType<LuggageHandler>();
        balloons = UnityObjectHelper.FindObjectsByTypeAsList<LuggageAnimalBalloon>();
	    airportAnimal = GetComponent<AirportAnimal>();
	    headPoint = airportAnimal.GetHeadPoint();

        desiredLuggageType = luggageHandler.GetRandomLugFromGroup(airportAnimal.animalLuggageGroup);
        DispatchMessage("OnAnimalWalkIn", desiredLuggageType);

        // Relies on a fixed hierarchy: this object sits under a walk point whose parent holds the
        // AnimalWalkScript.
        animalWalkPoint = transform.parent.gameObject;
        animalWalker = animalWalkPoint.transform.parent.GetComponent<AnimalWalkScript>();
        animalWalkerStartPoint = GameObject.Find("animalout");
	}

    public LuggageType getLuggageType() {
        return desiredLuggageType;
    }
    
    // Walk-in-animation:
	public void WalkIn(AirportAnimal animal, AnimalPoint spawnPoint) {
	    AnimalWalkScript walker = spawnPoint.GetComponentInChildren<AnimalWalkScript>();
        // Registering as a listener is what routes the walker's OnWalkingFinished back to this
        // component.
        walker.AddEventListener(gameObject);
        walker.AttachAnimal(animal);
        walker.MoveTo(spawnPoint.transform);
	    this.spawnPoint = spawnPoint;
        animalState = AnimalState.walking;
	}
    // Walk-out-animation: 
    public void WalkOutWithLuggage(GameObject luggage) {
        // Reparenting the walker under the exit point detaches it from the spawn point before the
        // walk-out begins.
        animalWalker.transform.parent = animalWalkerStartPoint.transform;
        animalState = AnimalState.gotluggage;
        Vector3 currentPosition = transform.position;
        Vector3 modifiedPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z + 0.3f);
        transform.position = modifiedPosition;

        DispatchMessage("OnSparkShowAtSpawnpoint", spawnPoint);
        // The spawn point's collider stays off while the animal leaves, until an animal at that
        // point finishes walking in.
        spawnPoint.collider.enabled = false;
        airportAnimal.ShowHappyAnimalForPeriod(3f);
        airportAnimal.AttachLuggage(luggage);

        GameObject animalBackPoint = GameObject.Find("animalout");
        HideBalloon();
        DispatchMessage("OnAnimalWalkOut", airportAnimal);
        animalWalker.MoveTo(animalBackPoint.transform);
    }


    // Event methods
    void OnWalkingFinished(AnimalWalkScript animalWalker) {
        LuggageAnimal animal = animalWalker.GetComponentInChildren<LuggageAnimal>();
        switch (animal.animalState) {
            case AnimalState.walking:
                FinishedWalking(animal);
                break;
            case AnimalState.gotluggage:
                FinishedWaiting();
                break;
        }
    }

    // Walk-in-Animation endet
    void FinishedWalking(LuggageAnimal luggageAnimal) {
        AirportAnimal animal = luggageAnimal.GetAirportAnimalComponent();
        luggageAnimal.animalState = AnimalState.waiting;
        // Takes the first balloon not yet placed on an animal; it is shown only if the animal has
        // no balloon already.
        LuggageAnimalBalloon balloon = balloons.Find(obj => !obj.positioned);          
        spawnPoint.collider.enabled = true;
        if (animal.GetComponentInChildren<LuggageAnimalBalloon>() == null) {
            balloon.ShowBalloonAtAnimal(balloon, animal);
        }
    }

    // Walk-out-Animation endet
    void FinishedWaiting() {
        Destroy(animalWalker.gameObject);        
    }



    public AirportAnimal GetAirportAnimalComponent() {
        return airportAnimal;
    }



    private void HideBalloon() {
        LuggageAnimalBalloon balloon = GetComponentInChildren<LuggageAnimalBalloon>();
        // Returns the balloon to the object named balloons before hiding it; hiding clears its
        // positioned flag so FinishedWalking can pick it again.
        balloon.transform.parent = GameObject.Find("balloons").transform;
        balloon.Hide();
    }
}
