/*
 * Animates an animal's two arms by switching hand sprites and moving the arm transforms. The happy
 * pose restarts the Animation component. The curious bob and the wave are endless iTween chains:
 * each tween's onComplete starts the opposite tween. These chains continue until a Stop method
 * calls iTween.Stop, or until the start method sees canAnimateHands is false. HideHands clears
 * canAnimateHands and blocks every animation entry point. Awake needs "LeftArm" and "RightArm"
 * children, each with a "HandClosed" sprite.
 */
using UnityEngine;


public class AnimalArms : MonoBehaviour
{
    private Transform leftArm;
	private Transform rightArm;
	private Transform rightArmMoveUp;
	private Transform rightArmsMoveDown;
    private Transform iteminhandPoint;

    //for the waving animation
    private Vector3 waveStartRotation = new Vector3(0f, 180f, 80f);
	/// <summary>
	/// The wave swings the left arm about z between 80 and 120 degrees and back, spending waveTime
	/// on each half.
	/// </summary>
	private Vector3 waveEndRotation = new Vector3(0f, 180f, 120f);

    //for the curious animation
    private Vector3 rightArmsOriPos;
	/// <summary>
	/// Captured in Awake and restored by StopCuriousArm. This rotation belongs to the right
	/// closed-hand sprite, not to the arm itself.
	/// </summary>
	private Quaternion rightArmOriRotation;
    public bool canMoveArmsCurious = false;

    //open, closed hands stuff
    bool canAnimateHands = true;
    /// <summary>
    /// True only when both arms have a "HandOpen" sprite. Otherwise the open/closed toggles do
    /// nothing.
    /// </summary>
    bool hasOpenHandSprite = false;
    protected tk2dSprite lefthandOpen;
    protected tk2dSprite righthandOpen;
    protected tk2dSprite lefthandClosed;
    protected tk2dSprite rightHandClosed;

    public float waveTime = 0.2f;

