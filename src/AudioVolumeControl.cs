/*
 * Sets an AudioSource's volume to the product of a global sound or music level shared by all
 * instances, a per-instance fade level and maxVolume. Instances join a static list in Start and
 * leave it in OnDestroy, so the static setters reach every live control; Update steps the fade
 * level toward its target and can destroy the object when a fade-out ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioVolumeControl : MonoBehaviour
{
	public float maxVolume = 1f;
	/// <summary>
	/// Created lazily by Awake or by the static setters, so a setter called before any instance
	/// exists finds a list.
	/// </summary>
	private static List<AudioVolumeControl> instances;
	
	static float soundVolume = 1f;
	static float musicVolume = 1f;
	public bool isMusic;
	float fadeVolume = 1f;
	float fadeTarget = 1f;
	float fadeSpeed;
	bool fading = false;
	bool destroyAfterFade = false;
	
	static void tryCreateInstanceList()
	{
		if (instances == null)
		{
			instances = new List<AudioVolumeControl>();
		}
	}
	
	void Awake()
	{
		tryCreateInstanceList();
	}
	
	// Use this for initialization
	void Start ()
	{
		instances.Add (this);
		_setSoundVolume (soundVolume);
		_setMusicVolume (musicVolume);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (fading)
		{
			if (Mathf.Approximately(fadeVolume, fadeTarget))
			{
				fading = false;
				if (fadeSpeed < 0 && destroyAfterFade)
				{
					Destroy(this.gameObject);
				}
			}
			else
			{
				// Example: FadeOut(2) from a fade level of 1 gives a speed of -0.5 per second, so
				// after one second the level is 0.5; the clamp stops it exactly at the target.
				fadeVolume += fadeSpeed * Time.deltaTime;
				if (fadeSpeed > 0)
				{
					fadeVolume = Mathf.Min(fadeVolume, fadeTarget);
				}
				else
				{
					fadeVolume = Mathf.Max(fadeVolume, fadeTarget);
				}
				
				_setMusicVolume (musicVolume);
				_setSoundVolume (soundVolume);
			}
		}
	}
	
	void OnDestroy ()
	{
		instances.Remove (this);	
	}
	
	public static void SetSoundVolume (float v)
	{
		soundVolume = v;
		tryCreateInstanceList ();
		instances.ForEach(delegate(AudioVolumeControl vc) {
				vc._setSoundVolume (v);
		});
	}
	
	public static void SetMusicVolume (float v)
	{
		musicVolume = v;
		tryCreateInstanceList ();
		instances.ForEach(delegate(AudioVolumeControl vc) {
				vc._setMusicVolume (v);
		});
	}
	
	public static float getSoundVolume ()
	{
		return soundVolume;	
	}
	
	public static float getMusicVolume ()
	{
		return musicVolume;	
	}
	
	void _setSoundVolume (float v)
	{
		if (!isMusic)
		{
			AudioSource source = (AudioSource)GetComponent (typeof(AudioSource));
			if (source != null)
			{
				source.volume = v * fadeVolume * maxVolume;	
			}
		}
	}
	
	void _setMusicVolume (float v)
	{
		if (isMusic)
		{
			AudioSource source = (AudioSource)GetComponent (typeof(AudioSource));
			if (source != null)
			{
				source.volume = v * fadeVolume * maxVolume;	
			}
		}
	}
	
	public void FadeIn (float duration)
	{
		// Speed is the remaining distance over the duration, so a fade-in from 0.25 over 3 seconds
		// rises 0.25 per second.
		float dv = 1f - fadeVolume;
		fadeSpeed = dv / duration;
		fadeTarget = 1f;
		fading = true;
	}
	
	public void FadeOut (float duration, bool destroyAfter)
	{
		destroyAfterFade = destroyAfter;
		
		float dv = fadeVolume;
		fadeSpeed = -dv / duration;
		fadeTarget = 0f;
		fading = true;
	}
	
	public void SetRelativeVolume (float v)
	{
		fadeVolume = v;
		_setMusicVolume (musicVolume);
		_setSoundVolume (soundVolume);
	}
	
	public float GetRelativeVolume ()
	{
		return fadeVolume;
	}
}
