/*
 * Puts a clone of a random Item template from the "Items" child onto each free MazeSpot found
 * under this object. Reset rebuilds the template and spot lists and must run after Maze has
 * created the spots. Clear destroys the spots from the last Reset, and the items parented to them
 * go with them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSelecter : MonoBehaviour
{
	RandomList<Item> items;
	List<MazeSpot> mazespots;
	RandomList<MazeSpot> randomSpots;
	#region Unity events
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	#endregion
	
	public Item AttachItemToSpot(MazeSpot spot)
	{
		Item instance = (Item)Instantiate(items.GetAny());
		instance.transform.parent = spot.transform;
		spot.isInUse = true;
		spot.attachedItem = instance;
		instance.transform.localPosition =  new Vector3(0, 0, -0.01f);
		
		return instance;
	}
	
	public void Reset()
	{
		items = new RandomList<Item>(new List<Item>(transform.Find("Items").GetComponentsInChildren<Item>()));
		
		mazespots = new List<MazeSpot>(GetComponentsInChildren<MazeSpot>());
		randomSpots = new RandomList<MazeSpot>(mazespots);
		foreach(MazeSpot spot in mazespots)
		{
			if(!spot.isInUse)
			{
				AttachItemToSpot(spot);
			}
		}
	}
	
	public void Clear()
	{
		foreach(MazeSpot s in mazespots)
		{
			Destroy(s.gameObject);
		}
	}
}
