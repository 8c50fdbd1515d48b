/*
 * Drives one airport animal built from a fixed child hierarchy: it looks up head, arms, body
 * sprites, shadow and sounds once in Awake, then switches facial expressions, arm poses, front or
 * side view, luggage, bobbing and fading on request. The timed expression methods share
 * currentanimalstate and a single pending "ShowNormalAnimal" Invoke, so a new expression cancels
 * the previous revert timer. Expressions other than normal play an AudioSource picked by state
 * from the "Sounds/AnimalSounds" children unless muted. Touch callbacks and other results reach
 * listeners only through DispatchMessage.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirportAnimalBase : DispatchingMonoBehaviour
{
    public AnimalType animalType;

	protected AnimalHead animalHead;
	protected AnimalArms animalArms;

	/// <summary>
	/// Never read or set by the shown code.
	/// </summary>
	private bool initialized = false;

	public bool isBaby = false;

    /// <summary>
    /// Local position of the "Animal" child stored by SavePositionTemp, so a later tween can move
    /// it back there.
    /// </summary>
    protected Vector3 temporarySavedPosition;

    /// <summary>
    /// Parent the luggage had before AttachLuggage, restored by DetachLuggage.
    /// </summary>
    private Transform savedLuggageParent;
    private GameObject luggage;
    public LuggageGroup animalLuggageGroup;

	public bool isBigAnimal = false;

    protected enum AirportAnimalState { normal, happy, curious, waving }

    /// <summary>
    /// True while the side body sprites are shown instead of the front ones; ShowRightSide and
    /// ShowLeftSide use it to avoid switching views twice.
    /// </summary>
    private bool isShowingSide;
    private Transform animalBody;
    private Transform sideBody;
    private Transform soundTransform;
    /// <summary>
    /// Both sprite lists stay null when the matching child path is missing; the side view code only
    /// runs when the side list exists.
    /// </summary>
    private List<tk2dSprite> normalAnimalBodySprites;
    private List<tk2dSprite> sideAnimalBodySprites;

	/// <summary>
	/// Set by the public Show* methods and ShowNormalAnimal, not by the private expression methods,
	/// so it reflects the last requested expression.
	/// </summary>
	protected AirportAnimalState currentanimalstate;

    /// <summary>
    /// One sound per expression state, keyed by parsing each AudioSource's GameObject name.
    /// </summary>
    private Dictionary<AirportAnimalState, AudioSource> animalSounds;
    private AudioSource walkingSound;

    private tk2dSprite shadowSprite;

    public float moveSpeed = 1.0f;
    public float moveUpAndDownSpeed = 0.5f;
    public float moveOffset = 0.05f;

	void Awake()
	{
		// Looking everything up in Awake means head, arms, sprites and sounds are ready before any
		// Start or outside call uses them.
		Initialize();
	}

	// Use this for initialization
	void Start ()
    {
	
	}


	
	/// <summary>
	/// Arms must be found before HideAnimalSide runs, because that call shows the hands through
	/// animalArms. FindAndParseSounds expects "Sounds/WalkSound" and "Sounds/AnimalSounds" children
	/// to exist.
	/// </summary>
	void Initialize()
	{
		animalArms = GetComponentInChildren<AnimalArms>();
		animalHead = GetComponentInChildren<AnimalHead>();
		
		if (transform.Find("Shadow"))
		{
		    this.shadowSprite = transform.Find("Shadow").GetComponentInChildren<tk2dSprite>();
		}
            
        this.animalBody = transform.Find("Animal/Body/BodySprite");
        if (this.animalBody)
        {
            this.normalAnimalBodySprites = new List<tk2dSprite>(this.animalBody.GetComponentsInChildren<tk2dSprite>());
        }

        this.sideBody = transform.Find("Animal/Body/SideBodySprite");
        if (this.sideBody)
        {
            this.sideAnimalBodySprites = new List<tk2dSprite>(this.sideBody.GetComponentsInChildren<tk2dSprite>());
        }

        // Starts the animal in the front view; this does nothing when no side body exists.
        this.HideAnimalSide();
        
        FindAndParseSounds();
	}


    void Update()
    {

    }

	/// <summary>
	/// Same flow as ShowHappyAnimalForPeriod but without the happy sound.
	/// </summary>
	public void ShowHappyAnimalForPeriodMuted(float period)
	{
		if (currentanimalstate != AirportAnimalState.happy)
		{
			this.CancelInvoke("ShowNormalAnimal");

			ShowHappyAnimal(muted: true);
			
			if (period > 0)
			{
				Invoke("ShowNormalAnimal", period);
			}
			
			currentanimalstate = AirportAnimalState.happy;
		}
	}

    /// <summary>
    /// A call while already happy is ignored, so it neither restarts the expression nor extends its
    /// timer. Otherwise any pending revert is cancelled first, so an older, shorter timer cannot
    /// cut the new expression short. For example, happy for 2 s, then curious for 5 s after 1 s,
    /// reverts to normal at 6 s rather than 2 s. A period of 0 or less keeps the expression until
    /// another call changes it.
    /// </summary>
    public void ShowHappyAnimalForPeriod(float period)
    {
		if (currentanimalstate != AirportAnimalState.happy)
		{
			this.CancelInvoke("ShowNormalAnimal");

			ShowHappyAnimal();
			
			if (period > 0)
			{
				Invoke("ShowNormalAnimal", period);
			}
			
			currentanimalstate = AirportAnimalState.happy;
		}
    }
	
    /// <summary>
    /// Same cancel, show, schedule and record flow as ShowHappyAnimalForPeriod, for the curious
    /// expression.
    /// </summary>
    public void ShowCuriousAnimalForPeriod(float period)
	{
		if (this.currentanimalstate != AirportAnimalState.curious)
		{
			this.CancelInvoke("ShowNormalAnimal");

			ShowCuriousAnimal();
			if (period > 0)
			{
				Invoke("ShowNormalAnimal", period);
			}

			this.currentanimalstate = AirportAnimalState.curious;
		}
	}

    public void ShowCuriousAnimalForPeriodMuted(float period)
	{
		if (this.currentanimalstate != AirportAnimalState.curious)
		{
			this.CancelInvoke("ShowNormalAnimal");

			ShowCuriousAnimal(muted: true);

			if (period > 0)
			{
				Invoke("ShowNormalAnimal", period);
			}
			
			this.currentanimalstate = AirportAnimalState.curious;
		}
	}
	
    /// <summary>
    /// Same flow for waving; the waving pose also turns the head left.
    /// </summary>
    public void ShowWavingAnimalForPeriod(float period)
	{
		if (this.currentanimalstate != AirportAnimalState.waving)
		{
			this.CancelInvoke("ShowNormalAnimal");

			ShowWavingAnimal();
			if (period > 0)
			{
				Invoke("ShowNormalAnimal", period);
			}

			this.currentanimalstate = AirportAnimalState.waving;
		}
	}

    public void ShowWavingAnimalForPeriodMuted(float period)
    {
        if (this.currentanimalstate != AirportAnimalState.waving)
        {
            this.CancelInvoke("ShowNormalAnimal");

            ShowWavingAnimal(muted: true);
            if (period > 0)
            {
                Invoke("ShowNormalAnimal", period);
            }

            this.currentanimalstate = AirportAnimalState.waving;
        }
    }

	// Show the entire happy animal (eyes, mouth, head and arms)
	private void ShowHappyAnimal(bool muted = false)
	{
        this.animalArms.StopWavingArm();
		this.animalArms.ShowHappyArms();
		
		this.animalHead.ShowEyesHappy();
		this.animalHead.ShowMouthHappy();
		this.animalHead.StopHeadTurn();
        
        // Each expression first stops the arm poses of the other expressions so only one pose
        // stays active.
        this.animalArms.TryStopCuriousArm();

        if (!muted)
        {
            PlaySoundForState(AirportAnimalState.happy);
        }
	}
	
    // Show the entire curious animal (eyes, mouth, head and arms)
	private void ShowCuriousAnimal(bool muted = false)
	{
        this.animalArms.StopWavingArm();
        this.animalArms.StopHappyArms();

		this.animalHead.ShowMouthCurious();
		this.animalHead.ShowEyesNormal();
		this.animalHead.StopHeadTurn();
        
        this.animalArms.TryStartCuriousArm();

        if (!muted)
        {
            this.PlaySoundForState(AirportAnimalState.curious);    
        }
	}

    // Show the entire normal animal (eyes, mouth, head and arms)
	public void ShowNormalAnimal()
	{
        this.animalArms.StopWavingArm();
        this.animalArms.StopHappyArms();

		this.animalHead.ShowEyesNormal();
		this.animalHead.ShowMouthNormal();
		this.animalHead.StopHeadTurn();
        
        this.animalArms.TryStopCuriousArm();

        this.currentanimalstate = AirportAnimalState.normal;
	}

    // Show the entire waving animal (eyes, mouth, head and arms)
	private void ShowWavingAnimal(bool muted = false)
	{
		this.animalArms.StopHappyArms();
		this.animalArms.ShowWavingArm();
		
		this.animalHead.ShowEyesNormal();
		this.animalHead.ShowMouthHappy();
		this.animalHead.TurnHeadLeft();
		
        this.animalArms.TryStopCuriousArm();

        if (!muted)
        {
            this.PlaySoundForState(AirportAnimalState.waving);
        }
	}

	/// <summary>
	/// The luggage's old parent is kept so DetachLuggage can put it back. The luggage is snapped to
	/// the origin of the "LuggagePoint" child.
	/// </summary>
	public void AttachLuggage(GameObject luggage)
	{
        this.savedLuggageParent = luggage.transform.parent;
        this.luggage = luggage;
		luggage.transform.parent = GetLuggagePoint();
		luggage.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Re-parents the luggage but keeps the reference, so a second call returns the same object; it
	/// relies on AttachLuggage having run first.
	/// </summary>
	public GameObject DetachLuggage()
	{
		luggage.transform.parent = this.savedLuggageParent;
		return luggage;
	}

    // List with all forbidden item points
    public List<ForbiddenItemPoint> GetForbiddenItemPointsList()
    {
        // Builds a new list on every call from the ForbiddenItemPoint components under
        // "Animal/ForbiddenItemPoints".
        Transform forbiddenItemPoints = transform.Find("Animal/ForbiddenItemPoints");
        return new List<ForbiddenItemPoint>(forbiddenItemPoints.GetComponentsInChildren<ForbiddenItemPoint>());
    }

    public Vector3 GetBottomPoint()
    {
        // The position is local to the "Animal" child, not world space.
        return transform.Find("Animal/BottomPoint").localPosition;
    }

    public Transform GetBottomPointTransform()
    {
        return transform.Find("Animal/BottomPoint");
    }

    public Transform GetHeadPoint()
    {
        return transform.Find("Animal/Head/headmarker");
    }

    public Transform GetItemHandPoint()
    {
        return this.animalArms.GetItemHandPoint();
    }

    public Transform GetPhonePoint()
    {
        return this.animalHead.GetPhonePoint();
    }

    public void SavePositionTemp()
    {
        // Stores the "Animal" child's local position, not the root's; GetSavedPosition returns it
        // unchanged until the next call.
        temporarySavedPosition = this.GetAnimalTransform().localPosition;
    }

    public Vector3 GetSavedPosition()
    {
        return this.temporarySavedPosition;
    }

    public Transform GetAnimalTransform()
    {
        return transform.Find("Animal");
    }
    
    public Transform GetLuggagePoint()
    {
        return transform.Find("LuggagePoint");
    }

    public void DisableCollider()
    {
        // Uses the legacy Component.collider property, so the GameObject is expected to carry a
        // collider.
        collider.enabled = false;
    }

    public void EnableCollider()
    {
        collider.enabled = true;
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        // Passes this animal as the argument so listeners can tell which animal was touched.
        this.DispatchMessage("OnAnimalTouched", this);
    }

    private void OnTouchRelease(UnityInputDetectorTouch touch)
    {
        this.DispatchMessage("OnAnimalTouchReleased", this);
    }

    private void OnTouchAndRelease(UnityInputDetectorTouch touch)
    {
        this.DispatchMessage("OnAnimalTouchedAndReleased", this);
    }

    /// <summary>
    /// Mirrors the side sprite with the x scale: 1 here and -1 in ShowLeftSide, so one side-view
    /// sprite set serves both directions.
    /// </summary>
    public void ShowRightSide()
    {
		if (!this.isShowingSide)
		{
        	this.ShowAnimalSide();
		}
			
		if (this.sideBody)
		{
			this.sideBody.localScale = new Vector3(1, 1, 1);
		}
    }

    public void ShowLeftSide()
    {
		if (!this.isShowingSide)
		{
        	this.ShowAnimalSide();
		}
			
		if (this.sideBody)
		{
			this.sideBody.localScale = new Vector3(-1, 1, 1);
		}
    }

    public void ShowAnimalSide()
    {
        // Only the side list is checked, so the front sprite list must also exist when a side body
        // does. The expression is reset to normal first, and the hands are hidden while the side
        // view is shown.
        if (this.sideAnimalBodySprites != null)
        {
            this.ShowNormalAnimal();
            this.normalAnimalBodySprites.ForEach(sprite => sprite.renderer.enabled = false);
            this.sideAnimalBodySprites.ForEach(sprite => sprite.renderer.enabled = true);
            
            this.animalArms.HideHands();
            
            this.isShowingSide = true;        
        }
    }

    public void HideAnimalSide()
    {
        if (this.sideAnimalBodySprites != null)
        {
            this.normalAnimalBodySprites.ForEach(sprite => sprite.renderer.enabled = true);
            this.sideAnimalBodySprites.ForEach(sprite => sprite.renderer.enabled = false);
            
			this.animalArms.ShowHands();

            this.isShowingSide = false;        
        }
    }

	public void FadeOut(float time)
	{
		// Tweens the "Animal" child to white with alpha 0 over time seconds.
		iTween.ColorTo(GetAnimalTransform().gameObject, new Color(1,1,1,0), time);
	}

    public void HideShadow()
    {
        if (this.shadowSprite)
        {
            this.shadowSprite.renderer.enabled = false;
        }
    }

	public void ShowShadow()
    {
        if (this.shadowSprite)
        {
            this.shadowSprite.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Named "MoveUpDown" so it can be stopped by name; pingPong makes it loop until stopped. With
    /// moveOffset 0.05 the "Animal" child bobs between its current local y and y + 0.05.
    /// </summary>
    public void MoveUpDown()
    {
        iTweenParams hash = new iTweenParams();
        hash.isLocal = true;
        hash.name = "MoveUpDown";
        hash.loopType = iTween.LoopType.pingPong;
        hash.speed = this.moveUpAndDownSpeed;
        hash.amount = new Vector3(0, this.moveOffset, 0);
        iTween.MoveBy(this.GetAnimalTransform().gameObject, hash.ToHash());
    }

    public void PlayWalkSound()
    {
        this.walkingSound.Play();
    }

    public void StopWalkSound()
    {
        this.walkingSound.Stop();   
    }

    private void FindAndParseSounds()
    {
        this.soundTransform = this.transform.Find("Sounds");

        // The walk sound is kept apart from animalSounds, so PlaySoundForState never plays it.
        this.walkingSound = this.soundTransform.Find("WalkSound").GetComponent<AudioSource>();

        this.animalSounds = new Dictionary<AirportAnimalState, AudioSource>();

        List<AudioSource> sources = new List<AudioSource>(this.soundTransform.Find("AnimalSounds").GetComponentsInChildren<AudioSource>());
        foreach (AudioSource sound in sources)
        {
            // Each AudioSource's GameObject name must spell a state exactly (normal, happy,
            // curious or waving). Any other name makes Enum.Parse throw, and two sources with the
            // same name make Dictionary.Add throw.
            AirportAnimalState state = (AirportAnimalState)System.Enum.Parse(typeof(AirportAnimalState), sound.name);
            this.animalSounds.Add(state, sound);
        }
    }

    protected void PlaySoundForState(AirportAnimalState state)
    {
        AudioSource stateSound;

        // A state with no sound leaves stateSound null, so nothing plays.
        this.animalSounds.TryGetValue(state, out stateSound);

        if (stateSound)
        {
            stateSound.Play();
        }
    }
}
