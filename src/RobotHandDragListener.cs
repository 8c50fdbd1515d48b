/*
 * Relays the start and end of a PhysicDrag on the same object to listeners as hand-drag messages
 * without payload.
 */
using UnityEngine;

public class RobotHandDragListener : DispatchingMonoBehaviour
{
	void Start ()
	{
		GetComponent<PhysicDrag>().AddEventListener(gameObject);
	}
	
	void Update ()
	{
	
	}
	
	void OnDragStart(PhysicDrag drag)
	{
		DispatchMessage("OnDragginRobotHand", null);
	}
	
	void OnDragEnd(PhysicDrag drag)
	{
		DispatchMessage("OnDragginRobotHandEnd", null);
	}
}
