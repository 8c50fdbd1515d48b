using UnityEngine;

public class BagReturnCollider : DispatchingMonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider coll)
	{
		// Only objects with AirportAnimal are reported; other colliders are ignored.
		AirportAnimal animal = coll.gameObject.GetComponent<AirportAnimal>();

		if(animal)
		{
			DispatchMessage("OnCollisionWithBagReturner", animal);
		}

	}



}
