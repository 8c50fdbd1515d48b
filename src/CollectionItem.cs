/*
 * A draggable collection item that shows one frame of an animated sprite. Init picks that frame
 * and finds the CollectionStep1, which AddToCollection then uses as parent and listener. Start
 * makes its colliders triggers and its rigidbody kinematic. Drag start and end switch an
 * OutOfScreenPrevention on and off and are forwarded to listeners. Discard releases the item to
 * physics before DestoryWithDelay removes it.
 */
using UnityEngine;

public class CollectionItem : DispatchingMonoBehaviour
{
	//sub components
	private CollectionitemCollider itemCollider;
	private tk2dAnimatedSprite sprite;
	private CollectionBorder dragBounds;
	private CollectionStep1 collection;

	private bool keepInBounds = false;
	private bool isDocked = false;

	public int id;

	public void Init (int spriteId)
	{
		// Init can run before Start has assigned sprite, so the sprite is fetched here when it is
		// missing.
		if(sprite == null)
		{	
			sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		}
		id = spriteId;
		collection = UnityObjectHelper.FindObjectByType<CollectionStep1>();
		// Play, SetFrame and Stop leave the sprite frozen on frame spriteId.
		sprite.Play();
		
		sprite.SetFrame(spriteId);
		sprite.Stop();
		DisableOutOfScreenPreventation();
	}

	private void Start ()
	{

		//init sub components
		itemCollider = GetComponentInChildren<CollectionitemCollider>();
		sprite = GetComponentInChildren<tk2dAnimatedSprite>();
		dragBounds = UnityObjectHelper.FindObjectByType<CollectionBorder>();

		InitSpriteCollider();
		ToggleKeepInBounds (true);

		collider.isTrigger = true;
		itemCollider.collider.isTrigger = true;

		rigidbody.isKinematic = true;
		// Freezing Z position and X/Y rotation keeps the item in its plane, so once physics takes
		// over it turns only about Z.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}

	public void AddToCollection ()
	{
		AddEventListener(collection.gameObject);
		transform.parent = collection.transform;
		DispatchMessage("Add", this);
	}

	private void InitSpriteCollider ()
	{
		itemCollider.Init(sprite);
	}

	private void OnDragStart ()
	{
		ActivateOutOfScreenPreventation();
		DispatchMessage("OnItemDragStart", this);
	}

	private void OnDragEnd ()
	{
		DisableOutOfScreenPreventation();
		DispatchMessage("OnItemDragEnd", this);
	}

	public void ToggleKeepInBounds (bool toggle)
	{
		keepInBounds = toggle;
	}

	public void ToggleDocked (bool docked)
	{
		isDocked = docked;
	}

	public bool IsDocked ()
	{
		return isDocked;
	}

	private void KeepInBoundsUpdate ()
	{
		if (dragBounds) 
		{
			transform.localPosition = ClampWithinBounds ();
		}
	}
	
	private Vector3 ClampWithinBounds ()
	{
		// Example: border extents.x 4 at local x 0 and sprite bounds max.x 0.5 clamp local x to
		// [-3.5, 3.5].
		Vector3 absoluteExtent = dragBounds.collider.bounds.extents + dragBounds.transform.localPosition;
		Vector3 movePosition = transform.localPosition;
		
		float minX = -absoluteExtent.x + sprite.GetBounds().max.x;
		float maxX = absoluteExtent.x - sprite.GetBounds().max.x;
		float minY = -absoluteExtent.y + sprite.GetBounds().max.y;
		float maxY = absoluteExtent.y  - sprite.GetBounds().max.y;
		
		movePosition.x = Mathf.Clamp(movePosition.x, minX, maxX);
		movePosition.y = Mathf.Clamp(movePosition.y, minY, maxY);

		return movePosition;
	}
		
	public CollectionitemCollider GetCollider ()
	{
		if (itemCollider == null) 
		{itemCollider = GetComponentInChildren<CollectionitemCollider>();}
		return itemCollider;
	}


	public tk2dSprite GetSprite ()
	{
		return sprite;
	}

	public float GetSpriteZ ()
	{
		return sprite.transform.localPosition.z;
	}


	public void Discard ()
	{
		DoRandomTorqueForce(rigidbody, 40f, 45f);
	}

	private void DoRandomTorqueForce (Rigidbody rigi, float maxForce, float maxRotation)
	{
		// Unparenting it and turning off kinematic hands the body to physics. It gets a random
		// spin of magnitude 40 and a push of 40 upward, tilted up to 45 degrees either way about
		// Z.
		rigi.transform.parent = null;
		rigi.isKinematic = false;
		rigi.useGravity = true;
		rigi.AddTorque(Random.onUnitSphere * maxForce);
		Quaternion rotQ = Quaternion.AngleAxis(Random.Range(-maxRotation, maxRotation), Vector3.forward);
		rigi.AddForce(rotQ * Vector3.up * maxForce);
	}

	public void DestoryWithDelay (float delay)
	{
		Invoke("DestroySelf", delay);
	}

	public void MoveForward (float targetamount)
	{
		sprite.transform.localPosition = Vector3Helper.ModifyZ(sprite.transform.localPosition, targetamount);
	}
	
	private void DestroySelf ()
	{
		// Cancels any further pending DestroySelf calls left by repeated DestoryWithDelay calls.
		CancelInvoke("DestroySelf");
		GameObject.Destroy(this.gameObject);
	}

	public void ActivateOutOfScreenPreventation ()
	{
		OutOfScreenPrevention pres = GetComponent<OutOfScreenPrevention>();
		pres.enabled = true;
		pres.isAutomatic = true;
		// Uses the collection's camera, so Init must have found the collection before a drag
		// starts.
		pres.preventionCamera = collection.collectionCamera;
	}

	public void DisableOutOfScreenPreventation ()
	{
		OutOfScreenPrevention pres = GetComponent<OutOfScreenPrevention>();
		pres.enabled = false;
	}

	public void DisableCollider ()
	{
		collider.enabled = false;
	}

	public void EnableCollider ()
	{
		collider.enabled = true;
	}

}
