/*
 * Turns the pupil about z toward objectToFollow every frame.
 */
using UnityEngine;

public class RobotEye : MonoBehaviour
{
	public Transform objectToFollow;
	
	void Update ()
	{
		//rotates the pupils
		Vector3 targetPos = objectToFollow.position;
		Vector3 sourcePos = transform.position;
		 
		float dy = targetPos.y - sourcePos.y;
		float dx = targetPos.x - sourcePos.x;
		float theta = Mathf.Atan2(dy, dx);
		
		float deg = theta * 180 / Mathf.PI;
		
		// A target straight to the right gives theta 0, so the z rotation is 220.
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, deg + 220));
	}
}
