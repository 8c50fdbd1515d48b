/*
 * Holds an animal's face parts, the Eyes, Mouth and PhonePoint children, found in Awake. It
 * forwards eye moods to AnimalEyes and plays mouth clips named after the mouthStates values. It
 * also tilts the head with short iTween rotations.
 */
using UnityEngine;


public class AnimalHead : MonoBehaviour
{
    private AnimalEyes animalEyes;
    private Transform animalMouth;
    private Vector3 headTurnRotation = new Vector3(0, 0, 2);
    private tk2dAnimatedSprite mouthAnimation;

    private Transform phonePoint;

    void Awake()
    {

        animalEyes = transform.Find("Eyes").GetComponent<AnimalEyes>();
        animalMouth = transform.Find("Mouth");
        phonePoint = transform.Find("PhonePoint");

        // The mouth is optional; without it, every ShowMouth call does nothing.
        if (animalMouth != null)
        {
            mouthAnimation = animalMouth.GetComponentInChildren<tk2dAnimatedSprite>();
        }
    }
    
    void Start()
    {
    }

    void Update()
    {
    }

    public AnimalEyes GetEyes()
    {
        if (animalEyes != null) return animalEyes;
        return null;
    }

    public void ShowMouthNormal()
    {
        ShowMouth(mouthStates.normal);
    }

    public void ShowMouthHappy()
    {
        ShowMouth(mouthStates.happy);
    }

    public void ShowMouthCurious()
    {
        ShowMouth(mouthStates.curious);
    }

    public enum mouthStates
    {
        normal,
        happy,
        curious
    }

    private void ShowMouth(mouthStates state)
    {
        if (mouthAnimation != null)
        {
            // The sprite's clips must be named exactly "normal", "happy" and "curious".
            mouthAnimation.Play(state.ToString());
        }
    }

    public void ShowEyesHappy()
    {
        animalEyes.ShowEyesHappy();
    }

    public void HideEyesHappy()
    {
        animalEyes.HideEyesHappy();
    }

    public void ShowEyesNormal()
    {
        animalEyes.ShowEyesNormal();
    }

    public void StopHeadTurn()
    {
        // Snaps the head back upright and then cancels any tilt still running.
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        iTween.Stop(gameObject);
    }

    public void TurnHeadLeft()
    {
        TurnHead(true);
    }

    public void TurnHeadRight()
    {
        TurnHead(false);
    }

    private void TurnHead(bool turnleft)
    {
        iTweenParams tweenparams = new iTweenParams();
        tweenparams.isLocal = true;
        tweenparams.time = 0.05f;
        // Rotates to an absolute ±2 degrees about z over 0.05 s. Repeated calls therefore settle
        // at the same angle rather than adding up.
        tweenparams.rotation = turnleft ? headTurnRotation : -headTurnRotation;

        iTween.RotateTo(gameObject, tweenparams.ToHash());
    }

    public Transform GetPhonePoint()
    {
        return phonePoint;
    }
}
