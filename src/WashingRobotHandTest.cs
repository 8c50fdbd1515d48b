/*
 * Update applies enableGravity to the rigidbody whenever it differs from the last applied state,
 * making the body either gravity-driven or kinematic.
 */
using UnityEngine;

public class WashingRobotHandTest : MonoBehaviour 
{
	public bool enableGravity;
	private bool gravityEnabled = false;
	
	private void Start()
	{
	}
	
	private void Update()
	{
		if (gravityEnabled != enableGravity)
		{
			ToggleGravity(enableGravity);
		}
	}
	
	public void ToggleGravity(bool enable)
	{
		Debug.Log("toggleGravity");
		gravityEnabled = enable;
		rigidbody.isKinematic = !enable;
		rigidbody.useGravity = enable;
		
	}
}
