/*
 * Relays the start and end of a PhysicDrag on the same object to listeners as body-drag messages
 * without payload.
 */
using UnityEngine;

public class RobotBodyDragListener : DispatchingMonoBehaviour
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
		DispatchMessage("OnDragginRobotBody", null);
	}
	
	void OnDragEnd(PhysicDrag drag)
	{
		DispatchMessage("OnDragginRobotBodyEnd", null);
	}
}
