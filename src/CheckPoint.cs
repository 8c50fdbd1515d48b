/*
 * Trigger that dispatches OnCollisionWithCheckPoint with any AirportAnimal entering it, and on
 * request switches its child CheckPointLights to green or red.
 */
using UnityEngine;

public class CheckPoint : DispatchingMonoBehaviour {

	private CheckPointLights checkpointLights;

	void Start () {
		checkpointLights = GetComponentInChildren<CheckPointLights>();



	}
	
	void Update () {
	
	}

	void OnTriggerEnter(Collider coll)
	{
		AirportAnimal animal = coll.gameObject.GetComponent<AirportAnimal>();

		if(animal)
		{
			DispatchMessage("OnCollisionWithCheckPoint", animal);
		}
	}

	public void ShowGreenLight()
	{
		checkpointLights.TurnOnGreenLight();
	}

	public void ShowRedLight()
	{
		checkpointLights.TurnOnRedLight();
	}
}
