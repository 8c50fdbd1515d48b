/*
 * A play button that slides between positions. It starts at startPosition, and ShowButton slides
 * it in to showPosition; only after that does it accept a touch. A touch swaps to the clicked
 * sprite and slides the button to hidePosition, after which OnPlayButtonHidden is dispatched.
 */
using UnityEngine;

public class PlayButtonScript : DispatchingMonoBehaviour {

	bool isEnabled;

	public Transform startPosition;
	public Transform showPosition;
	public Transform hidePosition;

	private tk2dSprite clickedButtonSprite;
	private tk2dSprite defaultButtonSprite;

	private AudioSource slideSound;
	private AudioSource clickSound;

	// Use this for initialization
	void Start() {
		clickedButtonSprite = transform.Find("ClickedButtonSprite").GetComponent<tk2dSprite>();
		defaultButtonSprite = transform.Find("DefaultButtonSprite").GetComponent<tk2dSprite>();

		slideSound = transform.Find("SlideSound").GetComponent<AudioSource>();
		clickSound = transform.Find("OnClickSound").GetComponent<AudioSource>();

		transform.position = startPosition.position;
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void OnTouch(UnityInputDetectorTouch touch) {	
		if(isEnabled) {
			// Clearing both the flag and the collider means the button responds to one touch only.
			isEnabled = false;
			collider.enabled = false;
			clickSound.Play();
			ShowClickedButton();
			HideButton();
		}
	}

	public void ShowButton() {
		MovePlayButton(false);
	}
	
	public void HideButton() {
		MovePlayButton(true);
	}

	private void MovePlayButton(bool moveToEnd) {
		slideSound.Play();

		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = moveToEnd ? hidePosition.position : showPosition.position;
		tweenProperties.time = 1f;
		// easeOutBack overshoots when the button arrives on screen, and easeInBack pulls back
		// before it leaves. Each move takes one second and plays the slide sound.
		tweenProperties.easeType = moveToEnd ? iTween.EaseType.easeInBack : iTween.EaseType.easeOutBack;
		tweenProperties.onComplete = moveToEnd ? "OnButtonHidden" : "OnButtonShowed";
		tweenProperties.onCompleteTarget = gameObject;
		iTween.MoveTo(gameObject, tweenProperties.ToHash());
	}

	private void OnButtonShowed() {
		isEnabled = true;
		DispatchMessage("OnPlayButtonShowed", this);
	}

	private void OnButtonHidden() {
		DispatchMessage("OnPlayButtonHidden", this);
	}

	private void ShowClickedButton() {
		clickedButtonSprite.renderer.enabled = true;
		defaultButtonSprite.renderer.enabled = false;
	}
}
