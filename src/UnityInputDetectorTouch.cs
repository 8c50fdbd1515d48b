/*
 * Data for one touch: its finger id, its position, and the detector that reported it.
 */
using UnityEngine;

public class UnityInputDetectorTouch
{
	public int fingerId;
	public Vector2 position;
	public UnityInputDetectorBehaviour source;
}
