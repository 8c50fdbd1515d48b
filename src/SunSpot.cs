/*
 * A component whose Start and Update are empty; it changes nothing.
 */
using UnityEngine;

public class SunSpot : MonoBehaviour {

	void Start () {
	
	
	}
	
	void Update () {


	}
}
