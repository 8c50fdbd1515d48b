/*
 * Each LateUpdate, after that frame's Update calls have moved the robot, clamps its x between the
 * min and max markers and puts y back to its starting height.
 */
using UnityEngine;

public class RobotKeepInBounds : MonoBehaviour
{
	public Transform min;
	public Transform max;
	public Transform robot;
	float initialY;
	
	// Use this for initialization
	void Start ()
	{
		initialY = robot.transform.position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void LateUpdate()
	{
		Vector3 newPos = robot.position;
		
		if(robot.position.x > max.position.x)
		{
			newPos.x = max.position.x;
		}
		else if(robot.position.x < min.position.x)
		{
			newPos.x = min.position.x;
		}
		
		newPos.y = initialY;
		
		robot.position = newPos;
	}
}
