/*
 * Gives the AudioSource a new random pitch between minPitch and maxPitch at start and whenever its
 * playing state flips either way.
 */
using System;
using UnityEngine;

public class AudioRandomPitch : MonoBehaviour 
{
	public float minPitch = 0.9f;
	public float maxPitch = 1.1f;
	
	private bool wasPlaying = false;
	
	private void Start()
	{
		Reset();
		
		wasPlaying = audio.isPlaying;
	}
	
	private void Update()
	{
		if (audio.isPlaying != wasPlaying)
		{
			wasPlaying = audio.isPlaying;
			Reset();
		}
	}
	
	private void Reset()
	{
		audio.pitch = UnityEngine.Random.Range(minPitch, maxPitch);
	}
}
