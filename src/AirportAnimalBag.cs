/*
 * Marks a luggage prefab's size group and reports its HoldPoint child's local offset, which
 * Airport uses to hang the bag.
 */
using UnityEngine;

public class AirportAnimalBag : MonoBehaviour
{
	public LuggageGroup luggageGroup;
	
	private Transform holdPoint;
	
	void Awake()
	{
		holdPoint = transform.FindChild("HoldPoint");
	}
	
	public Vector3 GetHoldPointPosition()
	{
		if ( holdPoint == null )
		{
			holdPoint = transform.FindChild("HoldPoint");
		}
		
		return holdPoint.localPosition;
	}
}
