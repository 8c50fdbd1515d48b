using UnityEngine;
 
 /// <summary>
 /// At start, attaches the first AirportAnimal in the scene to the AnimalPoint among this object's
 /// children.
 /// </summary>
 public class AnimalLoadTest : MonoBehaviour {
 
     public Transform animalPos;
	 public AnimalType type = AnimalType.Hippo;
     
	// Use this for initialization
	void Start () {
		AirportAnimal animal = UnityObjectHelper.FindObjectByType<AirportAnimal>();
        GetComponentInChildren<AnimalPoint>().AttachAnimal(animal);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
