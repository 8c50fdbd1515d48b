/*
 * A pop-up lock that asks for a random number of taps between two and five; BringParentLock
 * records the object to notify and scales the window in. Each tap on TapArea plays a sound, emits
 * particles and restarts the tap clock, and LateUpdate then checks the count against two timeouts.
 * Reaching the exact count and pausing longer than tapTimeOutFinal unlocks and sends
 * OnParentLockUnlocked to the target. An extra tap, the close button, or a pause longer than
 * tapTimeOut before reaching the count hides the window. Colliders are enabled only while the
 * window is shown, so touches are ignored otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParentLock : MonoBehaviour
{
    private enum TapNumberName
    {
        /// <summary>
        /// Values start at 2, so a cast to int gives the required tap count directly; for example,
        /// Four becomes 4.
        /// </summary>
        Two = 2, Three, Four, Five
    }

    private float tapTimeOut = 2.5f;
    private float tapTimeOutFinal = 1.0f;

    private Transform closeButton;
    private Transform tapArea;
    private Transform textTapNumber;

    private ParticleEmitter lockParticles;
    private AudioSource lockAudioSource;

    private bool isOnScreen;
    private bool isLocked;
    private int tapCount;
    private int tapCountRequired;
    private float tapTime;

    private GameObject onUnlockTarget;

    private void Start()
    {
        closeButton = transform.FindChild("CloseButton");
        // Registering as external listener routes touches on these children to OnTouch.
        closeButton.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);

        tapArea = transform.FindChild("TapArea");
        tapArea.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);

        textTapNumber = transform.FindChild("Text/TextTapNumber");

        lockParticles = GetComponentInChildren<ParticleEmitter>();
        lockAudioSource = transform.FindChild("LockSound").audio;

        // Zero scale and disabled colliders make the window start invisible and untappable.
        HideWindowImmediately();
    }

    private void LateUpdate()
    {
        if (isOnScreen)
        {
            ProcessLock();
        }
    }

    private void ProcessLock()
    {
        if (tapCount > 0)
        {
            // Example: with three taps required, the third tap followed by more than one second
            // without taps unlocks. A fourth tap within that second hides the window through
            // ProcessTap instead.
            if (tapCount == tapCountRequired && AssertTimeOutFinal())
            {
                DoUnlock();
            }
            else if (AssertTimeOut())
            {
                Debug.Log("Parent lock is locked!");
                HideWindow();
            }
        }
    }

    private void DoUnlock()
    {
        // The window stays on screen after unlocking, so LateUpdate keeps calling this; isLocked
        // makes the message go out once.
        if (isLocked)
        {
            Debug.Log("Parent lock is unlocked!");

            isLocked = false;
            DisableColliders();

            onUnlockTarget.SendMessage("OnParentLockUnlocked", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTouch(UnityInputDetectorTouch touch)
    {
        Transform touchTransform = touch.source.transform;

        if (touchTransform == tapArea)
        {
            ProcessTap();
        }
        else if (touchTransform == closeButton)
        {
            HideWindow();
        }
    }

    private void PlayLockSound()
    {
        lockAudioSource.PlayOneShot(lockAudioSource.clip);
    }

    private void ProcessTap()
    {
        tapCount++;

        if (tapCount > tapCountRequired)
        {
            HideWindow();
        }
        else
        {
            PlayLockSound();
            ShowLockParticles();

            // Only counted taps restart the clock that ProcessLock compares against.
            tapTime = Time.time;
        }
    }

    private void ShowLockParticles()
    {
        lockParticles.Emit();
    }

    private bool AssertTimeOut()
    {
        return AssertTimeOutForPeriod(tapTimeOut);
    }

    private bool AssertTimeOutFinal()
    {
        return AssertTimeOutForPeriod(tapTimeOutFinal);
    }

    private bool AssertTimeOutForPeriod(float timeOutPeriod)
    {
        bool isTimeOut = false;
        // Measured from the last counted tap, or from the moment the window opened.
        float currentTimePeriod = Time.time - tapTime;

        if (currentTimePeriod > timeOutPeriod)
        {
            isTimeOut = true;
        }

        return isTimeOut;
    }

    public void BringParentLock(GameObject onUnlockTagret)
    {
        this.onUnlockTarget = onUnlockTagret;
        isLocked = true;
        ShowWindow();
    }

    private void ShowWindow()
    {
        // Calling again while shown keeps the current tap number and count, though BringParentLock
        // still updates the target.
        if (!isOnScreen)
        {
            tapTime = Time.time;
            tapCount = 0;

            isOnScreen = true;

            AssignRandomTapNumber();

            EnableColliders();

            PopLockUp();
        }
    }

    public void HideWindow()
    {
        if (isOnScreen)
        {
            isOnScreen = false;
            DisableColliders();

            PopLockDown();
        }
    }

    private void HideWindowImmediately()
    {
        isOnScreen = false;
        DisableColliders();
        transform.localScale = new Vector3();
    }

    private void PopLockUp()
    {
        // Scales from zero to full size in 0.35 seconds with an overshoot ease; PopLockDown runs
        // the same tween back to zero.
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(1.0f, 1.0f, 1.0f),
            "time", 0.35f,
            "easetype", iTween.EaseType.easeOutBack)
        );
    }

    private void PopLockDown()
    {
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(),
            "time", 0.35f,
            "easetype", iTween.EaseType.easeInBack)
        );
    }

    private void EnableColliders()
    {
        SetColliders(true);
    }

    private void DisableColliders()
    {
        SetColliders(false);
    }

    private void SetColliders(bool collidersEnabled)
    {
        List<Collider> colliders = new List<Collider>(GetComponentsInChildren<Collider>());
        colliders.ForEach(col => col.enabled = collidersEnabled);
    }

    private void AssignRandomTapNumber()
    {
        TapNumberName tapNumberName = GetRandomTapNumberName();
        ShowTapNumberText(tapNumberName);
        tapCountRequired = (int)tapNumberName;
    }

    private void ShowTapNumberText(TapNumberName tapNumberName)
    {
        string tapNumberNameString = LanguageManager.GetSnippet( tapNumberName.ToString().ToLower() );
        // When no translated snippet exists for a key such as three, the enum name in capitals,
        // such as THREE, is shown.
        if( tapNumberNameString.Length == 0 )
        	tapNumberNameString = tapNumberName.ToString().ToUpper();
        
        List<tk2dMultiFontTextMesh> textMeshes = new List<tk2dMultiFontTextMesh>(textTapNumber.GetComponentsInChildren<tk2dMultiFontTextMesh>());

        textMeshes.ForEach
        (
            tapNumberTextMesh => SetTextToMesh(tapNumberTextMesh, tapNumberNameString)
        );
    }

    private void SetTextToMesh(tk2dMultiFontTextMesh textMesh, string text)
    {
        textMesh.text = text;
        textMesh.Commit();
    }

    private TapNumberName GetRandomTapNumberName()
    {
        // Builds a list of all four enum values and lets RandomList pick one.
        List<TapNumberName> tapNumberValues = new List<TapNumberName>((TapNumberName[])TapNumberName.GetValues(typeof(TapNumberName)));
        RandomList<TapNumberName> tapNumberRandomList = new RandomList<TapNumberName>(tapNumberValues);
        return tapNumberRandomList.GetAny();
    }

    public bool IsOnScreen()
    {
        return isOnScreen;
    }

}
