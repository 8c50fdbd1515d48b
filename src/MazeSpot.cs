/*
 * Holds an attached Item and an in-use flag for other code to read; it has no behaviour.
 */
using UnityEngine;

public class MazeSpot : MonoBehaviour
{
	public Item attachedItem;
	public bool isInUse = false;
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
