/*
 * Forwards trigger hits on this child collider to its listeners. A SecurityBox hit goes out as
 * OnSecurityBoxCollision and a Trolley hit as OnTrolleyCollision; an object with both components
 * sends both.
 */
using UnityEngine;

public class ItemSubCollider : DispatchingMonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider coll){
		
		SecurityBox collidedbox = coll.gameObject.GetComponent<SecurityBox>();
		if(collidedbox){
			this.DispatchMessage("OnSecurityBoxCollision", collidedbox);
		}
		
		Trolley collidedtrolley = coll.gameObject.GetComponent<Trolley>();
		if(collidedtrolley){
			this.DispatchMessage("OnTrolleyCollision",collidedtrolley);
		}
		
	}
	
}
