/*
 * Carries a security item along the band. AttachItem parents the item to the box, and MoveOnBand
 * tweens it to the move position while the track sound plays. On arrival the item is detached and
 * OnBandMovingDone goes to listeners. An item must be attached before MoveOnBand runs.
 */
using UnityEngine;

public class SecurityBox : DispatchingMonoBehaviour {
	
	private SecurityItem attachedItem;
	
	private Transform movePosition;
	
	private Transform itemPosition;
	
	private AudioSource trackSound;
	
	private Vector3 startPosition;
	
	// Use this for initialization
	void Start () {
		this.startPosition = this.transform.position;
		this.movePosition = this.transform.Find ("MovePosition");
		this.itemPosition = this.transform.Find ("ItemPosition");
		this.trackSound = this.GetComponentInChildren<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void MoveOnBandDelayed(){
		this.Invoke ("MoveOnBand", 0.5f);
	}
	
	public void MoveOnBand(){
		this.PlayTrackSound ();
		iTweenParams moveitemparams = new iTweenParams ();
		// Speed 1 makes the tween's duration depend on distance. The y value puts the item's
		// bottom point at the box's height; for example, a box at y 0 and a bottom point at y -0.3
		// give 0.3.
		moveitemparams.position = new Vector3 (movePosition.position.x, this.transform.position.y - this.attachedItem.GetBottomPoint ().y, this.transform.position.z);
		moveitemparams.speed = 1.0f;
		moveitemparams.onComplete = "OnBandMoved";
		moveitemparams.onCompleteTarget = this.gameObject;
		iTween.MoveTo (this.attachedItem.gameObject, moveitemparams.ToHash ());
	}
	
	private void OnBandMoved(){
		this.StopTrackSound ();
		this.DetachItem ();
		this.DispatchMessage ("OnBandMovingDone", this);
		this.transform.position = this.startPosition;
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
	
	public Vector3 GetItemPosition(){
		return this.itemPosition.position;
	}
	
	private void PlayTrackSound(){
		// This guard keeps a clip that is already playing from restarting.
		if (!this.trackSound.isPlaying) {
			this.trackSound.Play ();
		}
	}
	
	private void StopTrackSound(){
		this.trackSound.Stop ();
	}
}
