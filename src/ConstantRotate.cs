using UnityEngine;
 
 public class ConstantRotate : MonoBehaviour {
 
     public RotatingAxis axis = RotatingAxis.Z;
     public float speed = 1;
     
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// speed is in degrees per second around the chosen local axis; 90 turns a quarter each
		// second.
		float deltaRotation = speed * Time.deltaTime;
		transform.Rotate(axis == RotatingAxis.X ? deltaRotation : 0, axis == RotatingAxis.Y ? deltaRotation : 0, axis == RotatingAxis.Z ? deltaRotation : 0);
	}
 
     public enum RotatingAxis { X, Y, Z }
}
