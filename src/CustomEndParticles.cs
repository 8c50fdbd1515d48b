/*
 * Plays a burst of every child particle system together with a child sound, and keeps them stopped
 * until asked. The particle list is gathered once at Start, so children added later are not
 * included.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomEndParticles : MonoBehaviour
{

    private List<ParticleSystem> endParticlesList;
    private AudioSource endSound;

    // Use this for initialization
    void Start()
    {
        endParticlesList = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>());
        endSound = GetComponentInChildren<AudioSource>();
        HideEndParticles();
    }

    public void ShowEndParticles()
    {
		Debug.Log ("NOW!");
        endSound.Play();
        ToggleEndParticles(true);
    }

    public void HideEndParticles()
    {
        ToggleEndParticles(false);
    }

    private void ToggleEndParticles(bool areVisible)
    {
        if (areVisible)
        {
            endParticlesList.ForEach(particlesSystem => particlesSystem.Play());
        }
        else
        {
            endParticlesList.ForEach(particlesSystem => particlesSystem.Stop());
        }
    }
}
