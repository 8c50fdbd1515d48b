/*
 * Has no behaviour; WashingRobot collects these to switch their rigidbodies kinematic.
 */
using UnityEngine;

public class RobotArmPart : MonoBehaviour
{
	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
