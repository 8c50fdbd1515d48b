/*
 * A one-shot scan button. It sparkles until touched, then plays its sound, shows the normal
 * sprite, stops the sparks and sends OnStartScanPressed to listeners.
 */
using UnityEngine;

public class StartScanButton : DispatchingMonoBehaviour {

	private tk2dSprite normalSprite;
	private tk2dSprite lightedUpSprite;
	
	private AreaSparks areasparks;
	private AudioSource pressScanButton;

	// Use this for initialization
	void Start () {
		this.areasparks = GetComponentInChildren<AreaSparks>();
		this.pressScanButton = this.transform.Find("PressScanButtonSound").GetComponent<AudioSource>();
		this.normalSprite = this.transform.Find ("NormalSprite").GetComponent<tk2dSprite> ();
		this.lightedUpSprite = this.transform.Find ("LightedUpSprite").GetComponent<tk2dSprite> ();
	}
	
	/// <summary>
	/// Needs Start to have run, since areasparks is set there.
	/// </summary>
	public void StartSparkEmitting(){
		this.areasparks.StartSparks ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void OnTouch(UnityInputDetectorTouch touch){
		this.pressScanButton.Play();
		this.ToggleLightedUpButton (false);
		this.areasparks.StopSparks ();
		this.DispatchMessage ("OnStartScanPressed", this);
		this.collider.enabled = false;
	}
	
	/// <summary>
	/// Only called with false here, which hides the lighted sprite and shows the normal one.
	/// </summary>
	private void ToggleLightedUpButton(bool show){
		this.lightedUpSprite.renderer.enabled = show;
		this.normalSprite.renderer.enabled = !show;
	}
}
