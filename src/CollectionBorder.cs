using UnityEngine;

/// <summary>
/// Forces the MeshCollider convex so it can be used with the items' trigger colliders and
/// rigidbodies.
/// </summary>
public class CollectionBorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<MeshCollider>().convex = true;
	}	
	
	// Update is called once per frame
	void Update () {
	
	}
}
