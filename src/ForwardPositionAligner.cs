/*
 * Start and Update are empty, so this component has no behaviour of its own.
 */
using UnityEngine;

public class ForwardPositionAligner : MonoBehaviour 
{
	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
