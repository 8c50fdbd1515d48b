using UnityEngine;

public class LogoScript : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		// Waits until the splash animation ends; the loading check keeps Intro from being
		// requested again while it loads.
		if(!animation.isPlaying && !Application.isLoadingLevel) {
			LoadMain();	
		}
		
	}
	
	void LoadMain() {
		Application.LoadLevel("Intro");
	}
	
}
