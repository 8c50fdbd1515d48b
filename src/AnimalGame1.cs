/*
 * Drives one draggable animal that can be seated in a car, sent out through a gate, or left on the
 * ground. InitAnimal finds the scene's car, seats and position manager and readies the bubble, so
 * it must run before AttachAirportAnimal and setGate, which both use the bubble. On release, the
 * drag handlers test the animal against its gate first, then against the seat area, and otherwise
 * leave it on the ground. animalState moves between OnGround, Sitting, OnGroundWithASeat and
 * Leaving. LateUpdate clamps the animal's height and pulls an unseated animal that owns a seat
 * back when the car moves. Listeners hear of results through the OnAnimalSit and OnAnimalLeft
 * messages.
 */
using UnityEngine;

public class AnimalGame1 : DispatchingMonoBehaviour {

	private Game1Step1 gameStep;
	
	private AnimalStateGame1 animalState;
	private AirportAnimal animal;
	private AnimalWalkScript animalwalkscript;
	private AnimalPositionManager animalPositionManager;
	private SeatManager seatManager;
	private SeatCollider seatCollider;
	private Car car;
	private Seat seat;
	private Collider animalCollider;
	private GateBehavior gate;
	private Bubble bubble;

	/// <summary>
	/// While true, LateUpdate clamps the local y. It is switched off for the tween into a seat and
	/// back on at the next drag start.
	/// </summary>
	private bool limitIsActivated = true;

	public static int coco;
	
	//Sounds
	private AudioSource pickupSound;
	private AudioSource placeSound;

	// Use this for initialization
	void Start () {

	}

	public void InitAnimal() {
		gameStep = UnityObjectHelper.FindObjectByType<Game1Step1>();
		InitCarAndSeats();
		animalPositionManager = UnityObjectHelper.FindObjectByType<AnimalPositionManager>();
		bubble = GetComponentInChildren<Bubble>();
		bubble.InitBubble();
		pickupSound = transform.Find("pickupSound").audio;
		placeSound = transform.Find("placeSound").audio;
	}

	public void AttachAirportAnimal(AirportAnimal airportAnimal) {
		animal = airportAnimal;
		animal.transform.parent = transform;
		// This puts the animal's bottom point on this object's origin. For example, a bottom point
		// of (0,-0.5,0) gives a local position of (0,0.5,0).
		animal.transform.localPosition = Vector3.zero - airportAnimal.GetBottomPoint();
		// Routes the animal's input events to this object, which has the drag handlers.
		airportAnimal.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);

