/*
 * Drives the squirrel spawned by Minigame2Step1: it walks through seven named scene points by
 * chaining iTween moves, each onComplete naming the next MoveTo method, at the difficulty's
 * rotatingBandSpeed, and destroys itself at the last point. A touch starts a one-time run of
 * states checked in FixedUpdate: preshocked plays the preshock clip and bubble snap, shocked plays
 * shock and the freak-out sound, and running sends it to the last point at speed 1. Once running,
 * the MoveTo chain stops advancing.
 */
using UnityEngine;

public class Squirrel : MonoBehaviour
{
    private SquirrelState state;

    private AnimationClip sleepingAnimation;

    private Transform headContainer;
    private Transform body;
    private Transform bubbleContainer;

    private GameObject firstPoint;
    private GameObject secondPoint;
    private GameObject thirdPoint;
    private GameObject fourthPoint;
    private GameObject fifthPoint;
    private GameObject sixthPoint;
    private GameObject lastPoint;
    private bool destroyedBubbleSnapAnimation;

    /// <summary>
    /// Makes the touch reaction happen once; later touches are ignored.
    /// </summary>
    private bool squirrelIsShocked;
    private float elapsedShockTime;
    /// <summary>
    /// Longest time spent shocked before running, counted in CheckShock.
    /// </summary>
    private float secondsToShock = 1f;

    private tk2dAnimatedSprite squirrelAnimation;
    private tk2dAnimatedSprite bubbleSnapAnimation;

    private DifficultyHandler difficultyHandler;

    private AudioSource freakOutSound;
    private AudioSource sleepingSound;
    private AudioSource surpriseSound;

    /// <summary>
    /// difficultyHandler must be found before MoveToFirstPoint, which reads its band speed; placing
    /// the squirrel on the first point makes the first tween start where it already is before it
    /// hands over to MoveToSecondPoint.
    /// </summary>
    void Start()
    {
        InitBodyParts();
        InitWalkingPoints();
        InitAnimations();
        InitSounds();

        state = SquirrelState.sleeping;
        PlaySound(sleepingSound);
        headContainer.animation.Play();
        bubbleContainer.animation.Play();

        difficultyHandler = UnityObjectHelper.FindObjectByType<DifficultyHandler>();

        transform.position = firstPoint.transform.position;
        MoveToFirstPoint();
    }

    private void InitBodyParts()
    {
        headContainer = transform.FindChild("headcontainer");
        body = transform.FindChild("body");
        bubbleContainer = transform.FindChild("headcontainer/head/bubblecontainer");
    }

    /// <summary>
    /// Lookup order does not matter; the walk order is first to sixth, then last, as set by the
    /// onComplete names.
    /// </summary>
    private void InitWalkingPoints()
    {
        firstPoint = GameObject.Find("squirrel_startpoint");
        secondPoint = GameObject.Find("squirrel_secondpoint");
        thirdPoint = GameObject.Find("squirrel_thirdpoint");
        fourthPoint = GameObject.Find("squirrel_fourthpoint");
        lastPoint = GameObject.Find("squirrel_lastpoint");
        fifthPoint = GameObject.Find("squirrel_fifthpoint");
        sixthPoint = GameObject.Find("squirrel_sixthpoint");
    }

    private void InitAnimations()
    {
        squirrelAnimation = transform.FindChild("squirrelanimatedsprite").GetComponent<tk2dAnimatedSprite>();
        bubbleSnapAnimation = transform.FindChild("bubbleanimatedsprite").GetComponent<tk2dAnimatedSprite>();

        // The tk2d sprites stay hidden until a touch swaps them in for the static parts.
        squirrelAnimation.renderer.enabled = false;
        bubbleSnapAnimation.renderer.enabled = false;
    }

    private void InitSounds()
    {
        freakOutSound = transform.FindChild("FreakOutSound").audio;
        sleepingSound = transform.FindChild("SleepingSound").audio;
        surpriseSound = transform.FindChild("SurpriseSound").audio;
    }

    /// <summary>
    /// The states advance per fixed step, so the timing in CheckShock follows fixed steps.
    /// </summary>
    void FixedUpdate()
    {
        CheckState();
    }

