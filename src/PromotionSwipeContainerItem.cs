/*
 * Turns a tap on a promotion item into an OnSwipeContainerItemClick message and ignores touches
 * that moved. Start finds the PromotionCamera, walks up the parents to the first
 * PromotionSwipeContainer and registers this object with its AddEventListener. OnTouch records the
 * first finger's world start point, and OnTouchRelease compares it with the release point.
 * TweenBack and PutBack return the item to the parent and local position saved in Start.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class PromotionSwipeContainerItem : MonoBehaviour
{
	/// <summary>
	/// World-unit threshold between a tap and a drag, checked against the distance from touch start
	/// to release.
	/// </summary>
	private const float minDragDistance = 0.1f;

	private PromotionSwipeContainer container;

	private bool mouseHeld = false;
	private Vector3 origPosition;
	private Transform origParent;
	private bool tweening = false;

	private bool swipeCanceledThisFrame = false;
	private bool releasedOnMeThisFrame = false;
	
	//app st
	PromotionCamera promotionCameraObj;
	Camera promosionCamera;
	//app end
	
	Vector3 touchStartPosition;
	// Use this for initialization
	void Start ()
	{
		Transform parentTransform = transform.parent;
		
		promotionCameraObj = FindObjectOfType(typeof(PromotionCamera)) as PromotionCamera;
		promosionCamera = promotionCameraObj.camera;	
		
		
		while(parentTransform != null)
		{
			container = parentTransform.GetComponent<PromotionSwipeContainer>();
			if(container != null)
			{
				break;
			}
			parentTransform = parentTransform.parent;
		}
		
		if(container == null)
		{
			Debug.LogError ("Couldn't PagedSwipeContainer in parents");
		}
		else
		{            
			origPosition = transform.localPosition;
			origParent = transform.parent;

			container.AddEventListener(this.gameObject);
		}
	}
	
	void OnTouch(UnityInputDetectorTouch touch)
	{	
		
		// Only finger 0 sets the start point.
		if(touch.fingerId > 0){return;}
		
		touchStartPosition = promosionCamera.ScreenToWorldPoint(touch.position);
		mouseHeld = true;
	}

	void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if(touch.fingerId > 0){return;}
		
		mouseHeld = false;
	}
	
	public void TweenBack(float time)
	{
		// While a tween runs, TweenBack and PutBack do nothing until OnTweenBack, the iTween
		// completion callback, clears the flag.
		if(tweening) { return; }
		
		transform.parent = origParent;
		iTweenParams parms = new iTweenParams();
		parms.position = this.origPosition;
		parms.isLocal = true;
		parms.time = time;
		parms.easeType = iTween.EaseType.easeOutCubic;
		parms.onCompleteTarget = this.gameObject;
		parms.onComplete = "OnTweenBack";
		this.tweening = true;

		iTween.MoveTo(this.gameObject, parms.ToHash());
	}

	void OnTweenBack()
	{
		this.tweening = false;
	}

	public void PutBack()
	{
		if(tweening) { return; }

		transform.parent = origParent;
		transform.localPosition = origPosition;
	}

	void OnSwipeCancel()
	{
		swipeCanceledThisFrame = true;
	}

	void LateUpdate()
	{
		if(swipeCanceledThisFrame && !tweening && releasedOnMeThisFrame)
		{
		}

		// Cleared after the Update calls, so these flags only ever describe the current frame.
		swipeCanceledThisFrame = false;
		releasedOnMeThisFrame = false;
	}

	void OnTouchRelease(UnityInputDetectorTouch touch)
	{
		Camera cameraToUse = Camera.main;

		if(this.promosionCamera != null)
		{
			cameraToUse = this.promosionCamera;
		}

		Vector3 worldMouse = cameraToUse.ScreenToWorldPoint(touch.position);
		// Copying z from the start point makes only the on-screen x and y movement count.
		worldMouse.z = this.touchStartPosition.z;
		float distance = Vector3.Distance(this.touchStartPosition, worldMouse); 

		Debug.Log("distance: " + distance);

		if(distance < minDragDistance)
		{
			// SendMessage reaches every component on this GameObject; with no receiver, nothing
			// happens.
			base.SendMessage("OnSwipeContainerItemClick", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Debug.Log("cancel touch");
		}
	}
}
