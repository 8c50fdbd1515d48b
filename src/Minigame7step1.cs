/*
 * Runs the checkpoint walk. Animal copies are loaded, and one at a time an animal gets a luggage
 * item and is walked to the start point; after the security box reports its band move, the animal
 * walks on to the end point. An animal of the big animal's type turns the checkpoint red, and the
 * first such animal stops the walk and switches to the step 2 scene, which later resumes it. After
 * animalsLoadLimit walks, the end animals are shown, and their completion ends the step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Minigame7step1 : MonoBehaviour {
	
	private SecurityBox securityBox;
	private CheckPoint checkPoint;
	private BagReturnCollider bagReturnCollider;
	
	private List<SecurityItem> securityItems;
	private List<ForbiddenItem> forbiddenItems;
	private List<AirportAnimal> animals;
	public List<AirportAnimal> loadable_animals;
	
	private AirportAnimal currentAnimal;
	private SecurityItem currentSecurityItem;
	
	private Transform MoveToPoint;
	
	private int amountOfAnimalsDone;
	private int amountOfAnimalsLoaded;
	
	public int animalsLoadLimit;
	private Transform animalStartPoint;
	
	private AnimalWalkScript animalwalker;
	
	private AirportAnimal bigAnimal;
	
	private bool handleWalkerEvents;
	
	private bool hasFoundNotPassingAnimal;
	
	private Transform step2animalStandPoint;
	
	private EndCustomAnimalsScript endanimals;
	
	private Camera mainCamera;
	
	private List<AnimalType> animalTypesInAirport;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Order matters here. animals, endanimals, step2animalStandPoint and forbiddenItems must be
	/// set before FindBigAnimal and LoadAnimals, which use them.
	/// </summary>
	private void PrepareStep(){
		this.animals = new List<AirportAnimal>();
		this.animalTypesInAirport = AirportManager.GetManager().GetAnimalTypesInLastPlayedMinigame();
		this.endanimals = UnityObjectHelper.FindObjectByType<EndCustomAnimalsScript>();
		this.endanimals.AddEventListener(this.gameObject);
		this.step2animalStandPoint = GameObject.Find ("AnimalStandPoint").transform;
		this.mainCamera = UnityObjectHelper.FindObjectByType<GameStepManager>().camera;
		this.securityItems = new List<SecurityItem> (UnityObjectHelper.FindObjectsByType<SecurityItem>());
		this.forbiddenItems = new List<ForbiddenItem> (UnityObjectHelper.FindObjectsByType<ForbiddenItem>());
		this.FindBigAnimal ();
		this.LoadAnimals ();
		this.securityBox = UnityObjectHelper.FindObjectByType<SecurityBox>();
		this.securityBox.AddEventListener(this.gameObject);
		
		this.checkPoint = UnityObjectHelper.FindObjectByType<CheckPoint>();
		this.checkPoint.AddEventListener(this.gameObject);
		
		this.bagReturnCollider = UnityObjectHelper.FindObjectByType<BagReturnCollider>();
		this.bagReturnCollider.AddEventListener(this.gameObject);
		
		this.MoveToPoint = this.transform.Find ("Points/MoveToPoint");
		
		this.animalStartPoint = this.transform.Find ("Points/AnimalStartPoint");
		
		this.animalwalker = UnityObjectHelper.FindObjectByType<AnimalWalkScript>();
		this.animalwalker.AddEventListener(this.gameObject);
	}
	
	private void StartStep(){
		this.PrepareNewAnimal ();
		this.MoveAnimalToStart ();
	}
	
	private void OnBandMovingDone(){
		this.MoveAnimalToEnd ();
	}
	
	/// <summary>
	/// Only walks to the end count, since walks to the start run with handleWalkerEvents false. For
	/// example, with animalsLoadLimit 3, the first two finishes swap in a new animal and the third
	/// shows the end animals.
	/// </summary>
	public void OnWalkingFinished(AnimalWalkScript animalwalker){
		if (this.handleWalkerEvents) {
			this.amountOfAnimalsDone++;
			if (this.amountOfAnimalsDone < this.animalsLoadLimit) {
				Debug.Log ("walking done");
				animalwalker.DetachAnimal ();
				this.currentAnimal.RemoveEventListener (this.gameObject);
				GameObject.Destroy (this.currentAnimal.gameObject);
				this.currentAnimal = null;
				animalwalker.Reset ();
				this.PrepareNewAnimal ();
				this.MoveAnimalToStart ();
			} else {
				GameObject.Destroy(this.currentAnimal.gameObject);
				this.endanimals.ShowAnimals();
			}
		}
	}

	private void OnEndAnimalSceneDone(){
		UnityObjectHelper.FindObjectByType<GameStepManager> ().StepComplete ();
	}
	
	private void OnAnimalStopped(){
		this.Invoke ("MoveToFakeNextStep", 1.0f);
	}
	
	public void ResumeAnimalWalkingAfter(float time){
		this.Invoke ("MoveAnimalToEnd", time);
	}
	
	/// <summary>
	/// Puts the current luggage back on the animal and resets its scale, undoing the 0.7 scale it
	/// got on entering the security box.
	/// </summary>
	private void OnCollisionWithBagReturner(AirportAnimal collidedAnimal){
		collidedAnimal.AttachLuggage(this.currentSecurityItem.gameObject);
		this.currentSecurityItem.transform.localScale = Vector3.one;
	}
	
	private void MoveAnimalToEnd(){
		this.handleWalkerEvents = true;
		this.animalwalker.MoveTo (this.MoveToPoint);
	}
	
	/// <summary>
	/// Every animal whose type matches the big animal shows red, but only the first such hit stops
	/// the walk; later matches light red and keep walking.
	/// </summary>
	private void OnCollisionWithCheckPoint(AirportAnimal animal){
		if (animal.animalType == this.bigAnimal.animalType) {

			checkPoint.ShowRedLight ();
			if(!this.hasFoundNotPassingAnimal){
				this.hasFoundNotPassingAnimal = true;
				// Cleared so that a finish event arriving while the animal is stopped is not
				// counted as a finished walk.
				this.handleWalkerEvents = false;
				this.animalwalker.Interrupt();
				this.OnAnimalStopped();
			}
		} else {
			this.checkPoint.ShowGreenLight ();
		}
		
	}
	
	private void MoveToFakeNextStep(){
		Minigame7Step2 step2 = UnityObjectHelper.FindObjectByType<Minigame7Step2>();
		step2.PrepareStep();
		step2.StartStep();
		this.MoveCameraToFakeStep();
	}
	
	private void MoveCameraToFakeStep(){
		Minigame7Step2 step2 = UnityObjectHelper.FindObjectByType<Minigame7Step2>();
		this.mainCamera.transform.rotation = step2.GetComponentInChildren<Camera>().transform.rotation;
		this.mainCamera.transform.position = step2.GetComponentInChildren<Camera>().transform.position;
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so the index lies in 0..Count-1 and
	/// the list must not be empty. With removeAfter set, each copy is used only once.
	/// </summary>
	private AirportAnimal PickRandomAnimal(bool removeAfter){
		AirportAnimal randanimal = null;
		int count = animals.Count;
		int index = UnityEngine.Random.Range(0, count); 	
		randanimal = this.animals[index];
		
		if(removeAfter){
		animals.Remove(randanimal);
		}
		return randanimal;
	}

	/// <summary>
	/// Picks a random item from the animal's luggage group and removes it from the pool, so no item
	/// is given out twice. At least one matching item must remain.
	/// </summary>
	private SecurityItem PickRandomSecurityItemForAnimal(AirportAnimal animal){
		SecurityItem item = null;
		var filteredList = this.securityItems.FindAll(delegate(SecurityItem securityitem) {
			return securityitem.luggageGroup == animal.animalLuggageGroup;
		});
		int index = UnityEngine.Random.Range (0, filteredList.Count);
		item = filteredList [index];
		this.securityItems.Remove (item);
		return item;
	}
	
	private ForbiddenItem PickRandomForbiddenItem(bool removeAfter){
		ForbiddenItem item = null;
		int count = forbiddenItems.Count;
		int index = UnityEngine.Random.Range (0, count);
		item = forbiddenItems [index];
		if(removeAfter){
			this.forbiddenItems.Remove(item);
		}
		return item;
	}
	
	private void PrepareNewAnimal(){
		this.currentAnimal = this.PickRandomAnimal (true);
		this.currentAnimal.AddEventListener (this.gameObject);
		this.currentAnimal.gameObject.AddComponent<AnimalItemHolder> ();
		this.PrepareItem ( currentAnimal);
		this.currentAnimal.gameObject.AddComponent<Rigidbody> ();
		// Kinematic with no gravity, so physics does not move the animal while the walker places
		// it.
		this.currentAnimal.gameObject.rigidbody.isKinematic = true;
		this.currentAnimal.gameObject.rigidbody.useGravity = false;
		this.animalwalker.AttachAnimal (currentAnimal);
		this.RotateCurrentAnimal ();
	}
	
	private void MoveAnimalToStart(){
		this.handleWalkerEvents = false;
		this.animalwalker.MoveTo (this.animalStartPoint);
	}
	
	private void PrepareItem(AirportAnimal animal){
		SecurityItem pickedSecurityItem = this.PickRandomSecurityItemForAnimal (animal);
		animal.AttachLuggage (pickedSecurityItem.gameObject);
		pickedSecurityItem.SetOnAnimal(true);
		this.currentSecurityItem = pickedSecurityItem;
	}
	
	/// <summary>
	/// Runs before LoadAnimals. Places the scene's big animal on the step 2 stand point, gives it
	/// two random forbidden items and drops its type from the airport list.
	/// </summary>
	private void FindBigAnimal(){
		List<AirportAnimal> animalsInScene = new List<AirportAnimal>(UnityObjectHelper.FindObjectsByType<AirportAnimal>());
		this.bigAnimal = animalsInScene.Find (delegate(AirportAnimal anim) {
			return anim.isBigAnimal;
		});
		this.bigAnimal.transform.parent = this.step2animalStandPoint;
		// Subtracting the bottom point's local offset puts the animal's bottom point on the stand
		// point; for example, a bottom point at (0,-1,0) gives a local position of (0,1,0).
		this.bigAnimal.transform.localPosition = Vector3.zero - this.bigAnimal.GetBottomPoint ();
		this.bigAnimal.gameObject.AddComponent<AnimalItemHolder> ();
		this.AttachForbiddenItems (2);
		this.RemoveBigAnimalFromAirportAnimals ();
	}
	
	/// <summary>
	/// Loads one copy of the big animal's type, then one copy per airport type, then random
	/// templates while under the limit. For example, with a limit of 5 and two airport types
	/// loaded, the count is 3, so 2 random copies follow.
	/// </summary>
	private void LoadAnimals(){
		this.LoadBigAnimal ();
		this.LoadAnimalsFromAirport ();
		if (amountOfAnimalsLoaded < animalsLoadLimit) {
			this.LoadRemainderOfAnimals ();
		}
	}
	
	private void LoadRemainderOfAnimals(){
		// amountOfAnimalsLoaded is not raised here; the loop count alone fills the gap. Each pick
		// removes its template in CreateAnimal, so the random copies differ and loadable_animals
		// must hold enough templates.
		int differenceAmount = this.animalsLoadLimit - this.amountOfAnimalsLoaded;
		for (int i = 0; i < differenceAmount; i++) {
			int count = this.loadable_animals.Count;
			int index = UnityEngine.Random.Range (0, count);
			AirportAnimal pickedAnimal = this.loadable_animals [index];
			this.CreateAnimal (pickedAnimal);
		}
	}
	
	private void LoadAnimalsFromAirport(){
		if (this.animalTypesInAirport != null) {
			foreach (AnimalType animaltype in this.animalTypesInAirport) {
				// If no template is left with this type (for example, a type listed twice), Find
				// returns null and the type is skipped.
				AirportAnimal animal = this.loadable_animals.Find (delegate(AirportAnimal arg){
					return arg.animalType == animaltype;
				});
				if (animal == null) {
					continue;
				}
				this.CreateAnimal (animal);
				this.amountOfAnimalsLoaded++;
			}
		}
	}
	
	/// <summary>
	/// Makes sure one walking animal shares the big animal's type, which is the type that turns the
	/// checkpoint red.
	/// </summary>
	private void LoadBigAnimal(){
		AirportAnimal animal = this.loadable_animals.Find(delegate(AirportAnimal arg) {
			return arg.animalType == this.bigAnimal.animalType;
		});
		this.CreateAnimal (animal);
		this.amountOfAnimalsLoaded++;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void RotateCurrentAnimal(){
		// Rotate adds the camera's Euler angles to the animal's current rotation rather than
		// setting it.
		this.currentAnimal.transform.Rotate (this.mainCamera.transform.rotation.eulerAngles);
	}
	
	private void AttachForbiddenItems(int amount){
		AnimalItemHolder itemholder = this.bigAnimal.GetComponent<AnimalItemHolder> ();
		for (int i = 0; i < amount; i++) {
			itemholder.AttachForbiddenItem (this.PickRandomForbiddenItem (true));
		}
	}
	
	/// <summary>
	/// Each template is removed after it is copied, so it loads at most once. The copy is placed at
	/// (500,500,0) with no rotation, and its type is added to the end animals.
	/// </summary>
	private void CreateAnimal(AirportAnimal sourceAnimal){
		AirportAnimal copyAnimal = (AirportAnimal)(GameObject.Instantiate(sourceAnimal, new Vector3(500,500,0), Quaternion.Euler(new Vector3(0,0,0))));
		this.animals.Add(copyAnimal);
		this.loadable_animals.Remove (sourceAnimal);
		this.endanimals.AddAnimalType (copyAnimal.animalType);
	}
	
	/// <summary>
	/// List.Remove drops only the first occurrence of the type.
	/// </summary>
	private void RemoveBigAnimalFromAirportAnimals(){
		if (this.animalTypesInAirport != null) {
			if (this.animalTypesInAirport.Contains (this.bigAnimal.animalType)) {
				this.animalTypesInAirport.Remove (this.bigAnimal.animalType);
			}
		}
	}
}
