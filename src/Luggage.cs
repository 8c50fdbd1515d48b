/*
 * Drives one piece of luggage. It rides through seven named scene points as a chain of iTween
 * moves, can be dragged off by the player, and is judged against the wanted LuggageType of a
 * waiting animal it is dropped on. A match hands the object to the animal, which walks out with
 * it. A mismatch, or a drop outside any trigger, slides the piece down out of view and destroys
 * it. The drag, trigger and busy flags, together with the collider's enabled state, decide which
 * path runs, and outcomes go out through DispatchMessage.
 */
using UnityEngine;

public class Luggage : DispatchingMonoBehaviour {
	
    public LuggageType luggageType;

    /// <summary>
    /// Waypoints are found by name in Start. Each leg's completion callback starts the next leg,
    /// and the chain ends in ArrivedAtLastPoint.
    /// </summary>
    GameObject firstPoint;
    GameObject secondPoint;
    GameObject thirdPoint;
    GameObject fourthPoint;
    GameObject fifthPoint;
    GameObject sixthPoint;
    GameObject lastPoint;

    /// <summary>
    /// Set by any drag movement and cleared when a drop lands outside a trigger, so only luggage
    /// that has been dragged can be handed over.
    /// </summary>
    bool ableToGive = false;
    bool isDragged = false;
    bool isInTrigger = false;

    /// <summary>
    /// Stops the same piece from being handed over twice, because OnTriggerStay fires on every
    /// physics step while objects overlap.
    /// </summary>
    bool luggageIsBusy = false;
    /// <summary>
    /// Records whether the last drag raycast hit the belt; this decides whether the piece is pushed
    /// back in depth when it leaves.
    /// </summary>
    bool onBand;

    AudioSource giveWrongLuggageSound;
    AudioSource pickupFromConveyorSound;

    Transform shadow;
    DifficultyHandler difficultyHandler;

    void Start () {
        shadow = transform.FindChild("Shadow");

        difficultyHandler = UnityObjectHelper.FindObjectByType<DifficultyHandler>();

        firstPoint = GameObject.Find("luggage_startpoint");
        secondPoint = GameObject.Find("luggage_secondpoint");
        thirdPoint = GameObject.Find("luggage_thirdpoint");
        fourthPoint = GameObject.Find("luggage_fourthpoint");
        lastPoint = GameObject.Find("luggage_lastpoint");
        fifthPoint = GameObject.Find("luggage_fifthpoint");
        sixthPoint = GameObject.Find("luggage_sixthpoint");
        // Placing the piece on the first point makes the opening leg zero length, so the ride
        // effectively starts toward the second point.
        transform.position = firstPoint.transform.position;
        MoveToFirstPoint();
	    FindSounds();
	}

    //Event methods

    void OnDragStart(Drag drag) {
        shadow.gameObject.renderer.enabled = false;
        isDragged = true;
        // Stopping the tween breaks the waypoint chain, so a dragged piece does not resume riding
        // the belt.
        iTween.Stop(gameObject);
        PlayPickupSound();
        MoveToFront();
    }

    void OnDrag(Drag drag) {
        ableToGive = true;
        RaycastHit hit;
        // Casts 100 units along +z from the piece; any hit object carrying a LuggageBand counts as
        // being over the belt.
        bool isDownHit = Physics.Raycast(transform.position, Vector3.forward, out hit, 100f);
        if (isDownHit) {
            if (hit.transform.gameObject.GetComponent<LuggageBand>()) {
                onBand = true;
            }
            else { onBand = false; }
        }
        else { onBand = false; }
    }

    void OnDragEnd(Drag drag) {
        isDragged = false;
        // A disabled collider means the piece was already handed over or is leaving, so nothing
        // happens. A drop over a trigger is left for OnTriggerStay to resolve on a later physics
        // step.
        if (collider.enabled && !isInTrigger) {
            ableToGive = false;
            MoveOutScreen();
        }
    }

    void OnTriggerExit(Collider c) {
        isInTrigger = false;
    }

    void OnTriggerStay(Collider c) {
        isInTrigger = true;
        // Acts only after release, only on an object with a LuggageAnimal below it, and only for
        // luggage that was dragged.
        if (!isDragged && c.gameObject.GetComponentInChildren<LuggageAnimal>() != null && ableToGive) {
            LuggageAnimal luggageAnimalComponent = c.gameObject.GetComponentInChildren<LuggageAnimal>();
            // Both branches require a waiting animal. An animal that is still walking in or
            // already has luggage is ignored, and the piece stays where it was dropped.
            if (luggageAnimalComponent.getLuggageType() == luggageType && luggageAnimalComponent.animalState == AnimalState.waiting) {
                GiveCorrLuggageToAnimal(luggageAnimalComponent);
            } else if (luggageAnimalComponent.animalState == AnimalState.waiting && !luggageIsBusy) {
                GiveIncorrLuggageToAnimal(luggageAnimalComponent);
            }
        }
    }

