/*
 * Runs the scan step for the big animal. PrepareStep must run before StartStep: it finds the
 * animal, its forbidden items, the scan button, the trolley and the tint animators, and registers
 * this object as a listener on each. Pressing the button plays the scan, after which the items
 * become draggable and the animal is tinted dark. Each removed item is counted, and once all are
 * gone the tint is cleared and the camera and the walk return to step 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame7Step2 : MonoBehaviour {

	private StartScanButton startscanbutton;
	
	private Trolley trolley;
	
	private AirportAnimal bigAnimal;
	
	private List<ForbiddenItem> forbiddenItems;
	
	private int items_removed;
	
	private Transform animalstandpoint;
	
	private List<tk2dPropertyAnimator> animalpropertyanimators;
	
	public Color targetColor;
	
	private AudioSource scannerSound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PrepareStep(){
		this.animalstandpoint = this.transform.Find ("BigCheckPoint/AnimalStandPoint");
		
		List<AirportAnimal> animalsInScene = new List<AirportAnimal>(UnityObjectHelper.FindObjectsByType<AirportAnimal>());
		this.bigAnimal = animalsInScene.Find(delegate(AirportAnimal animal) {
			return animal.isBigAnimal;
		});
		
		this.forbiddenItems = this.bigAnimal.GetComponent<AnimalItemHolder>().GetForbiddenItems();
		this.forbiddenItems.ForEach(delegate(ForbiddenItem forbiddenItem) {
			forbiddenItem.AddEventListener(this.gameObject);
		});
		this.startscanbutton = UnityObjectHelper.FindObjectByType<StartScanButton>();
		this.startscanbutton.AddEventListener (this.gameObject);
		this.startscanbutton.StartSparkEmitting();
		this.trolley = UnityObjectHelper.FindObjectByType<Trolley>();
		this.trolley.AddEventListener(this.gameObject);
		// Every tk2dPropertyAnimator under the animal is tinted, so the dark look covers all of
		// its parts.
		this.animalpropertyanimators = new List<tk2dPropertyAnimator>(this.bigAnimal.GetComponentsInChildren<tk2dPropertyAnimator>());
		this.scannerSound = this.transform.Find("Scanner/ScanSound").GetComponent<AudioSource>();
	}
	
	public void StartStep(){
		this.bigAnimal.ShowCuriousAnimalForPeriod (1.0f);
	}
	
	private void OnStartScanPressed(){
		this.StartScan();
	}
	
	private void OnForbiddenItemFallenOnGround(ForbiddenItem fallenitem){
		this.bigAnimal.ShowCuriousAnimalForPeriod (1.0f);
	}
	
	/// <summary>
	/// The step finishes when the count reaches the item count; with two items, that is the second
	/// call. A list of zero items finishes on the first call.
	/// </summary>
	private void OnItemRemoved(){
		this.items_removed++;
		
		if(this.items_removed >= this.forbiddenItems.Count){
			this.ToggleDarkness(false);
			this.bigAnimal.ShowHappyAnimalForPeriod(1.5f);
			// The camera moves 2 seconds later, which is 0.5 seconds after the 1.5 second happy
			// period ends.
			this.Invoke ("MoveCameraToStep1", 2.0f);
		}
	}
	
	private void StartScan(){
		this.scannerSound.Play ();
		this.animation.Play ("scanneranimation");
	}
	
	private void OnScanDone(){
		this.forbiddenItems.ForEach(delegate(ForbiddenItem item) {
			item.Enable();
		});
		this.ShowSkeleton ();
	}
	
	private void OnForbiddenItemDragged(ForbiddenItem draggedItem){
		this.trolley.HighLight ();
	}
	
	private void ShowSkeleton(){
		Debug.Log ("showing skelton");
		this.ToggleDarkness (true);
	}
	
	private void ToggleDarkness(bool show){
		if (show) {
			this.MakeAnimalDark ();
		} else {
			this.MakeAnimalNormal ();
		}
	}
	
	private void MoveCameraToStep1(){
		// Copies the position and rotation of step 1's child camera onto the main camera, then has
		// step 1 resume the walk after 0.5 seconds.
		Camera maincamera = UnityObjectHelper.FindObjectByType<GameStepManager>().camera;
		Minigame7step1 step1 = UnityObjectHelper.FindObjectByType<Minigame7step1>();
		maincamera.transform.position = step1.GetComponentInChildren<Camera>().transform.position;
		maincamera.transform.rotation = step1.GetComponentInChildren<Camera>().transform.rotation;
		step1.ResumeAnimalWalkingAfter(0.5f);
	}
	
	/// <summary>
	/// White is the untinted color, so this undoes MakeAnimalDark.
	/// </summary>
	private void MakeAnimalNormal(){
		this.animalpropertyanimators.ForEach(delegate(tk2dPropertyAnimator property) {
			property.color = Color.white;
		});
	}
	
	
	private void MakeAnimalDark(){
		this.animalpropertyanimators.ForEach(delegate(tk2dPropertyAnimator property) {
			property.color = this.targetColor;
		});
	}
	
}