    private void CheckState()
    {
        switch (state)
        {
            // Leaves preshocked once the preshock clip has stopped.
            case SquirrelState.preshocked:
                if (!squirrelAnimation.isPlaying() && state != SquirrelState.shocked)
                {
                    PlayShockedAnimation();
                }

                CheckBubbleAnimationDone();

                break;
            // Leaves shocked after secondsToShock or when the shock clip stops, whichever comes
            // first.
            case SquirrelState.shocked:
                CheckShock();
                if (!squirrelAnimation.isPlaying() && state != SquirrelState.running)
                {
                    PlayRunningAnimation();
                }
                break;
            case SquirrelState.running:
                // Starts a new fast move toward the last point on every fixed step while running.
                MoveToLastPointFast();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Destroy on the component removes only the tk2d sprite component, not the squirrel; the flag
    /// keeps Destroy to one call.
    /// </summary>
    private void CheckBubbleAnimationDone()
    {
        if (!bubbleSnapAnimation.isPlaying() && !destroyedBubbleSnapAnimation)
        {
            Object.Destroy(bubbleSnapAnimation);
            destroyedBubbleSnapAnimation = true;
        }
    }

    /// <summary>
    /// Swaps the sleeping sound for the surprise sound, shows the bubble snap and enters
    /// preshocked.
    /// </summary>
    void OnTouch(UnityInputDetectorTouch touch)
    {
        if (!squirrelIsShocked)
        {
            StopSound(sleepingSound);
            PlaySound(surpriseSound);
            PlayBubbleSnapAnimation();
            PlayPreShockedAnimation();
            squirrelIsShocked = true;
        }
    }

    /// <summary>
    /// Each MoveTo step follows one pattern: tween to its point at rotatingBandSpeed, then call the
    /// next step by name on this object. The running check stops the chain once the squirrel flees
    /// and MoveToLastPointFast takes over.
    /// </summary>
    public void MoveToFirstPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = firstPoint.transform.position;
            tweenParams.onComplete = "MoveToSecondPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    public void MoveToSecondPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = secondPoint.transform.position;
            tweenParams.onComplete = "MoveToThirdPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    public void MoveToThirdPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = thirdPoint.transform.position;
            tweenParams.onComplete = "MoveToFourthPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    public void MoveToFourthPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = fourthPoint.transform.position;
            tweenParams.onComplete = "MoveToFifthPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    public void MoveToFifthPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = fifthPoint.transform.position;
            tweenParams.onComplete = "MoveToSixthPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    public void MoveToSixthPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = sixthPoint.transform.position;
            tweenParams.onComplete = "MoveToLastPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    public void MoveToLastPoint()
    {
        if (state != SquirrelState.running)
        {
            iTweenParams tweenParams = new iTweenParams();
            tweenParams.position = lastPoint.transform.position;
            tweenParams.onComplete = "ArrivedAtLastPoint";
            tweenParams.speed = difficultyHandler.rotatingBandSpeed;
            tweenParams.onCompleteTarget = this.gameObject;

            iTween.MoveTo(this.gameObject, tweenParams.ToHash());
        }
    }

    /// <summary>
    /// Fixed speed 1 instead of the band speed; arrival still goes through ArrivedAtLastPoint.
    /// </summary>
    private void MoveToLastPointFast()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = lastPoint.transform.position;
        tweenParams.onComplete = "ArrivedAtLastPoint";
        tweenParams.speed = 1f;
        tweenParams.onCompleteTarget = this.gameObject;

        iTween.MoveTo(this.gameObject, tweenParams.ToHash());
    }

    /// <summary>
    /// Removes the whole squirrel; Minigame2Step1 keeps squirrelSpawned set, so no second one is
    /// made.
    /// </summary>
    private void ArrivedAtLastPoint()
    {
        Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Hides the static head, body and bubble and shows the tk2d sprite for the preshock clip.
    /// </summary>
    private void PlayPreShockedAnimation()
    {
        state = SquirrelState.preshocked;

        DisableSquirrelRenderer();

        squirrelAnimation.renderer.enabled = true;
        squirrelAnimation.Play("preshock");
    }

    private void PlayShockedAnimation()
    {
        state = SquirrelState.shocked;

        squirrelAnimation.Play("shock");
    }

    private void PlayRunningAnimation()
    {
        state = SquirrelState.running;

        squirrelAnimation.Play("running");
    }

    private void DisableSquirrelRenderer()
    {
        Transform head = headContainer.transform.FindChild("head");
        Transform bubble = bubbleContainer.transform.FindChild("bubble");

        body.renderer.enabled = false;
        head.renderer.enabled = false;
        bubble.renderer.enabled = false;
    }

    /// <summary>
    /// Runs every fixed step while shocked; PlaySound and StopSound check isPlaying, so the
    /// freak-out clip starts once rather than restarting each step. In FixedUpdate Time.deltaTime
    /// is the fixed step, so with 0.02 s steps running begins after 50 steps unless the shock clip
    /// ended sooner.
    /// </summary>
    private void CheckShock()
    {
        StopSound(surpriseSound);
        PlaySound(freakOutSound);
        elapsedShockTime += Time.deltaTime;

        if (elapsedShockTime >= secondsToShock && state != SquirrelState.running)
        {
            squirrelAnimation.Stop();
            PlayRunningAnimation();
        }
    }

    private void PlayBubbleSnapAnimation()
    {
        bubbleSnapAnimation.renderer.enabled = true;
        bubbleSnapAnimation.Play("bubblesnap");
    }

    /// <summary>
    /// Starts only a silent source, so repeated calls don't restart a clip.
    /// </summary>
    private void PlaySound(AudioSource source)
    {
        if (!source.isPlaying)
        {
            source.Play();
        }
    }

    private void StopSound(AudioSource source)
    {
        if (source.isPlaying)
        {
            source.Stop();
        }
    }
}
