using UnityEngine;

public class AircraftSpawnArea : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// World-space bounds of this object's collider; spawn positions are picked inside them.
	/// </summary>
	public Bounds GetColliderBounds(){
		return collider.bounds;
	}
}
