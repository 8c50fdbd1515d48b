/*
 * Stages the panda salute after the dark mask fades in. The pop-in sound plays and the animation
 * starts from the beginning. At OnPandaShown the salute sound plays and the animation freezes
 * while PandaSalut salutes. OnSaluteDone plays the pop-out sound and resumes the animation, and
 * OnPandaSalutDisappeared finally dispatches OnSalutCompleted.
 */
using UnityEngine;

public class SalutScript : DispatchingMonoBehaviour {
	
	private PandaSalut pandaSalut;
	private Collider saluteSpace;
	
	private EndDarkMask enddarkmask;
	
	private AudioSource saluteSound;
	private AudioSource popinSound;
	private AudioSource popOutSound;
	
	// Use this for initialization
	void Start () {
		
		saluteSound = transform.Find("SaluteSound").GetComponent<AudioSource>();
		popinSound = transform.Find("PopInSound").GetComponent<AudioSource>();
		popOutSound = transform.Find("PopOutSound").GetComponent<AudioSource>();
		
		pandaSalut = GetComponentInChildren<PandaSalut>();
		pandaSalut.AddEventListener(gameObject);
		
		enddarkmask = GetComponentInChildren<EndDarkMask>();
		enddarkmask.AddEventListener(gameObject);
		
		saluteSpace = transform.FindChild("SaluteSpace").collider;
		saluteSpace.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		// The salute area stays off until the fade ends and the pop-in begins.
		DisableSaluteSpace();
		
		animation.SetToPercentage(0);
	}
	
	private void OnDarkMaskFaded() {
		
		popinSound.Play();

		animation.SetToPercentageAndPlay(0);
		
		EnableSaluteSpace();
	}
	
	private void EnableSaluteSpace() {
		ToggleSaluteSpace(true);
	}
	
	private void DisableSaluteSpace() {
		ToggleSaluteSpace(false);
	}
	
	void ToggleSaluteSpace(bool isEnabled){
		saluteSpace.enabled = isEnabled;
	}
	
	public void ShowPanda(){
		enddarkmask.FadeIn();
	}
	
	private void OnPandaShown() {
			
		saluteSound.Play();
		
		// A play speed of zero holds the frame while the salute runs; OnSaluteDone sets the speed
		// back to one.
		animation.SetPlaySpeed(0);
		pandaSalut.DoSalute();
	}
	
	void OnTouch(UnityInputDetectorTouch touch){
		
	}
	
	private void OnSaluteDone(PandaSalut pandaSalut){
		popOutSound.Play();
		animation.SetPlaySpeed(1);
	}

	
	
	private void OnPandaSalutDisappeared() {
		DispatchMessage("OnSalutCompleted" , this);	
	}
	
}
