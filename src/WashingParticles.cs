/*
 * Switches emission on or off for every child particle system together, starting with all off.
 */
using UnityEngine;

public class WashingParticles : MonoBehaviour
{
	ParticleSystem[] particles;

	void Start ()
	{
		particles = GetComponentsInChildren<ParticleSystem>();
		
		PlayParticles(false);
	}
	
	public void PlayParticles(bool play)
	{
		foreach(ParticleSystem particle in particles)
		{
			particle.enableEmission = play;
		}
	}
}
