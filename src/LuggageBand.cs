/*
 * Scrolls the belt texture horizontally at offsetRate per second while switched on, and plays the
 * belt sound; DifficultyHandler writes offsetRate.
 */
using UnityEngine;

public class LuggageBand : MonoBehaviour {
    public float offsetRate = 0.5f;
    float currentOffset;
    bool isOn = false;

    // sound
    AudioSource luggagebandSound;

    void Start() {
        luggagebandSound = GameObject.Find("LuggageBandSound").audio;
    }
    void LateUpdate() {
        if (isOn) {
            DoMoveBelt();
        }
    }

    void DoMoveBelt() {
        // At a rate of 0.5 the offset grows by 0.5 per second, whatever the frame rate.
        currentOffset += offsetRate * Time.deltaTime;
        renderer.material.SetTextureOffset("_MainTex", new Vector2(currentOffset, 0));
    }

    public void TurnBeltOn() {
        // Only the switch from off to on starts the sound, so repeated calls have no effect.
        if (!isOn) {
            if (!luggagebandSound.isPlaying) {
                luggagebandSound.Play();    
            }
            isOn = true;
        }
    }
    public void TurnBeltOff() {
        luggagebandSound.Stop();
        isOn = false;
    }
}
