using UnityEngine;

public class EndAnimalSpawnPos : MonoBehaviour
{
	public bool preferTallAnimal = false;
	private bool isOccupied = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public bool IsOccupied () 
	{
		return isOccupied;
	}
	
	public void AttachAnimal ( AirportAnimalEnd animal )
	{
		animal.transform.parent = transform;
		// Lifts the animal so that its bottom point sits on the spawn position.
		animal.transform.localPosition = Vector3.zero - animal.GetBottomPoint();		
		
		// Once set, the position stays occupied; nothing here frees it.
		isOccupied = true;
		animal.isPlaced = true;
	}
}
