using UnityEngine;

/// <summary>
/// Calls the assigned delegate every frame while the component is enabled.
/// </summary>
public class UpdateListener : MonoBehaviour
{
	public delegate void UpdateFunction();
	public UpdateFunction updateFunction;
	
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		if( updateFunction != null )
		{
			updateFunction();
		}
	}
}
