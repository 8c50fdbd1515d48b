/*
 * Turns a touch followed by a release into OnTouchStart and OnTouchEnd messages. A release with no
 * prior touch dispatches nothing.
 */
using UnityEngine;

public class FindItemCollider : DispatchingMonoBehaviour
{

  	private bool isTouched;	
  	public FindItemCollider ()
	{
	}

	private void OnTouch (UnityInputDetectorTouch touch)
	{
		isTouched = true;
		DispatchMessage ("OnTouchStart");
	}

	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch)
	{
		if (isTouched)
		{
		  	DispatchMessage ("OnTouchEnd");
	  	}
	  	isTouched = false;
	}
}
