/*
 * Turns a wall on or off as a whole: SwitchActivation sets its collider and all child mesh
 * renderers, cached in Awake, to the same state.
 */
using UnityEngine;

public class MazeWall : MonoBehaviour 
{
	private MeshRenderer[] renderers; 

	private void Awake()
	{
		renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	public void SwitchActivation(bool state)
	{
		collider.enabled = state;
		
		for (int i = 0; i < renderers.Length; i++) 
		{
			renderers[i].enabled = state;
		}
	}
}