		animalCollider = airportAnimal.collider;
		AttachBubble();
	}

	public void setGate (GateBehavior gate){
		bubble.AssignGate(gate);
		this.gate = gate;
	}

	public GateBehavior GetGate() {
		return this.gate;
	}

	public AnimalStateGame1 GetAnimalState() {
		return animalState;
	}

	public AirportAnimal GetAirportAnimal () {
		return this.animal;
	}

	public void ShowBubble() {
		bubble.BubbleAppear();
	}
	
	public void HideBubble() {
		bubble.BubbleDissappear();
	}
	
	private void InitCarAndSeats(){
		seatManager = UnityObjectHelper.FindObjectByType<SeatManager>();
		seatCollider = UnityObjectHelper.FindObjectByType<SeatCollider>();
		// The seat manager hears the messages dispatched here, such as OnAnimalSit.
		AddEventListener(seatManager.gameObject);
		car = UnityObjectHelper.FindObjectByType<Car>();
	}

	private void AttachBubble() {
		bubble.transform.position =  animal.GetHeadPoint().position;
	}

	public void DisableCollider() {
		GetAirportAnimal().collider.enabled = false;
	}
	
	public void EnableCollider() {
		GetAirportAnimal().collider.enabled = true;
	}

	// Update is called once per frame
	void Update () {

	}

	void LateUpdate() {
		if(limitIsActivated) {
			LimitAnimalPosition();
		}
		
		// An animal that was pulled off its seat is sent back as soon as the car drives.
		// ReturnToCar sets the state to Sitting, so this fires only once.
		if(animalState == AnimalStateGame1.OnGroundWithASeat) {
			if(car.IsMoving()) {
				ReturnToCar();
			}
		}
	}


	private void SetAnimalStateBasedOnSpeed() {
		if(car.IsDrivingSlowlyForAWhile()) {
			GetAirportAnimal().ShowCuriousAnimalForPeriod(0);
		} else {
			GetAirportAnimal().ShowHappyAnimalForPeriod(0);
		}
	}

	private void OnDragStart() {
		ActivateLimitAnimalPosition(true);
		car.StopCar();
		// Moves the animal under the game step and sets its z to the front position, so the
		// dragged animal sits in front of the others.
		PutAnimalAtFront();
		pickupSound.Play();
	}

	private void PutAnimalAtFront() {
		transform.parent = UnityObjectHelper.FindObjectByType<Game1Step1>().transform;
		Vector3 forwardedPosition = Vector3Helper.ModifyZ(transform.localPosition, animalPositionManager.GetAnimalFrontPosition());
		transform.localPosition = forwardedPosition;
	}

	private void OnDragEnd() {
		// The gate test comes first, so a drop that overlaps both the gate and the seats counts as
		// leaving.
		if(IsOnRightGate()) {
			LeaveThroughGate();
			animalState = AnimalStateGame1.Leaving;
			ShowBalloonFromAnimalBack(seat.name);
		} else if(AnimalBottomPointIsOverSeats()) {
			// From the plain ground state the closest free seat is taken; from any other state the
			// animal goes back to the seat it already holds.
			if(animalState == AnimalStateGame1.OnGround) {
				Sit();
				animalState = AnimalStateGame1.Sitting;
				
			} else {
				ReturnToCar();
				animalState = AnimalStateGame1.Sitting;
				HideBalloonFromAnimalBack(seat.name);
				
			}
		} else {
			// A seated animal dropped elsewhere keeps its seat reference. The state
			// OnGroundWithASeat lets LateUpdate return it when the car moves.
			if(animalState == AnimalStateGame1.Sitting) {
				animalState = AnimalStateGame1.OnGroundWithASeat;
				GetAirportAnimal().ShowCuriousAnimalForPeriod(0f);
				ShowBalloonFromAnimalBack(seat.name);
			}
			SetAnimalPositionOnGround();
		}
		placeSound.Play();
	}

	private bool AnimalBottomPointIsOverSeats(){
		bool overlapping = false;
		
		// The whole collider's world axis-aligned bounds are tested, so any overlap with the seat
		// area counts, not only the bottom point.
		Bounds animalBounds = animalCollider.bounds;
		Bounds seatBounds = seatCollider.collider.bounds;
		if(animalBounds.Intersects(seatBounds)) {
			overlapping = true;
		}
		return overlapping;
	}

	private void Sit() {
		Seat closestSeat = seatManager.ClosestFreeSeatTo(this);
		MoveToSeat(closestSeat);
		GetAirportAnimal().ShowHappyAnimalForPeriod(1);
		// MoveToSeat has already set seat. The bubble shows unless this is a seat with "Bg" whose
		// front partner is occupied; front seats also hide the bubble of the animal behind them.
		if (!CheckAnimalInFront(seat.type)){
			ShowBubble();
			HideBalloonFromAnimalBack(seat.type);
		}
	}

	private void SetAnimalPositionOnGround() {
		GetAirportAnimal().HideAnimalSide();

		transform.parent = gameStep.transform;
		animalPositionManager.UpdateAnimalZPositionOnGround();
	}

	private void MoveToSeat(Seat seat) {
		// The collider stays off during the 0.2 s tween, so the animal cannot be grabbed mid-move;
		// OnAnimalReachedSeat turns it back on.
		DisableCollider();
		ActivateLimitAnimalPosition(false);
		this.seat = seat;
		// Parenting to the seat makes the local target zero land exactly on the seat.
		transform.parent = seat.transform;
		iTweenParams hash = new iTweenParams();
		hash.position = Vector3.zero;
		hash.time = 0.2f;
		hash.isLocal = true;
		hash.easeType = iTween.EaseType.linear;
		
		hash.onComplete = "OnAnimalReachedSeat";
		hash.onCompleteTarget = gameObject;
		
		iTween.MoveTo(gameObject, hash.ToHash());
	}

	private void OnAnimalReachedSeat() {
		DispatchMessage("OnAnimalSit", seat);
		AnimalSetSidePosition();
		EnableCollider();
	}
	
	private void AnimalSetSidePosition() {
		// Back seats show the left side of the animal, all other seats the right side.
		if(seat.isBack) {
			GetAirportAnimal().ShowLeftSide();
		} else {
			GetAirportAnimal().ShowRightSide();
		}
	}
	 
	private bool IsOnRightGate(){
		Bounds animalBounds = animalCollider.bounds;
		
		Bounds gateBounds = gate.collider.bounds;
		
		if(animalBounds.Intersects(gateBounds)) {
			return true;
		}
			
		return false;
	}

	private void ReturnToCar() {
		// Reuses the seat the animal already holds rather than asking the seat manager for a new
		// one.
		MoveToSeat(seat);
		GetAirportAnimal().ShowCuriousAnimalForPeriod(1);
		animalState = AnimalStateGame1.Sitting;
	}

	private void LeaveThroughGate() {
		HideBubble();
		DisableCollider();
		gate.OpenDoor();
		GetAirportAnimal().HideAnimalSide();
		GetAirportAnimal().ShowWavingAnimalForPeriod(1);
		MoveToGate();
	}
	
	private void MoveToGate() {

		iTweenParams hash = new iTweenParams();
		Vector3 newPosition = gate.transform.position;
		// The target lies 2.35 world units below the gate in z. For a gate at z 5 it is 2.65.
		hash.position = Vector3Helper.ModifyZ(newPosition, newPosition.z - 2.35f);
		hash.time = 0.2f;
		// The gate's position is a world one, whatever the animal's parent.
		hash.isLocal = false;
		hash.easeType = iTween.EaseType.linear;
		iTween.MoveTo(gameObject, hash.ToHash());
			
		// The timing is 1 s after the tween starts for the fade, then 0.2 s more before the door
		// closes and OnAnimalLeft is sent.
		Invoke("AnimalReadyTodissappear", 1f);
	}
	
	private void AnimalReadyTodissappear() {
		GetAirportAnimal().FadeOut(0.5f);
		Invoke("AnimalDisappear", 0.2f);
	}
	
	private void AnimalDisappear() {
		gate.CloseDoor();
		DispatchMessage("OnAnimalLeft", this);
	}

	private void LimitAnimalPosition() {
		// Clamps the local y between the manager's limits. With an up limit of 2, a y of 2.4
		// becomes 2, and x and z are unchanged.
		if(transform.localPosition.y > animalPositionManager.GetAnimalUpLimitY())
				{
					transform.localPosition =
						Vector3Helper.ModifyY(transform.localPosition, animalPositionManager.GetAnimalUpLimitY());
				}
		
		if(transform.localPosition.y < animalPositionManager.GetAnimalDownLimitY())
				{
					transform.localPosition =
						Vector3Helper.ModifyY(transform.localPosition, animalPositionManager.GetAnimalDownLimitY());
				}
	}

	private void ActivateLimitAnimalPosition(bool activated) {
		limitIsActivated = activated;
	}

	private bool CheckAnimalInFront(string seatType)
	{
		// A seat type with "Bg" is paired with the scene object whose name has "Fr" in its place,
		// and that object must exist for the lookup to work. Types without "Bg" always give false.
		if (seatType.Contains("Bg"))
			{
				string frontSeatType = seatType.Replace("Bg", "Fr");
				if (GameObject.Find(frontSeatType).GetComponentInChildren<AnimalGame1>() != null)
				{
					return true;
				}
				else
				{
				return false;
				}
			}
			return false;
	}

	/// <summary>
	/// The mirror of CheckAnimalInFront: for a name containing "Fr" it looks up the "Bg" partner
	/// and shows the bubble of any animal seated there.
	/// </summary>
	private void ShowBalloonFromAnimalBack(string seatType) {
		if (seatType.Contains("Fr"))
			{
				string backSeatType = seatType.Replace("Fr", "Bg");
				if (GameObject.Find(backSeatType).GetComponentInChildren<AnimalGame1>() != null)
				{
					AnimalGame1 backAnimal = GameObject.Find(backSeatType).GetComponentInChildren<AnimalGame1>();
					backAnimal.ShowBubble();
				}
			}
	}
	
	/// <summary>
	/// Same pairing as ShowBalloonFromAnimalBack, but it hides the back animal's bubble.
	/// </summary>
	private void HideBalloonFromAnimalBack(string seatType) {
		Debug.Log("Comes here");
		if (seatType.Contains("Fr"))
			{
				string backSeatType = seatType.Replace("Fr", "Bg");
				if (GameObject.Find(backSeatType).GetComponentInChildren<AnimalGame1>() != null)
				{
					AnimalGame1 backAnimal = GameObject.Find(backSeatType).GetComponentInChildren<AnimalGame1>();
					Debug.Log("Hiding bubble of animal in back of the current seat. Which is: " + seatType + " and backseat is " + backSeatType);
					backAnimal.HideBubble();
				}
			}
	}
}
