using UnityEngine;

/// <summary>
/// Marker component: items play their fallen sound only when they hit an object that has it.
/// </summary>
public class Step2Ground : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
