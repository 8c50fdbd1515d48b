/*
 * A collection board whose slide animation pauses midway. Show plays it, enables a touch-blocking
 * collider and notifies listeners. OnCollectionBoardReady pauses the animation and initialises the
 * CollectionStep1 child with the board-only flag. Hiding resumes the animation at speed 1 and
 * hides the back button, and OnCollectionBoardHidden then disables the blocker and notifies
 * listeners.
 */
using UnityEngine;

public class CollectionBoard : DispatchingMonoBehaviour 
{
	CollectionStep1 collstep1;
	Collider touchBlockCollider;

	AudioSource slideinSound;

	bool isShown;

	bool showOnlyBoard;
	
	void Start ()
	{
		DisableTouchBlockCollider();
		collstep1 = GetComponentInChildren<CollectionStep1>();
		collstep1.AddEventListener(this.gameObject);
		slideinSound = transform.Find("SlideinSound").audio;
		AnimationHelper.SetToPercentage(animation, 0f);
	}

	public void ShowBoardOnly ()
	{
		Show(true);
	}
	
	public void ShowBoard ()
	{
		Show(false);
	}

	private void Show (bool isBoardOnly)
	{
		EnableTouchBlockCollider();
		showOnlyBoard = isBoardOnly;
		animation.Play();
		slideinSound.Play();
		isShown = true;
		DispatchMessage("OnCollectionBoardAnimationStart", this);
	}
	
	private void OnCollectionBoardReady ()
	{
		AnimationHelper.SetPlaySpeed(animation, 0f);
		collstep1.InitCollection(showOnlyBoard);
		DispatchMessage("OnCollectionBoardReady", this);
	}

	private void OnCollectionBoardHidden ()
	{
		DisableTouchBlockCollider();
		DispatchMessage("OnCollectionBoardHidden", this);
	}
	
	public void OnBackButtonPressed ()
	{
		// Hides only while shown, so repeated back presses do not restart the hide or its sound.
		if (isShown) 
		{HideCollectionBoard();}
	}
	
	private void HideCollectionBoard ()
	{
		AnimationHelper.SetPlaySpeed(animation, 1f);
		slideinSound.Play();
		isShown = false;
		HideCollectionBackButton();
	}
	
	private void EnableTouchBlockCollider ()
	{
		ToggleTouchBlockCollider(true);
	}

	private void DisableTouchBlockCollider ()
	{
		ToggleTouchBlockCollider(false);
	}

	private void ToggleTouchBlockCollider (bool isEnabled)
	{
		// Looked up on first use, because Start disables the collider before anything else is set
		// up.
		if (touchBlockCollider == null) 
		{touchBlockCollider = transform.Find("TouchBlockCollider").collider;}
		touchBlockCollider.enabled = isEnabled;
	}
	
	private void OnAutoHideBoard ()
	{
		HideCollectionBoard();
	}
	
	private void HideCollectionBackButton ()
	{
		CollectionBackButton backButton = UnityObjectHelper.FindObjectByType<CollectionBackButton>();
		if(backButton != null)
		{backButton.Hide();}
	}


	public bool IsShown ()
	{
		return isShown;
	}
}
