using UnityEngine;

public class AircraftCollider : DispatchingMonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Enter and Stay both forward, so a plane already overlapping a terminal keeps reporting it
	/// every physics step, not just once.
	/// </summary>
	public void OnTriggerEnter(Collider coll){
		HandleTerminalCollision(coll);
	}

	public void OnTriggerStay(Collider coll){
		HandleTerminalCollision(coll);
	}

	void HandleTerminalCollision(Collider coll){
		Terminal terminal = coll.gameObject.GetComponent<Terminal>();
		if(terminal){
			DispatchMessage("OnTerminalCollide", terminal);
		}
	}

}
