/*
 * Keeps the child water particles off at start and switches their emission; particles already
 * emitted keep playing.
 */
using UnityEngine;

public class WashingHose : MonoBehaviour
{
	ParticleSystem waterParticles;

	void Start ()
	{
		waterParticles = transform.Find("waterParticle").GetComponent<ParticleSystem>();
		waterParticles.enableEmission = false; 
	}
	
	void Update ()
	{

	}
	
	public void ToggleWaterParticles(bool emit)
	{
		waterParticles.enableEmission = emit; 
	}
}