    // Give Luggage
    void GiveCorrLuggageToAnimal(LuggageAnimal animal) {
        if (!luggageIsBusy) {
            luggageIsBusy = true;
            // Disabling the collider stops further trigger callbacks and makes OnDragEnd skip the
            // drop-out path.
            collider.enabled = false;
            GetComponent<Drag>().StopDragging();
            animal.WalkOutWithLuggage(gameObject);
            DispatchMessage("OnCorrectLuggageGiven", this);
        }
    }
    void GiveIncorrLuggageToAnimal(LuggageAnimal animal) {
        if (!luggageIsBusy) {
            luggageIsBusy = true;
            // The wrong animal looks curious for half a second while the piece slides away.
            animal.airportAnimal.ShowCuriousAnimalForPeriod(0.5f);
            MoveOutScreen();
            DispatchMessage("OnIncorrectLuggageGiven", this);
		}
    }
    
    // Movements
    public void MoveOutScreen() {
        // Luggage dropped off the belt is first pushed 1.5 units along +z. Together with the 0.5
        // pulled forward on pickup, that is a net shift of +1.0 from its belt depth.
        if (!onBand) {
            MoveToBack();
        }
        Vector3 curlugpoint = transform.position;
        // The target is three units straight down. At speed 6 the move takes half a second, then
        // ArrivedAtLastPoint destroys the object.
        Vector3 pointtomove = new Vector3(curlugpoint.x, curlugpoint.y - 3, curlugpoint.z);
        iTweenParams newPara = new iTweenParams();
        newPara.position = pointtomove;
        newPara.onComplete = "ArrivedAtLastPoint";
        newPara.speed = 6;
        newPara.onCompleteTarget = gameObject;
        iTween.MoveTo(gameObject, newPara.ToHash());
        PlayGiveWrongLuggageSound();
        // Disabling the collider keeps a piece that is already leaving from triggering a
        // hand-over.
        collider.enabled = false;
    }
    private void ArrivedAtLastPoint() {
        Destroy(gameObject);
    }
    void MoveToFront() {
		Vector3 pointtomove = new Vector3(transform.position.x,transform.position.y,transform.position.z - 0.5f);
		transform.position = pointtomove;
	}

    void MoveToBack() {
        Vector3 pointtomove = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1.5f);
        transform.position = pointtomove;
    }
    // Sound method;
    void FindSounds() {
        if (transform.Find("GiveWrongLuggageSound")) {
            giveWrongLuggageSound = transform.Find("GiveWrongLuggageSound").GetComponent<AudioSource>();
        }
        if (transform.Find("PickupFromConveyorSound")) {
            pickupFromConveyorSound = transform.Find("PickupFromConveyorSound").GetComponent<AudioSource>();
        }
	}
    void PlayPickupSound() {
        TryPlaySound(pickupFromConveyorSound);
    }
    void PlayGiveWrongLuggageSound() {
        giveWrongLuggageSound.Play();
    }
    void TryPlaySound(AudioSource source) {
        if ((source != null) && !source.isPlaying) { 
            source.Play(); 
        }
    }

    public void MoveToFirstPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = firstPoint.transform.position;
        newPara.onComplete = "MoveToSecondPoint";
        // Speed is read fresh on each leg, so a difficulty change takes effect at the next
        // waypoint rather than partway through a leg.
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }

    public void MoveToSecondPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = secondPoint.transform.position;
        newPara.onComplete = "MoveToThirdPoint";
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }

    public void MoveToThirdPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = thirdPoint.transform.position;
        newPara.onComplete = "MoveToFourthPoint";
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }

    public void MoveToFourthPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = fourthPoint.transform.position;
        newPara.onComplete = "MoveToFifthPoint";
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }

    public void MoveToFifthPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = fifthPoint.transform.position;
        newPara.onComplete = "MoveToSixthPoint";
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }

    public void MoveToSixthPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = sixthPoint.transform.position;
        newPara.onComplete = "MoveToLastPoint";
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }

    public void MoveToLastPoint() {
        iTweenParams newPara = new iTweenParams();
        newPara.position = lastPoint.transform.position;
        newPara.onComplete = "ArrivedAtLastPoint";
        newPara.speed = difficultyHandler.rotatingBandSpeed;
        newPara.onCompleteTarget = gameObject;
        newPara.easeType = iTween.EaseType.linear;
        iTween.MoveTo(gameObject, newPara.ToHash());
    }
}