    void Awake()
    {
        // Must run first, because the next two lines read rightArm and rightHandClosed, which
        // CheckHands finds.
        CheckHands();
        rightArmsOriPos = rightArm.transform.localPosition;
        rightArmOriRotation = rightHandClosed.transform.localRotation;

        if (leftArm.Find("HandOpen"))
        {
            lefthandOpen = leftArm.Find("HandOpen").GetComponent<tk2dSprite>();
        }
        if (rightArm.Find("HandOpen"))
        {
            righthandOpen = rightArm.Find("HandOpen").GetComponent<tk2dSprite>();
        }
        if (lefthandOpen && righthandOpen)
        {
            hasOpenHandSprite = true;
        }

        // Stays null if the right arm has no such child, and GetItemHandPoint then returns null.
        iteminhandPoint = rightArm.Find("ItemInHandPosition");

        // Animals start with closed hands.
        TryToggleHandsOpen(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public virtual void ShowHappyArms()
    {
        if (canAnimateHands)
        {
            TryToggleHandsOpen(true);
            // Opens both hands and replays the default animation from its start.
            AnimationHelper.SetToPercentageAndPlay(animation, 0);
        }
    }

    public void StopHappyArms()
    {
        if (canAnimateHands)
        {
            TryToggleHandsOpen(false);
            ShowNormalHands();
        }
    }

    private void ShowCuriousArm()
    {
        if (canAnimateHands)
        {
            // Flips the arm 180 degrees and straightens the hand, then starts a 0.1 s local move
            // of -0.01 in y.
            rightArm.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
            rightHandClosed.transform.localRotation = Quaternion.Euler(Vector3.zero);
            iTweenParams tweenParms = new iTweenParams();
            tweenParms.isLocal = true;
            tweenParms.time = 0.1f;
            tweenParms.amount = new Vector3(0, -0.01f, 0);
            // MoveArmDown moves by +0.01 and calls back here. Each 0.2 s cycle therefore ends
            // where it began. The canAnimateHands check above ends the loop after HideHands.
            tweenParms.onComplete = "MoveArmDown";
            tweenParms.onCompleteTarget = gameObject;

            iTween.MoveBy(rightArm.gameObject, tweenParms.ToHash());
        }
    }

    private void MoveArmDown()
    {
        iTweenParams tweenParms = new iTweenParams();
        tweenParms.isLocal = true;
        tweenParms.time = 0.1f;
        tweenParms.amount = new Vector3(0, 0.01f, 0);
        tweenParms.onComplete = "ShowCuriousArm";
        tweenParms.onCompleteTarget = gameObject;

        iTween.MoveBy(rightArm.gameObject, tweenParms.ToHash());
    }

    public virtual void ShowNormalHands()
    {
        // Only stops the clip and resets arm rotations. Hand sprites and running iTween chains are
        // left as they are.
        animation.Stop();
        leftArm.localRotation = Quaternion.Euler(0, 0, 0);
        rightArm.localRotation = Quaternion.Euler(0, 0, 0);
    }


    private void StopCuriousArm()
    {
        if (canAnimateHands)
        {
            // Stops the tween first so no pending onComplete restarts the bob after the arm's
            // position and rotation are restored.
            iTween.Stop(rightArm.gameObject);
            rightArm.localRotation = Quaternion.Euler(Vector3.zero);
            rightHandClosed.transform.localRotation = rightArmOriRotation;
            rightArm.localPosition = rightArmsOriPos;
        }
    }

    public void ShowWavingArm()
    {
        if (canAnimateHands)
        {
            // Runs on every swing cycle and keeps the left hand open and the right hand closed.
            TryToggleLeftHandOpen(true);
            leftArm.localRotation = Quaternion.Euler(waveStartRotation);
            iTweenParams tweenParms = new iTweenParams();
            tweenParms.isLocal = true;
            tweenParms.time = waveTime;
            tweenParms.rotation = waveEndRotation;
            tweenParms.onComplete = "WaveBack";
            tweenParms.onCompleteTarget = gameObject;
            // Moves to waveEndRotation, and WaveBack then returns to the start pose. With the
            // default waveTime of 0.2 s, one full wave takes 0.4 s.
            iTween.RotateTo(leftArm.gameObject, tweenParms.ToHash());
        }
    }

    private void WaveBack()
    {
        iTweenParams tweenParms = new iTweenParams();
        tweenParms.isLocal = true;
        tweenParms.time = waveTime;
        tweenParms.rotation = waveStartRotation;
        tweenParms.onComplete = "ShowWavingArm";
        tweenParms.onCompleteTarget = gameObject;
        iTween.RotateTo(leftArm.gameObject, tweenParms.ToHash());
    }


    public void StopWavingArm()
    {
        if (canAnimateHands)
        {
            // Stopping the tweens first cuts the ShowWavingArm/WaveBack chain before the arm is
            // reset.
            iTween.Stop(leftArm.gameObject);
            TryToggleHandsOpen(false);
            leftArm.localRotation = Quaternion.Euler(Vector3.zero);
        }

    }

    public bool CanMoveArmsCurious()
    {
        return canMoveArmsCurious;
    }

    public void TryStopCuriousArm()
    {
        if (CanMoveArmsCurious() && canAnimateHands)
        {
            StopCuriousArm();
        }
    }

    public void TryStartCuriousArm()
    {
        if (CanMoveArmsCurious() && canAnimateHands)
        {
            ShowCuriousArm();
        }
    }

    private void TryToggleLeftHandOpen(bool open)
    {
        // Closes both hands first, so only the left one ends up open.
        TryToggleHandsOpen(false);
        if (hasOpenHandSprite)
        {
            lefthandClosed.renderer.enabled = !open;
            lefthandOpen.renderer.enabled = open;
        }
    }

    private void TryToggleHandsOpen(bool open)
    {
        if (hasOpenHandSprite)
        {
            rightHandClosed.renderer.enabled = !open;
            righthandOpen.renderer.enabled = open;
            lefthandClosed.renderer.enabled = !open;
            lefthandOpen.renderer.enabled = open;
        }
    }

    public Transform GetItemHandPoint()
    {
        return iteminhandPoint;
    }

    public void ShowHands()
    {
        // CheckHands fills the arm and closed-hand references if they are not set yet. Only the
        // closed sprites are toggled here.
        CheckHands();
        lefthandClosed.renderer.enabled = true;
        rightHandClosed.renderer.enabled = true;
        canAnimateHands = true;
    }

    public void HideHands()
    {
        CheckHands();
        lefthandClosed.renderer.enabled = false;
        rightHandClosed.renderer.enabled = false;
        canAnimateHands = false;
    }

    private void CheckHands()
    {
        // The arms are looked up again on every call, but each closed-hand sprite is cached once
        // it has been found.
        leftArm = transform.Find("LeftArm");
        rightArm = transform.Find("RightArm");

        if (!lefthandClosed)
        {
            lefthandClosed = leftArm.Find("HandClosed").GetComponent<tk2dSprite>();
        }
        if (!rightHandClosed)
        {
            rightHandClosed = rightArm.Find("HandClosed").GetComponent<tk2dSprite>();
        }
    }
}
