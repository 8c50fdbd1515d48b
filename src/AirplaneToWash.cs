/*
 * Drives the washed airplane's animations and relays their animation events to listeners as
 * dispatched messages. Start rewinds the animation to its beginning and the Play methods start the
 * named clips. The handler methods, called from the clips, announce the arrival, the 90-degree
 * turn, the end of the happy animation and the end of the turn.
 */
using UnityEngine;

public class AirplaneToWash : DispatchingMonoBehaviour {

	// Use this for initialization
	void Start () {
		AnimationHelper.SetToPercentage(animation, 0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayAirplaneComeInAnimation(){
		animation.Play("airplanecomein");
	}

	public void PlayTurnAroundAnimation(){
		animation.Play("airplanechangeside");
	}

	public void PlayAirplaneHappyAnimation(){
		animation.Play("airplanehappy");
	}

	void OnAirplaneCominAnimationFinished(){
		DispatchMessage("OnAirplaneArrived", this);
	}

	void OnAirplaneTurned90Degrees(){
		DispatchMessage("OnPlaneReadyToResetResetDirts", this);
	}

	void OnHappyAnimationCompleted(){
		 DispatchMessage("OnPlaneHappyAnimationCompleted", this);
	}

	void OnTurnAroundFinished(){
		DispatchMessage("OnPlaneTurnAroundFinished", this);
	}

	public void HideFrontSideDirts(){
		// Unlike HideBackSideDirts, this has no null check, so the front-side holder must exist in
		// the scene.
		GameObject dirtsholder = GameObject.Find("airplaneDirts1");
		dirtsholder.SetActive(false);
		// The holder is off now, so the lookup asks for inactive children too.
		CutOutImage[] cutimages = dirtsholder.GetComponentsInChildren<CutOutImage>(true);
		foreach(CutOutImage cutimage in cutimages){
			cutimage.enabled = false;
		}
	}

	public void HideBackSideDirts(){
		GameObject dirtsholder = GameObject.Find("airplaneDirts2");
		if(dirtsholder){
			dirtsholder.SetActive(false);
			CutOutImage[] cutimages = dirtsholder.GetComponentsInChildren<CutOutImage>(true);
			foreach(CutOutImage cutimage in cutimages){
				cutimage.enabled = false;
			}
		}
	}
}
