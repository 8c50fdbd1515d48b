using UnityEngine;

/// <summary>
/// Provides a quick and painless FPS readout in your scene. To set it up, attach this to an empty
/// GameObject, then add a GUIText component to the same object. The script will do the rest!
/// </summary>
[RequireComponent(typeof(GUIText))]
[ExecuteInEditMode]
public class FPSReadOut : MonoBehaviour {

	private GUIText text;				// GUIText component
	private float timeleft;
	private float accum = 0;
	private int frames = 0;
	private float updateInterval = 0.5f;

	// Use this for initialization
	void Start () {
        //there can be only one (this way we can place this script to all scenes individually)
        if(FindObjectsOfType(typeof(FPSReadOut)).Length > 1){
            //there's another one already, destroy itself and quit
            Destroy(gameObject);
            return;
        }else{
            //this will be the one
            DontDestroyOnLoad(gameObject);
        }
		
		text = GetComponent<GUIText>();
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate scaled by timeScale; at 30 fps and scale 1 it adds 30.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if(timeleft <= 0)
		{
			// Average frame rate over the last half second, with two decimals, e.g. 59.87.
			text.text = ""+(accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
