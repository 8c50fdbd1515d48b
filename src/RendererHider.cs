/*
 * Disables this object's renderer on Start; everything else stays active.
 */
using UnityEngine;

public class RendererHider : MonoBehaviour
{

	void Start ()
	{
		renderer.enabled = false;
	}
	
}
