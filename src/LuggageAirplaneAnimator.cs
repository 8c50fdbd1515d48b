/*
 * Starts the airplane's take-off: PlayTakeOffAnimation plays the engine flame particles, the
 * take-off clip from its start and the take-off sound, after Start has rewound the clip to 0%.
 */
using UnityEngine;

public class LuggageAirplaneAnimator : MonoBehaviour {
    private AudioSource takeoffSound;
    private ParticleSystem engineFlame;
    private LuggageAirplane airplane;

    // init

    private void Start() {
        airplane = GetComponentInChildren<LuggageAirplane>();
        engineFlame = airplane.transform.FindChild("EngineFlame").particleSystem;

        takeoffSound = transform.Find("takeoffSound").audio;
        AnimationHelper.SetToPercentage(animation, 0.0f);
    }

    // play take off animation

    public void PlayTakeOffAnimation() {
        engineFlame.Play();
        AnimationHelper.SetToPercentageAndPlay(animation, 0.0f);
        takeoffSound.Play();
    }
}
