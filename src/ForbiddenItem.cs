/*
 * Drives an item that sits on the animal, is dragged off by the player and ends up either on the
 * ground or in the trolley. Physics is off while the item rests or is held and turns on when a
 * drag ends, so it falls. Disable freezes the item and Enable makes it draggable again. Trigger
 * hits reach it through its child ItemSubCollider, and drag and ground events go out to registered
 * listeners.
 */
using UnityEngine;

public class ForbiddenItem : DispatchingMonoBehaviour {

	private PhysicDrag drag;
	
	private tk2dSprite sprite;
	
	private ItemSubCollider subcollider;
	
	private OutOfScreenPrevention oop;
	
	private bool isOnAnimalBody;
	
	private AudioSource fallenOntheGroundSound;
	private AudioSource takeFromAnimalSound;
	
	private bool canBeDragged = true;

	// Use this for initialization
	void Start () {
		
		this.fallenOntheGroundSound = this.transform.Find ("FallenOnTheGroundSound").GetComponent<AudioSource>();
		this.takeFromAnimalSound = this.transform.Find ("TakeFromAnimalSound").GetComponent<AudioSource>();
		
		this.drag = this.GetComponent (typeof(PhysicDrag)) as PhysicDrag;
		this.oop = this.GetComponent (typeof(OutOfScreenPrevention)) as OutOfScreenPrevention;
		this.subcollider = this.GetComponentInChildren (typeof(ItemSubCollider)) as ItemSubCollider;
		this.subcollider.AddEventListener (this.gameObject);
		this.sprite = this.GetComponentInChildren (typeof(tk2dSprite)) as tk2dSprite;
		// Kinematic with no gravity keeps the item fixed where it is attached until a drag ends.
		this.rigidbody.useGravity = false;
		this.rigidbody.isKinematic = true;
		// Objects on this item's layer stop colliding with each other, so dropped items do not
		// push one another.
		Physics.IgnoreLayerCollision (this.gameObject.layer, this.gameObject.layer);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnDragStart(){
		
		this.takeFromAnimalSound.Play();
		
		if(this.isOnAnimalBody){
			this.isOnAnimalBody = false;
		}
		this.DispatchMessage ("OnForbiddenItemDragged", this);
		this.rigidbody.useGravity = false;
		this.rigidbody.isKinematic = true;
		this.oop.isAutomatic = true;
	}
	
	private void OnDragEnd(){
		// After Disable, a drag end that arrives late must not turn physics back on.
		if (this.canBeDragged) {
			this.rigidbody.useGravity = true;
			this.rigidbody.isKinematic = false;
		}
	}
	
	private void OnCollisionEnter(Collision coll){
		if(!this.isOnAnimalBody){
			Step2Ground collidedground = coll.gameObject.GetComponent<Step2Ground>();
			if(collidedground){
				this.fallenOntheGroundSound.Play ();
				this.DispatchMessage("OnForbiddenItemFallenOnGround",this);
			}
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
	
	public void DisableRenderer(){
		this.sprite.renderer.enabled = false;
	}
	
	/// <summary>
	/// Sent by the child ItemSubCollider on a trigger hit. Unparenting first detaches the item from
	/// its animal point before the trolley takes it.
	/// </summary>
	private void OnTrolleyCollision(Trolley trolley){
		this.Disable ();
		this.transform.parent = null;
		trolley.MoveObjectIn(this);
	}
	
	public void AttachToPoint(ForbiddenItemPoint itempoint){
		this.transform.parent = itempoint.transform;
		this.transform.localPosition = Vector3.zero;
		this.isOnAnimalBody = true;
	}
	
	public void Enable(){
		this.canBeDragged = true;
		this.sprite.renderer.enabled = true;
		this.drag.enabled = true;
		this.collider.enabled = true;
		this.subcollider.collider.enabled = true;
	}
}
