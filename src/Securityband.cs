/*
 * Moves an attached security item along x to the move position, keeping its height and depth, and
 * reports OnBandMovingDone to listeners when the tween ends. Unlike SecurityBox, it leaves the
 * item attached, so DetachItem must be called separately.
 */
using UnityEngine;

public class Securityband : DispatchingMonoBehaviour {

	private SecurityItem attachedItem;
	
	private Transform movePosition;
	
	private Transform topPosition;

	// Use this for initialization
	void Start () {
		this.movePosition = this.transform.Find ("MovePosition");
		this.topPosition = this.transform.Find ("TopPosition");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void MoveItemOnBand(){
		iTweenParams moveitemparams = new iTweenParams ();
		// Because the tween uses speed rather than time, an item that is farther away takes longer
		// to arrive.
		moveitemparams.position = new Vector3 (movePosition.position.x, this.attachedItem.transform.position.y, this.attachedItem.transform.position.z);
		moveitemparams.speed = 1.0f;
		moveitemparams.onComplete = "OnBandMoved";
		moveitemparams.onCompleteTarget = this.gameObject;
		iTween.MoveTo (this.attachedItem.gameObject, moveitemparams.ToHash ());
	}
	
	public void OnSecurityItemCollision(SecurityItem secItem){
		this.AttachItem (secItem);
		this.MoveItemOnBand ();
	}
	
	private void OnBandMoved(){
		this.DispatchMessage ("OnBandMovingDone", this);
	}
	
	public void AttachItem(SecurityItem item){
		this.attachedItem = item;
		this.attachedItem.transform.parent = this.transform;
	}
	
	public SecurityItem DetachItem(){
		this.attachedItem.transform.parent = null;
		SecurityItem detachedItem = this.attachedItem;
		this.attachedItem = null;
		return detachedItem;
	}
	
	/// <summary>
	/// The world position of the TopPosition child found in Start.
	/// </summary>
	public Vector3 GetTopPosition(){
		return this.topPosition.position;
	}
	
	
}
