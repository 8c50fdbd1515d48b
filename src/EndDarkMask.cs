/*
 * Replays the mask fade from its start and passes the end of the fade to listeners as
 * OnDarkMaskFaded.
 */
using UnityEngine;

public class EndDarkMask : DispatchingMonoBehaviour {
	
	private void Start () {
	
	}

	private void Update () {
	
	}
	
	public void FadeIn(){
		animation.SetToPercentageAndPlay(0);
	}
	
	private void OnFadedIn(){
		DispatchMessage("OnDarkMaskFaded", this);
	}
}
