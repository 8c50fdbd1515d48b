/*
 * Plays the end sound together with the particle burst on request, and keeps the particles stopped
 * from Start onward.
 */
using UnityEngine;

public class EndParticles : MonoBehaviour {
	
	private ParticleSystem endParticles;
	private AudioSource endSound;
	
	void Start () {
		// Takes the first ParticleSystem and AudioSource on this object or its children;
		// ShowEndParticles needs Start to have run first.
		endParticles	= GetComponentInChildren<ParticleSystem>();
		endSound 		= GetComponentInChildren<AudioSource>();
		HideEndParticles();
	}
	
	public void ShowEndParticles(){
		Debug.Log("NOW!");
		endSound.Play();
		ToggleEndParticles(true);
	}
	
	
	public void HideEndParticles(){
		ToggleEndParticles(false);
	}
	
	private void ToggleEndParticles(bool areVisible){
		if(areVisible){
			endParticles.Play();
		}else{
			endParticles.Stop();
		}
	}
}
