/*
 * Plays one clip with up to maxPlaying overlapping voices: Start builds that many child
 * AudioSources, each with an AudioVolumeControl, and Play starts the first idle one, dropping the
 * request when all are busy.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPool : MonoBehaviour 
{
	public AudioClip clip;
	public int maxPlaying = 6;
	private List<AudioSource> pool;
	
	private void Start()
	{
		pool = new List<AudioSource> ();
		
		for (int i = 0; i < maxPlaying; i++)
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			AudioSource audioSource = go.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			audioSource.clip = clip;
			go.AddComponent<AudioVolumeControl>();
			
			pool.Add(audioSource);
		}
	}
	
	private void Update()
	{
	}
	
	public void Play()
	{
		AudioSource source = pool.Find(delegate(AudioSource s) {
			return s.isPlaying == false;
		});
		
		if (source != null)
		{
			source.Play();
		}
	}
}
