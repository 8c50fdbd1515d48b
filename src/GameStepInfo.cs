using UnityEngine;

/// <summary>
/// One scene step; the manager runs steps in ascending id order.
/// </summary>
public class GameStepInfo : MonoBehaviour 
{

	public int id;

	public Camera camera;
	
	public bool doTransition = true;

	// Use this for initialization
	void Start () 
	{
	
	}
}
