/*
 * Stages the panda high-five after the dark mask fades in. The panda pops in with this object's
 * animation, which freezes at OnPandaHighFiveShown; one second later the panda raises its hand and
 * starts waiting. Taps on HighFiveSpace wave the hand, and one tap on the hand itself punches it.
 * Once PandaHighFive reports OnHighFiveReceived, the animation resumes until
 * OnPandaHighFiveDisappeared dispatches OnHighFiveCompleted.
 */
using UnityEngine;

public class HighFiveScript : DispatchingMonoBehaviour {
	
	private PandaHighFive pandaHighFive;
	private Collider highFiveSpace;
	private bool isWaitingForHighFive;
	
	private AudioSource highFiveSound;
	private AudioSource popinSound;
	private AudioSource popOutSound;
	private AudioSource pandaYahooSound;
	private AudioSource pandaYeahSound;
	
	private EndDarkMask enddarkmask;
	
	// Use this for initialization
	void Start () {
		pandaHighFive = GetComponentInChildren<PandaHighFive>();
		pandaHighFive.AddEventListener(gameObject);
		
		highFiveSpace = transform.FindChild("HighFiveSpace").collider;
		highFiveSpace.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		
		highFiveSound = transform.Find("HighFiveSound").audio;
		popinSound = transform.Find("PopInSound").GetComponent<AudioSource>();
		popOutSound = transform.Find("PopOutSound").GetComponent<AudioSource>();
		
		pandaYahooSound = transform.Find("PandaSounds/YahooSound").audio;
		
		enddarkmask = GetComponentInChildren<EndDarkMask>();
		enddarkmask.AddEventListener(gameObject);
		
		// The tap area stays off until the fade ends, so taps made earlier reach nothing.
		DisableHighFiveSpace();
		
		animation.SetToPercentage(0);
	}
	
	private void OnDarkMaskFaded() {
		
		popinSound.Play();
		pandaHighFive.ShowPandaAppearing();
		animation.SetToPercentageAndPlay(0);
		EnableHighFiveSpace();
	}
	
	private void EnableHighFiveSpace() {
		ToggleHighFiveSpace(true);
	}
	
	private void DisableHighFiveSpace() {
		ToggleHighFiveSpace(false);
	}
	
	void ToggleHighFiveSpace(bool isEnabled){
		highFiveSpace.enabled = isEnabled;
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		// Taps before the hand is raised, or after it was hit, are ignored.
		if(isWaitingForHighFive){
			pandaHighFive.WaveHighFiveHand();
		}
	}
	
	public void ShowPandaHighFive(){
		enddarkmask.FadeIn();
	}
	
	private void OnPandaHighFiveShown() {
		animation.SetPlaySpeed(0);
		
		Invoke("WaitForHighFive", 1);
	}
	
	private void WaitForHighFive(){
		isWaitingForHighFive = true;
		pandaHighFive.ShowPandaHighFive();
	}
	
	private void OnHighFiveHandTouched(PandaHighFive pandaHighFive){
		
		if(isWaitingForHighFive){
			// The flag is cleared before the punch, so only the first hand tap counts. The
			// parameter hides the field, hence this.pandaHighFive.
			isWaitingForHighFive = false;
			this.pandaHighFive.ShowReceiveHighFive();
			highFiveSound.Play();
		}
	}
	
	private void OnHighFiveReceived(PandaHighFive pandaHighFive) {
		
		// Waits a tenth of a second before the pop-out sound and the resumed animation.
		Invoke("PlayPandaPopOutAnimation", 0.1f);
		
	}
	
	private void PlayPandaPopOutAnimation(){
		popOutSound.Play();
		animation.SetPlaySpeed(1);
	}

	
	private void OnPandaHighFiveDisappeared() {
		DispatchMessage("OnHighFiveCompleted" , this);	
	}
	
	void PlayPandaYahooSound(){
		pandaYahooSound.Play();
	}
}
