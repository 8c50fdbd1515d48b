/*
 * Plays one random announcement whenever any speaker is tapped. At Start it subscribes to every
 * AirportSpeaker and collects the AudioSources on its own children as the pool of sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirportSpeakersManager : MonoBehaviour
{
	private List<AirportSpeaker> speakers;
	private List<AudioSource> sounds;
	private RandomList<AudioSource> randomSounds;
	private AudioSource currentSound;

	private void Start ()
	{
		speakers = UnityObjectHelper.FindObjectsByTypeAsList<AirportSpeaker>();
		InitSpeakers();
		InitSpeakerSounds();
	}	

	private void InitSpeakerSounds ()
	{
		sounds =  new List<AudioSource>(GetComponentsInChildren<AudioSource>());
		randomSounds = new RandomList<AudioSource>(sounds);
	}

	private void InitSpeakers ()
	{
		speakers.ForEach(delegate(AirportSpeaker speaker) {speaker.AddEventListener(this.gameObject);});
	}
	
	private void OnSpeakerClicked (AirportSpeaker speaker)
	{	
		PlayRandomSpeakerSound(speaker);
	}	
	
	private void PlayRandomSpeakerSound (AirportSpeaker speaker)
	{
		//Initialize first sound.
		if(currentSound == null)
		{currentSound = randomSounds.GetAny();}
		//Don't spam speaker sounds. Make sure they don't overlap.
		if (!currentSound.isPlaying)
		{
			// On the first tap the sound chosen just above is not playing yet, so another random
			// sound is drawn. The speaker animates only when a sound actually starts.
			currentSound = randomSounds.GetAny();
			currentSound.Play();
			//Play Speaker-Item animation
			speaker.PlaySpeakerAnimation();
		}
	}
}
