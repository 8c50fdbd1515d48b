using UnityEngine;

public class RandomAnimationStartDelay : MonoBehaviour {
	public float minDelay;
	public float maxDelay;
	// Use this for initialization
	void Start () {
		// Halts any automatic playback, so the clip starts only after a random delay between
		// minDelay and maxDelay.
		animation.Stop();
		Invoke("StartAnimation", Random.Range(minDelay, maxDelay));
	}
	
	void StartAnimation()
	{
		animation.Play();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
