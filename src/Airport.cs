/*
 * Builds and runs the airport hub scene. Awake has the shared AirportManager close out the last
 * played minigame. Start then finds the child minigames and fills up to three animal minigames
 * with animals, restoring saved ones and drawing random new ones. It also snaps the swipe view to
 * the last played or starting minigame and starts the clouds and planes. After loading, the scene
 * shows the reward board or scrolls to the nearest occupied animal minigame, and every five
 * seconds it tries to walk a new animal to the bringer's destination. Touch releases launch
 * minigames unless they end a long swipe.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class Airport : MonoBehaviour
{
    /**
     * Members
     * **/
	
	public MinigameType startingMinigameType = MinigameType.MiniGame7SecurityCheck;
	/// <summary>
	/// Searched by animalType whenever animals are instantiated; the first prefab with a matching
	/// type is cloned.
	/// </summary>
	public List<AirportAnimal> animalPrefabs = new List<AirportAnimal>();
	/// <summary>
	/// Split into a big and a small pool by luggageGroup at Start; bags in any other group are
	/// never drawn.
	/// </summary>
	public List<AirportAnimalBag> animalBagPrefabs = new List<AirportAnimalBag>();
	
	/// <summary>
	/// Every AirportBaseMinigame under this object; all minigame-type lookups search this list, so
	/// results follow child order.
	/// </summary>
	private List<AirportBaseMinigame> airportMinigames = new List<AirportBaseMinigame>();
	/// <summary>
	/// Animal minigames that received animals this visit, restored ones first and newly filled ones
	/// after; drives the swipe lock and the closest-minigame search.
	/// </summary>
	private List<AirportAnimalMinigame> occupiedAnimalMinigames = new List<AirportAnimalMinigame>();
    private AirportSwipeContainer swipeContainer;
    /// <summary>
    /// Static, so it is built only once and keeps whatever state GetAny and RemoveFromRemaining
    /// leave in it across later loads of this scene.
    /// </summary>
    private static RandomList<AnimalType> randomAnimalTypes;
    private RandomList<AirportAnimalBag> randomBigAnimalBags;
    private RandomList<AirportAnimalBag> randomSmallAnimalBags;
    /// <summary>
    /// Chosen during Start and cleared by the first scroll to it, so the view moves there at most
    /// once per visit.
    /// </summary>
    private AirportAnimalMinigame animalMinigameToShow;
    /// <summary>
    /// Swipe delta above which a touch release counts as part of a drag rather than a tap.
    /// </summary>
    private float airportLongSwipe = 0.15f;
    /// <summary>
    /// Set and cleared by the SwipeStarted and SwipeEnded messages from the swipe container.
    /// </summary>
    private bool isAirportSwiping = false;
    private AirportAnimalBringer animalBringer;
    private CollectionBoard collectionBoard; 
    private HomeButton homeButton;
    private AudioSource clickingSound;

	/**
	 * Built-in
	 * **/
	
	void Awake()
	{
        // Done in Awake so the manager's saved state is settled before Start reads occupied
        // minigames and the last played type.
        AirportManager manager = AirportManager.GetManager();
        manager.CompleteLastPlayedMinigame();
        manager.RemoveAnimalTypesFromLastPlayedAnimalMinigame();
	}

	void Start ()
    {
        // Order matters: the animal-type pool and bag pools must exist before InitAirportMinigames
        // instantiates animals with bags, and the swipe container must be found before the view is
        // snapped to a minigame.
        ListenToLoaderIfExists();
		InitRandomAnimalTypes();
        InitRandomBags();
		InitSwipeContainer();
		InitAirportMinigames();
        InitAirport();
        InitSounds();

	    // Must follow InitAirportMinigames, which fills occupiedAnimalMinigames.
	    LockSwipeIfOneOccupiedMinigame();
        // Cleared only after setup has read it; LaunchMinigame records a new type before the scene
        // is left.
        AirportManager.GetManager().SetLastPlayedMinigameType(MinigameType.None);
    }
	
	
	
	/**
	 * Init
	 * **/
	
	private void InitRandomBags()
	{
		// FindAll returns an empty list when no prefab is in the group.
		List<AirportAnimalBag> bigBags = animalBagPrefabs.FindAll(delegate(AirportAnimalBag bag) {
			return ( bag.luggageGroup == LuggageGroup.Big );
		});
		
		List<AirportAnimalBag> smallBags = animalBagPrefabs.FindAll(delegate(AirportAnimalBag bag) {
			return ( bag.luggageGroup == LuggageGroup.Small );
		});
		
		randomBigAnimalBags = new RandomList<AirportAnimalBag>(bigBags);
		randomSmallAnimalBags = new RandomList<AirportAnimalBag>(smallBags);
	}
    
    /// <summary>
    /// Without a loader, the two loader handlers below may never run, and they are the only places
    /// that set up the collection board, the home button and the animal timer.
    /// </summary>
    private void ListenToLoaderIfExists()
    {
        AirportLoader loader = UnityObjectHelper.FindObjectByType<AirportLoader>();
        if ( loader != null )
        {
            loader.AddEventListener(gameObject);
        }
    }
    
    /// <summary>
    /// Until this runs, collectionBoard is null, so TryToGiveReward and the collection icon do
    /// nothing.
    /// </summary>
    private void InitAdditionalElements()
    {
        collectionBoard = UnityObjectHelper.FindObjectByType<CollectionBoard>();
        if ( collectionBoard != null)
        {
            collectionBoard.AddEventListener(gameObject);
        }
        
        homeButton = UnityObjectHelper.FindObjectByType<HomeButton>();
        if ( homeButton != null)
        {
            homeButton.AddEventListener(gameObject);
        }
    }
    
    /// <summary>
    /// The collection icon and the animal bringer report back to this object; clouds and planes are
    /// started once here.
    /// </summary>
    private void InitAirport()
    {
        AirportCollectionIcon collectionIcon = GetComponentInChildren<AirportCollectionIcon>();
        collectionIcon.AddEventListener(gameObject);
        
        AirportCloudController cloudController = GetComponentInChildren<AirportCloudController>();
        cloudController.StartClouds();
        
        AirportFlyingPlaneController planeController = GetComponentInChildren<AirportFlyingPlaneController>();
        planeController.StartPlanes();
        
        animalBringer = GetComponentInChildren<AirportAnimalBringer>();
        animalBringer.AddEventListener(gameObject);
    }
    
    private void InitSounds()
    {
        // Uses the audio shortcut on the child named clickingSound.
        clickingSound = transform.Find("clickingSound").audio;
    }
	
	/// <summary>
	/// Locks swiping when at most one animal minigame holds animals; closing the collection board
	/// unlocks it again.
	/// </summary>
	private void LockSwipeIfOneOccupiedMinigame()
	{
		if ( occupiedAnimalMinigames.Count <= 1 )
		{
			swipeContainer.Lock();
		}
	}
	
	/// <summary>
	/// Also snaps the view as a side effect, through GoToStartOrLastPlayedAirportMinigame. Returns
	/// null when the last played minigame is not completed or no animal minigame is occupied.
	/// </summary>
	private AirportAnimalMinigame FindAnimalMinigameToShow()
	{
		AirportAnimalMinigame animalMinigame  = null;
		
		AirportBaseMinigame airportMinigame = GoToStartOrLastPlayedAirportMinigame();
		bool lastPlayedMinigameIsCompleted = AirportManager.GetManager().AssertLastPlayedMinigameIsCompleted();
		if ( lastPlayedMinigameIsCompleted )
		{
			animalMinigame = FindClosestAnimalMinigame(airportMinigame);
		}
		
		return animalMinigame;
	}
    
    void OnLoadSequenceComplete( AirportLoader airportLoader )
    {
        // The collection board and home button are looked up only once the loader reports its
        // sequence finished.
        InitAdditionalElements();
    }
    
    void OnLoadAnimationComplete( AirportLoader airportLoader ) 
    {
        // When a reward is shown, the scroll waits for OnCollectionBoardHidden instead.
        bool rewardWasGranted = TryToGiveReward();
        if ( !rewardWasGranted )
        {
            MoveToAnimalMinigameToShow();
        }
        
        // First bringing attempt after five seconds; TryBringAnimalToDoor then reschedules itself.
        Invoke("TryBringAnimalToDoor", 5);
    }

    /// <summary>
    /// Needs a collection board. When the manager reports the reward achieved, its
    /// completed-minigame count is reset and the full board is shown.
    /// </summary>
    private bool TryToGiveReward()
    {
        bool rewardWasGranted = false;
        
        if ( collectionBoard != null)
        {
            AirportManager manager = AirportManager.GetManager();
            bool assertRewardAchieved = manager.AssertRewardAchieved();
            
            if ( assertRewardAchieved )
            {
                manager.ResetAmountOfCompletedMinigames();            
                collectionBoard.ShowBoard();
                rewardWasGranted = true;
            }
        }

        return rewardWasGranted;
    }
    
    void TryBringAnimalToDoor()
    {
        // Clearing pending calls before rescheduling leaves at most one queued call of this
        // method.
        CancelInvoke("TryBringAnimalToDoor");
        BringAnimalToDoor();
        Invoke("TryBringAnimalToDoor", 5);
    }
    
    void OnAnimalEnteredThroughDoor()
    {
    }
    
    /// <summary>
    /// Skips while the bringer still holds an animal or its destination has no free point.
    /// Otherwise it removes the types already at the destination from the remaining pool, draws one
    /// type and instantiates it with a bag.
    /// </summary>
    private void BringAnimalToDoor()
    {
        bool animalBringerIsReady = animalBringer.IsReady();
        
        if ( animalBringerIsReady )
        {
            RemoveAnimalTypesAlreadyAtDestination();
            
            List<AnimalType> uniqueRandomAnimalTypes = GetUniqueRandomAnimalTypes(1);
            // One type was requested, so the single animal is at index 0.
            AirportAnimal randomAnimal = InstantiateAnimalsByType(uniqueRandomAnimalTypes, true)[0];
            
            animalBringer.BringAnimal(randomAnimal);
        }
    }
    
	private bool AssertIfDestinationHasAnimals()
	{
		bool assertDestinationHasAnimals = false;
		
		if ( animalBringer.destinationMinigame.GetAttachedAnimalTypes().Count > 0 )
		{
			assertDestinationHasAnimals = true;
		}
		
		return assertDestinationHasAnimals;
	}
    
    private void RemoveAnimalTypesAlreadyAtDestination()
    {
        // RemoveFromRemaining is called once per attached animal, so a duplicated type is passed
        // twice.
        foreach ( AnimalType animalType in animalBringer.destinationMinigame.GetAttachedAnimalTypes() )
        {
            randomAnimalTypes.RemoveFromRemaining(animalType);
        }
    }
    
    private void MoveToAnimalMinigameToShow()
    {
		// Clearing the field after scrolling makes later calls, such as after the board closes, do
		// nothing.
		if ( animalMinigameToShow != null )
		{
			// Scrolls so that the minigame's world position lines up with this object's position.
			swipeContainer.ScrollToMatchPoint(animalMinigameToShow.transform.position, transform.position, 2, 0.5f);
			animalMinigameToShow = null;
		}
    }
    
    /// <summary>
    /// Compares x distance only. Only a strictly smaller distance replaces the current pick, so
    /// ties keep the earlier minigame in occupiedAnimalMinigames. Example: a source at x 4 and
    /// minigames at x 1 and x 6 give distances 3 and 2, so the one at x 6 is returned. An empty
    /// list returns null.
    /// </summary>
    private AirportAnimalMinigame FindClosestAnimalMinigame(AirportBaseMinigame airportMinigame)
    {
        float sourceXPosition = airportMinigame.transform.position.x;
        float closestMinigameDistance = 0;
        AirportAnimalMinigame closestAnimalMinigame = null;

        foreach ( AirportAnimalMinigame animalMinigame in occupiedAnimalMinigames )
        {
            float minigameDistanceToSource = Mathf.Abs(sourceXPosition - animalMinigame.transform.position.x);
            
            if ( closestAnimalMinigame == null )
            {
                closestMinigameDistance = minigameDistanceToSource;
                closestAnimalMinigame = animalMinigame;
            }
            else if ( closestMinigameDistance > minigameDistanceToSource )
            {
                closestMinigameDistance = minigameDistanceToSource;
                closestAnimalMinigame = animalMinigame;
            }
        }
        
        return closestAnimalMinigame;
    }
    
    private void InitSwipeContainer()
    {
        swipeContainer = GetComponentInChildren<AirportSwipeContainer>();
        swipeContainer.AddEventListener(gameObject);
    }
    
	private void InitAirportMinigames()
	{
		// Each minigame then reports its touches to this object.
		airportMinigames = new List<AirportBaseMinigame>(GetComponentsInChildren<AirportBaseMinigame>());
		airportMinigames.ForEach(delegate(AirportBaseMinigame minigame) {
			minigame.AddEventListener(gameObject);
		});
		
		// Needs airportMinigames filled first, because every type lookup searches it.
		occupiedAnimalMinigames = AddAnimalsToAnimalMinigames();
		
		// Needs occupiedAnimalMinigames, which the previous step fills.
		animalMinigameToShow = FindAnimalMinigameToShow();
	}	
	
	/// <summary>
	/// Besides choosing the minigame, this snaps the swipe container so that minigame's position
	/// matches this object's position.
	/// </summary>
	private AirportBaseMinigame GoToStartOrLastPlayedAirportMinigame()
	{
		AirportBaseMinigame airportMinigame = GetLastPlayedAirportMinigame();
		
		if ( airportMinigame == null )
		{
			airportMinigame = GetStartingAirportMinigame();
		}
		
		Vector3 airportMinigameWorldPosition = airportMinigame.transform.position;
		swipeContainer.MatchPoint(airportMinigameWorldPosition, gameObject.transform.position);
		
		return airportMinigame;
	}
	
	/// <summary>
	/// Null when no type is recorded or no child minigame has the recorded type.
	/// </summary>
	private AirportBaseMinigame GetLastPlayedAirportMinigame()
	{
		AirportBaseMinigame airportMinigame = null;
		
		MinigameType lastPlayedMinigameType = AirportManager.GetManager().GetLastPlayedMinigameType();
		if ( lastPlayedMinigameType != MinigameType.None )
		{
			airportMinigame = FindAirportMinigameByMinigameType(lastPlayedMinigameType);
		}
		
		return airportMinigame;
	}
	
	private AirportBaseMinigame GetStartingAirportMinigame()
	{
		AirportBaseMinigame airportMinigame = FindAirportMinigameByMinigameType(startingMinigameType);
		
		return airportMinigame;
	}
	
    /// <summary>
    /// Built only on the first Start of the run, because the field is static; every AnimalType
    /// except None is a candidate.
    /// </summary>
    private void InitRandomAnimalTypes()
    {
		if ( randomAnimalTypes == null )
		{
			List<AnimalType> remainingAnimalTypes = new List<AnimalType>((AnimalType[])Enum.GetValues(typeof(AnimalType)));
			remainingAnimalTypes.Remove(AnimalType.None);
			randomAnimalTypes = new RandomList<AnimalType>(remainingAnimalTypes);
		}
    }

	/**
	 * Animal & Minigame logic
	 * **/

	private List<AirportAnimalMinigame> AddAnimalsToAnimalMinigames()
	{
		List<AirportAnimalMinigame> occupiedAnimalMinigames = new List<AirportAnimalMinigame>();
		
		// Saved minigames are rebuilt before free ones are filled. Filling free ones writes their
		// new types back to the manager.
		List<AirportAnimalMinigame> animalMinigamesWithOccupiedMinigameTypes = AddAnimalsToOccupiedAnimalMinigames();
		List<AirportAnimalMinigame> animalMinigamesWithFreeMinigameTypes = AddAnimalsToFreeAnimalMinigames();
		
		occupiedAnimalMinigames.AddRange(animalMinigamesWithOccupiedMinigameTypes);
		occupiedAnimalMinigames.AddRange(animalMinigamesWithFreeMinigameTypes);

		return occupiedAnimalMinigames;
	}

    private List<AirportAnimalMinigame> AddAnimalsToOccupiedAnimalMinigames()
    {
        AirportManager manager = AirportManager.GetManager();
        
        List<MinigameType> occupiedMinigameTypes = manager.GetOccupiedAnimalMinigameTypes();
        // Only types with a matching child are rebuilt, in airportMinigames order rather than the
        // manager's order.
        List<AirportBaseMinigame> occupiedAirportMinigames = FindAirportMinigameByMinigameType(occupiedMinigameTypes);
        
        List<AirportAnimalMinigame> occupiedAnimalMinigames = new List<AirportAnimalMinigame>();
        
        foreach ( AirportBaseMinigame occupiedAirportMinigame in occupiedAirportMinigames )
        {
            List<AnimalType> occupiedAnimalTypes = manager.GetAnimalTypesInAnimalMinigame(occupiedAirportMinigame.minigameType);
            // Requires each occupied type to belong to an AirportAnimalMinigame; any other
            // subclass makes this cast throw InvalidCastException.
            AirportAnimalMinigame occupiedAnimalMinigame = (AirportAnimalMinigame)occupiedAirportMinigame;
            
            AttachAnimalsToAnimalMinigame(occupiedAnimalMinigame, occupiedAnimalTypes);
            occupiedAnimalMinigames.Add(occupiedAnimalMinigame);
        }
        
        return occupiedAnimalMinigames;
    }
    

    private List<AirportAnimalMinigame> AddAnimalsToFreeAnimalMinigames()
    {
        AirportManager manager = AirportManager.GetManager();
        
        List<MinigameType> availableFreeMinigameTypes = GetAvailableFreeAnimalMinigameTypes();
        List<AirportBaseMinigame> availableFreeAirportMinigames = FindAirportMinigameByMinigameType(availableFreeMinigameTypes);
        
        List<AirportAnimalMinigame> availableFreeAnimalMinigames = new List<AirportAnimalMinigame>();
        
        foreach ( AirportBaseMinigame availableFreeAirportMinigame in availableFreeAirportMinigames )
        {
            AirportAnimalMinigame availableFreeAnimalMinigame = (AirportAnimalMinigame)availableFreeAirportMinigame;
            List<AnimalType> animalTypesInAnimalMinigame = AttachRandomAnimalsToAnimalMinigame(availableFreeAnimalMinigame);

            // Stores the drawn types in the same manager entry that
            // AddAnimalsToOccupiedAnimalMinigames reads through GetAnimalTypesInAnimalMinigame.
            manager.SetAnimalTypesInAnimalMinigame(availableFreeAirportMinigame.minigameType, animalTypesInAnimalMinigame);
            availableFreeAnimalMinigames.Add(availableFreeAnimalMinigame);
        }
        
        return availableFreeAnimalMinigames;
    }
    
    private List<MinigameType> GetAvailableFreeAnimalMinigameTypes()
    {
        AirportManager manager = AirportManager.GetManager();
       
        List<MinigameType> occupiedAnimalMinigameTypes = manager.GetOccupiedAnimalMinigameTypes();
        int occupiedMinigamesAmount = occupiedAnimalMinigameTypes.Count;
        // Three animal minigames are filled in total: two occupied leave one free. Three or more
        // occupied give zero or a negative amount, which is passed on as is.
        int availableFreeMinigamesAmount = 3 - occupiedMinigamesAmount;
        
        List<MinigameType> availableFreeAnimalMinigameTypes = ChooseAvailableAnimalMinigameTypes(occupiedMinigamesAmount, availableFreeMinigamesAmount);
        
        return availableFreeAnimalMinigameTypes;
    }
    
    private List<MinigameType> ChooseAvailableAnimalMinigameTypes(int occupiedPositionsAmount, int availableFreePositionsAmount)
    {
        AirportManager manager = AirportManager.GetManager();

        List<MinigameType> availableMinigameTypes;
        
        // On a first run only the starting minigame is offered, whatever the number of free slots.
        if ( AssertFirstRun(occupiedPositionsAmount) )
        {
            availableMinigameTypes = new List<MinigameType>();
            availableMinigameTypes.Add(startingMinigameType);
        }
        else
        {
            availableMinigameTypes = manager.GetRandomFreeAnimalMinigameType(true, availableFreePositionsAmount);
        }
        
        return availableMinigameTypes;
    }
    
    /// <summary>
    /// True when at most one animal minigame is occupied and the last played minigame is not
    /// completed. Example: one occupied and not completed gives true; two occupied gives false.
    /// </summary>
    private bool AssertFirstRun( int occupiedPositions )
    {
        bool assertFirstRun = false;
        
        bool onlyStartingMinigameIsOccupied = ( occupiedPositions <= 1 );
        
        bool lastPlayedMinigameIsCompleted = AirportManager.GetManager().AssertLastPlayedMinigameIsCompleted();
        
        if ( onlyStartingMinigameIsOccupied && !lastPlayedMinigameIsCompleted )
        {
            assertFirstRun = true;
        }
        
        return assertFirstRun;
    }
 
    private AirportBaseMinigame FindAirportMinigameByMinigameType(MinigameType minigameType)
    {
        // Returns the first child of that type, or null.
        AirportBaseMinigame airportMinigame = airportMinigames.Find(delegate(AirportBaseMinigame minigame) {
            return (minigame.minigameType == minigameType);
        });
        
        return airportMinigame;
    }
    
    private List<AirportBaseMinigame> FindAirportMinigameByMinigameType(List<MinigameType> minigameTypes)
    {
        // Returns every child whose type is listed, in airportMinigames order; a type listed twice
        // does not add a child twice.
        List<AirportBaseMinigame> minigames = airportMinigames.FindAll(delegate(AirportBaseMinigame minigame) {
            return (minigameTypes.Contains(minigame.minigameType));
        });
        
        return minigames;
    }
    
	private List<AnimalType> AttachRandomAnimalsToAnimalMinigame(AirportAnimalMinigame animalMinigame)
	{
		// One animal per free point, capped by GetUniqueRandomAnimalTypes at the pool size. The
		// local list shadows the static field of the same name.
		int freeAnimalPoints = animalMinigame.CountFreeAnimalPoints();
		List<AnimalType> randomAnimalTypes = GetUniqueRandomAnimalTypes(freeAnimalPoints);
        
        AttachAnimalsToAnimalMinigame(animalMinigame, randomAnimalTypes);
        
        return randomAnimalTypes;
	}
    
	private void AttachAnimalsToAnimalMinigame(AirportAnimalMinigame animalMinigame, List<AnimalType> animalTypes)
	{
        List<AirportAnimal> instantiatedAnimals;
        
        // Animals for the luggage-finding minigame come without bags; all others get a random bag.
        if ( animalMinigame.minigameType == MinigameType.MiniGame2FindLuggage )
        {
            instantiatedAnimals = InstantiateAnimalsByType(animalTypes, false);
        }
        else
        {
            instantiatedAnimals = InstantiateAnimalsByType(animalTypes, true);
        }
        
        animalMinigame.AttachAnimals(instantiatedAnimals);
	}
    
	private List<AirportAnimal> InstantiateAnimalsByType(List<AnimalType> animalTypes, bool instantiateBag)
	{
		List<AirportAnimal> instantiatedAnimals = new List<AirportAnimal>();

		foreach ( AnimalType animalType in animalTypes )
		{
			AirportAnimal animalPrefab = animalPrefabs.Find(delegate(AirportAnimal prefab) {
				return prefab.animalType == animalType;
			});

			// Each type yields its own clone, so a repeated type gives separate animals.
			AirportAnimal instantiatedAnimal = (AirportAnimal)UnityEngine.Object.Instantiate(animalPrefab);
            if ( instantiateBag )
            {
                AttachRandomBagToAnimal(instantiatedAnimal);
            }
            
            instantiatedAnimals.Add(instantiatedAnimal);
		}
		
		return instantiatedAnimals;
	}
    
    private AirportAnimalBag InstantiateRandomBagForLuggageGroup(LuggageGroup luggageGroup)
    {
        AirportAnimalBag animalBag;
        
        // Any group other than Big takes from the small pool.
        if ( luggageGroup == LuggageGroup.Big )
        {
            animalBag = randomBigAnimalBags.GetAny();
        }
        else
        {
            animalBag = randomSmallAnimalBags.GetAny();
        }
        
        AirportAnimalBag instantiatedAnimalBag = (AirportAnimalBag)UnityEngine.Object.Instantiate(animalBag);
        return instantiatedAnimalBag;
    }
    
    private void AttachRandomBagToAnimal(AirportAnimal animal)
    {
        AirportAnimalBag animalBag = InstantiateRandomBagForLuggageGroup(animal.animalLuggageGroup);
        Transform animalBottomPointTransform = animal.GetBottomPointTransform();
        // Parenting to the animal's bottom point makes the bag follow the animal as it walks or
        // moves.
        animalBag.transform.parent = animalBottomPointTransform;
        // Shifts the bag by minus its HoldPoint offset so the HoldPoint lands on the bottom point.
        // For example, a HoldPoint at (0, 0.5, 0) puts the bag at (0, -0.5, 0) when the bag is
        // unscaled and unrotated.
        animalBag.transform.localPosition = Vector3.zero - animalBag.GetHoldPointPosition();
    }

	private List<AnimalType> GetUniqueRandomAnimalTypes(int amount)
	{
        List<AnimalType> uniqueAnimalTypes = new List<AnimalType>();
        
        // Caps the request at the size of GetSource(): asking for 3 from a two-type source yields
        // 2, and zero or a negative amount yields an empty list.
        amount = Mathf.Min(amount, randomAnimalTypes.GetSource().Count);
        
		// Repeats are rejected, so draws continue until enough distinct types are collected.
		while ( uniqueAnimalTypes.Count < amount )
		{
			AnimalType randomAnimalType = randomAnimalTypes.GetAny();
			if ( !uniqueAnimalTypes.Contains(randomAnimalType) )
			{
				uniqueAnimalTypes.Add(randomAnimalType);
			}
		}
		
		return uniqueAnimalTypes;
	}
	
	/**
	 * Event listeners
	 * **/
    
    void OnAirportMinigameTouchAndRelease(AirportBaseMinigame airportMinigame)
    {
        LaunchMinigame(airportMinigame);
    }
    
    void LaunchMinigame(AirportBaseMinigame airportMinigame)
    {
        // A release that ends a long swipe is ignored, so dragging the view does not launch a
        // minigame.
        if ( !AssertAirportLongSwipe() )
        {
            // Lets the minigame react before the scene load starts; animal minigames show their
            // animals happy.
            airportMinigame.OnAirportMinigameLaunching();
            
            // Recorded so the next airport visit can complete this minigame and centre the view on
            // it.
            AirportManager.GetManager().SetLastPlayedMinigameType(airportMinigame.minigameType);
            MinigameType minigameType = airportMinigame.minigameType;
            // For animal minigames with usesBigAnimal, this is the type of the animal attached
            // last.
            AnimalType animalType = airportMinigame.minigameBigAnimalType;
            
            PlayClickingSound();
            AirportLoader.LoadGameForAnimal(minigameType, animalType);
        }
    }
    
    void OnHomeButtonPressed(HomeButton homeButton)
    {
        AirportLoader.LoadIntro();
    }

    /// <summary>
    /// Unlike the reward path, this opens the board without resetting the manager's
    /// completed-minigame count.
    /// </summary>
    void OnCollectionIconToucheAndRelease(AirportCollectionIcon airportCollectionIcon)
    {
        if ( !AssertAirportLongSwipe() )
        {
            if ( collectionBoard != null )
            {
                PlayClickingSound();
                collectionBoard.ShowBoardOnly();
            }
        }
    }
    
    void OnCollectionBoardAnimationStart()
    {
        // While the board is open, swiping is locked and the home button hidden;
        // OnCollectionBoardHidden undoes both.
        swipeContainer.Lock();
        homeButton.Hide();
    }
    
    void OnCollectionBoardHidden()
    {
        // Unlocks even when Start locked swiping because only one animal minigame is occupied.
        swipeContainer.Unlock();
        homeButton.Show();
        
        // Performs the scroll that OnLoadAnimationComplete skipped when a reward was shown.
        MoveToAnimalMinigameToShow();

        PersistentData.Get().Save();
    }
    
    void SwipeStarted(AirportSwipeContainer swipeContainer)
    {
        isAirportSwiping = true;
    }
    
    void SwipeEnded(AirportSwipeContainer swipeContainer)
    {
        isAirportSwiping = false;
    }
        
    /// <summary>
    /// A long swipe is true only while a swipe is in progress and its delta exceeds 0.15. A delta
    /// of 0.2 during a swipe gives true; after SwipeEnded it is false whatever the delta.
    /// </summary>
    bool AssertAirportLongSwipe()
    {
        bool assertAirportLongSwipe = false;
        
        float swipeDelta = swipeContainer.GetSwipeDelta();
        
        if (isAirportSwiping && swipeDelta > airportLongSwipe)
        {
            assertAirportLongSwipe = true;
        }
        
        return assertAirportLongSwipe;
    }
    
    private void PlayClickingSound()
    {
        clickingSound.Play();
    }
}
