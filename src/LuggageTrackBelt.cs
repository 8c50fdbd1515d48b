/*
 * While on, scrolls the belt texture vertically every LateUpdate and keeps the move sound playing.
 */
using UnityEngine;

public class LuggageTrackBelt : MonoBehaviour {
	
	public float offsetRate= -0.75f;
	float currentOffset;
	bool isOn;
	AudioSource moveSound;


	// Use this for initialization
	void Start ()
	{
		moveSound = transform.Find ("beltmoveSound").audio;
	}
	
	void LateUpdate ()
	{
		if (isOn)
		{
			DoMoveBelt ();
		}


	}
	void DoMoveBelt()
	{
		// The offset accumulates per second, e.g. at -0.75 and 60 fps it drops 0.0125 per frame,
		// about one texture repeat every 1.33 seconds.
		currentOffset += offsetRate * Time.deltaTime;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, currentOffset));
		if(!moveSound.isPlaying)
		{
			moveSound.Play();
		}
	}
	public void TurnBeltOn ()
	{
		SetIsOn (true);
	}
	public void TurnBeltOff ()
	{
		SetIsOn (false);
	}	
	void SetIsOn (bool isOn)
	{
		this.isOn = isOn;		
	}
}
