using UnityEngine;

public class AnimalInitialPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
		RandomizeXPosition();
	}

	// Update is called once per frame
	void Update () {

	}

	void RandomizeXPosition() {
		// Shifts X by up to 0.3 either way from the scene value, so animals do not line up
		// identically.
		float xPos = Random.Range(-0.3f, 0.3f);
		float localNewXPos = transform.localPosition.x + xPos;
		Vector3 newPosition = Vector3Helper.ModifyX(transform.localPosition, localNewXPos);
		transform.localPosition = newPosition;
	}
}
