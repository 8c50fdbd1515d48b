/*
 * Shows one of three eye states (eyeballs, closed or happy) and keeps a blink timer running
 * through Invoke. DoBlink reschedules itself, and Blink closes the eyes for 0.25 s unless isBusy
 * is set. isBusy is set while the eyes are closed or happy. A FingerFollowingEyeBalls component
 * aims the eyeballs and is paused whenever they are hidden.
 */
using UnityEngine;
using System;


public class AnimalEyes : MonoBehaviour
{
    private tk2dSprite eyeballs;
    private tk2dSprite closedEyes;
    private tk2dSprite happyEyes;
    private tk2dSprite eyeLash;
    /// <summary>
    /// True while the eyes are closed or happy; a blink is skipped while it is set.
    /// </summary>
    private bool isBusy;
    private float blinkTime = 0;
    private float baseBlinkTime = 5;
    private FingerFollowingEyeBalls followingEyes;

    void Awake()
    {
        eyeballs = transform.Find("Eyeballs").GetComponent<tk2dSprite>();
        closedEyes = transform.Find("ClosedEyes").GetComponent<tk2dSprite>();
        happyEyes = transform.Find("HappyEyes").GetComponent<tk2dSprite>();

        if (transform.Find("Eyelash"))
        {
            eyeLash = transform.Find("Eyelash").GetComponent<tk2dSprite>();
        }

        followingEyes = eyeballs.GetComponent<FingerFollowingEyeBalls>();
        closedEyes.renderer.enabled = false;
        happyEyes.renderer.enabled = false;

        followingEyes.isReady = true;

        CalculateBlinkTime();

        // blinkTime is 5 ± 1 s, fixed in Awake. The first blink comes at half of it, so a value of
        // 5.4 s gives a first blink at 2.7 s.
        Invoke("DoBlink", blinkTime / 2);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void LookAt(Vector3 lookat_target)
    {
        followingEyes.SetLookAtPosition(lookat_target);
    }

    public void DoBlink()
    {
        // Cancelling first keeps only one pending DoBlink, even when ShowEyesNormal calls this in
        // the middle of the cycle.
        CancelInvoke("DoBlink");
        Blink();
        Invoke("DoBlink", blinkTime);
    }

    private void ShowEyesClosed()
    {
        followingEyes.ToggleFollowing(false);
        isBusy = true;
        ToggleEyesClosed(true);
        ToggleEyesNormal(false);
    }

    private void HideEyesClosed()
    {
        isBusy = false;
        ToggleEyesNormal(true);
        ToggleEyesClosed(false);
        followingEyes.ToggleFollowing(true);
    }

    public void ShowEyesNormal()
    {
        ToggleEyesNormal(true);
        isBusy = false;
        followingEyes.transform.localScale = Vector3.one;
        followingEyes.ToggleFollowing(true);
        ToggleEyesHappy(false);
        ToggleEyesClosed(false);
        // Restarts the blink cycle from now.
        DoBlink();
    }


    public void ShowEyesHappy()
    {
        isBusy = true;
        // Drops a pending reopen so it cannot bring the eyeballs back over the happy eyes.
        CancelInvoke("HideEyesClosed");
        ToggleEyesNormal(false);
        ToggleEyesClosed(false);
        followingEyes.ToggleFollowing(false);
        ToggleEyesHappy(true);
    }

    private void Blink()
    {
        // Cancels any earlier reopen so it cannot fire before this blink's 0.25 s is up.
        CancelInvoke("HideEyesClosed");
        // A skipped blink still leaves DoBlink's next call scheduled.
        if (!isBusy)
        {
            ShowEyesClosed();
            Invoke("HideEyesClosed", 0.25f);
        }
    }

    public void HideEyesHappy()
    {
        // Only hides the happy sprite. The eyeballs come back on ShowEyesNormal or at the next
        // blink, when HideEyesClosed shows them.
        isBusy = false;
        ToggleEyesHappy(false);
    }

    private void ToggleEyesHappy(bool show)
    {
        // All three toggles write the eyelash, so the last one called decides whether it is
        // visible.
        if (eyeLash)
        {
            eyeLash.renderer.enabled = !show;
        }

        if (happyEyes != null)
        {
            happyEyes.renderer.enabled = show;
        }

    }

    private void ToggleEyesClosed(bool eyesClosed)
    {
        if (eyeLash)
        {
            eyeLash.renderer.enabled = !eyesClosed;
        }
        closedEyes.renderer.enabled = eyesClosed;
    }

    private void ToggleEyesNormal(bool eyesOpen)
    {
        if (eyeLash)
        {
            eyeLash.renderer.enabled = eyesOpen;
        }
        eyeballs.renderer.enabled = eyesOpen;
    }

    private void CalculateBlinkTime()
    {
        // Random.Range with floats includes both ends, so blinkTime lies between 4 and 6 seconds.
        blinkTime = baseBlinkTime + UnityEngine.Random.Range(-1f, 1f);
    }

    public void StopFollowing()
    {
        followingEyes.ToggleFollowing(false);
        followingEyes.LookCenter(false);
    }
}
