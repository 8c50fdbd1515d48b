/*
 * Passes each Item that enters this trigger to the referenced MazeAnimal, using the feet check
 * when part is feet and the head check otherwise.
 */
using UnityEngine;

public class AnimalTrigger : MonoBehaviour
{
	public MazeAnimal mazeAnimalRef;
	public BodyPart part;
	#region Unity events
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	#endregion
	void OnTriggerEnter(Collider c)
	{
		Item item = c.gameObject.GetComponent<Item>();
		
		if(item != null)
		{
			if(part == BodyPart.feet)
			{
				mazeAnimalRef.CheckItemAtFeet(item);	
			}
			else
			{
				mazeAnimalRef.CheckItemAtHead(item);
			}
		}
	}
	
	public enum BodyPart
	{
		head,
		feet	
	}
}
