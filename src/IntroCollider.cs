using UnityEngine;

/// <summary>
/// No behaviour; used as a marker component.
/// </summary>
public class IntroCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
