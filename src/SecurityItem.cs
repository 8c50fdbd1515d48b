/*
 * Drives a luggage item that the player drags from an animal onto the security box. Drag start and
 * drag end switch gravity off and on. A trigger hit on the box, reported by the child
 * ItemSubCollider, disables dragging, shrinks the item, parents it to the box and tweens it onto
 * the box's item position. When that tween ends, sparks show and the box starts moving. Sounds are
 * optional, and isOnAnimalBody suppresses the ground sound until the first drag.
 */
using UnityEngine;

public class SecurityItem : DispatchingMonoBehaviour {

	private PhysicDrag drag;
	
	private ItemSubCollider subcollider;
	
	private tk2dSprite sprite;
	
	public LuggageGroup luggageGroup;
	
	private OutOfScreenPrevention oop;
	
	private Transform bottompoint;
	
	private AudioSource placeItemOnBandSound;
	private AudioSource fallenOnTheGoundSound;
	private AudioSource takeFromAnimalSound;
	
	private bool canBeDragged = true;

	private AreaSparks sparks;
	
	private SecurityBox targetBox;
	
	private bool isOnAnimalBody = false;

	// Use this for initialization
	void Start () {
		this.drag = this.GetComponent (typeof(PhysicDrag)) as PhysicDrag;
		this.oop = this.GetComponent (typeof(OutOfScreenPrevention)) as OutOfScreenPrevention;
		this.subcollider = this.GetComponentInChildren (typeof(ItemSubCollider)) as ItemSubCollider;
		this.subcollider.AddEventListener (this.gameObject);
		this.sprite = this.GetComponentInChildren (typeof(tk2dSprite)) as tk2dSprite;
		// Gravity stays off until a drag ends, so the item stays where it was placed.
		this.rigidbody.useGravity = false;
		this.bottompoint = this.transform.Find ("BotomPoint");
		this.sparks = this.GetComponentInChildren<AreaSparks> ();
		this.FindSounds ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnDragStart(){

		if(this.takeFromAnimalSound){
			this.takeFromAnimalSound.Play();
		}
		
		if(this.isOnAnimalBody){
			this.isOnAnimalBody = false;
		}
	
		this.rigidbody.useGravity = false;
		this.oop.isAutomatic = true;
	}
	
	private void OnDragEnd(){
		// After Disable, a drag end that arrives late must not restart physics on an item inside
		// the box.
		if(this.canBeDragged){
			this.rigidbody.useGravity = true;
			this.rigidbody.isKinematic = false;
		}
		 
	}

	
	public void Disable(){
		this.canBeDragged = false;
		this.drag.enabled = false;
		this.rigidbody.useGravity = false;
		this.rigidbody.isKinematic = true;
		this.oop.isAutomatic = false;
		this.collider.enabled = false;
		this.subcollider.collider.enabled = false;
	}
	
	/// <summary>
	/// The ScaleToFitGate and MoveIntoBox tweens both take 0.4 seconds, so the item shrinks while
	/// it moves.
	/// </summary>
	public void OnSecurityBoxCollision(SecurityBox box){
		this.Disable();
		this.ScaleToFitGate();
		box.AttachItem(this);
		this.targetBox = box;
		this.MoveIntoBox(box);
	}
	
	private void OnCollisionEnter(Collision coll){
		if(!this.isOnAnimalBody){
			Step2Ground collidedground = coll.gameObject.GetComponent<Step2Ground>();
			if(collidedground && this.fallenOnTheGoundSound){
				this.fallenOnTheGoundSound.Play();
			}
		}
	}
	
	private void ShowSparks(){
		this.sparks.StartSparks ();
	}
	
	private void ScaleToFitGate(){
		// Scales the item to 0.7, and OnCollisionWithBagReturner in step 1 sets the scale back to
		// one.
		iTween.ScaleTo (this.gameObject, new Vector3 (0.7f, 0.7f, 0.7f), 0.4f);
	}
	
	private void MoveIntoBox(SecurityBox box){
		iTweenParams itemparams = new iTweenParams();
		// The bottom point's local offset is subtracted from y so the bottom lands on the box; for
		// example, an item position at y 1 and a bottom at y -0.5 give 1.5.
		itemparams.position = new Vector3(box.GetItemPosition().x, box.GetItemPosition().y - this.GetBottomPoint().y, box.GetItemPosition().z);
		itemparams.time = 0.4f;
		itemparams.onCompleteTarget = this.gameObject;
		itemparams.onComplete = "OnItemOntoBox";
		iTween.MoveTo (this.gameObject, itemparams.ToHash ());
	}
	
	private void OnItemOntoBox(){
		this.ShowSparks ();
		// The box waits 0.5 seconds before moving the item.
		this.targetBox.MoveOnBandDelayed();
		if(this.placeItemOnBandSound){
			this.placeItemOnBandSound.Play();
		}
	}
	
	public tk2dSprite GetSprite(){
		return this.sprite;
	}
	
	/// <summary>
	/// Returns the offset of the child named BotomPoint from the item's origin, in the item's local
	/// space.
	/// </summary>
	public Vector3 GetBottomPoint(){
		return bottompoint.localPosition;
	}
	
	public void SetOnAnimal(bool isOnAnimal){
		this.isOnAnimalBody = isOnAnimal;
	}
	
	private void FindSounds(){
		// Every sound here is optional; each is played only when found.
		if(this.transform.Find("FallenOnTheGroundSound")){
			this.fallenOnTheGoundSound = this.transform.Find ("FallenOnTheGroundSound").GetComponent<AudioSource>();
		}
		
		if(this.transform.Find("PlaceItemOnSecurityBand")){
			this.placeItemOnBandSound = this.transform.Find ("PlaceItemOnSecurityBand").GetComponent<AudioSource>();
		}
		
		if(this.transform.Find ("TakeFromAnimalSound")){
			this.takeFromAnimalSound = this.transform.Find ("TakeFromAnimalSound").GetComponent<AudioSource>();
		}
	}
	
}
