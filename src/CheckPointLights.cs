/*
 * Shows a red or a green checkpoint light with its sound, then hides it again on a timer. Both
 * lights are found by child name in Start and begin hidden, so the TurnOn methods need Start to
 * have run.
 */
using UnityEngine;

public class CheckPointLights : MonoBehaviour {
	
	GameObject redLight;
	GameObject greenLight;
	
	private AudioSource wrongSound;
	private AudioSource correctSound;
	
	// Use this for initialization
	void Start () {
		this.greenLight = this.transform.Find ("greenlight").gameObject;
		this.redLight = this.transform.Find ("redlight").gameObject;
		
		this.wrongSound = this.redLight.GetComponentInChildren<AudioSource> ();
		this.correctSound = this.greenLight.GetComponentInChildren<AudioSource> ();
		
		this.greenLight.renderer.enabled = false;
		this.redLight.renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The red light stays on for 1 second. Invoke calls the private TurnOffRedLight by its name,
	/// so renaming that method leaves the light on.
	/// </summary>
	public void TurnOnRedLight(){
		this.redLight.renderer.enabled = true;
		this.wrongSound.Play();
		this.Invoke ("TurnOffRedLight",1.0f);
	}
	public void TurnOnGreenLight(){
		this.greenLight.renderer.enabled = true;
		this.correctSound.Play ();
		this.Invoke ("TurnOffGreenLight",0.5f);
	}
	
	private void TurnOffGreenLight(){
		this.greenLight.renderer.enabled = false;
	}
	
	private void TurnOffRedLight(){
		this.redLight.renderer.enabled = false;
	}
	
}
