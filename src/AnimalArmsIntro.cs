/*
 * Extends AnimalArms with a third hand pose, the "HandUp" sprites, and always shows exactly one of
 * the open, closed or up sprites per hand. The overrideDefaultArmBehaviour flag, on by default,
 * chooses the behaviour. When it is false, the happy and normal calls fall back to the base class.
 * When it is true, they use this pose logic. The hand-up sprites are looked up again before every
 * pose change.
 */
using UnityEngine;


public class AnimalArmsIntro : AnimalArms
{
    private tk2dSprite lefthandsUpSprite;
    private tk2dSprite righthandsUpSprite;

    public bool overrideDefaultArmBehaviour = true;

    private void FindHandsUpSprites()
    {
        // Only the left HandUp child is checked here. When it exists, both arms' HandUp sprites
        // are fetched.
        if (transform.Find("LeftArm/HandUp"))
        {
            lefthandsUpSprite = transform.Find("LeftArm/HandUp").GetComponent<tk2dSprite>();
            righthandsUpSprite = transform.Find("RightArm/HandUp").GetComponent<tk2dSprite>();
        }
        else
        {
            Debug.Log("Please provide the 'HandUp' sprites");
        }
    }


    public override void ShowHappyArms()
    {
        if (!overrideDefaultArmBehaviour) //for every other animal type
        {
            base.ShowHappyArms();
            return;
        }

        FindHandsUpSprites();
        // Unlike the base, this does not toggle open hands first; it only replays the animation
        // from its start.
        StartHappyArmsAnimation();

    }

    public override void ShowNormalHands()
    {
        if (!overrideDefaultArmBehaviour) //for every other animal type
        {
            base.ShowNormalHands();
            return;
        }

        // The hands-up sprites are toggled here, so they are looked up first.
        animation.Stop();
        FindHandsUpSprites();
        ToggleClosedHands(true);
    }

    private void StartHappyArmsAnimation()
    {
        AnimationHelper.SetToPercentageAndPlay(animation, 0);
    }

    private void ShowOpenHands()
    {
        ToggleOpenHands(true);
    }


    public void ShowClosedHands()
    {
        FindHandsUpSprites();
        ToggleClosedHands(true);
    }

    public void ShowHandsUp()
    {
        FindHandsUpSprites();
        ToggleHandsUp(true);
    }

    /// <summary>
    /// Each toggle called with true shows one pose and hides the other two on both hands. They are
    /// only called with true here, and false would not hide all three.
    /// </summary>
    private void ToggleOpenHands(bool show)
    {
        lefthandOpen.renderer.enabled = show;
        lefthandClosed.renderer.enabled = !show;
        lefthandsUpSprite.renderer.enabled = !show;

        righthandOpen.renderer.enabled = show;
        rightHandClosed.renderer.enabled = !show;
        righthandsUpSprite.renderer.enabled = !show;
    }

    private void ToggleClosedHands(bool show)
    {
        lefthandOpen.renderer.enabled = !show;
        lefthandClosed.renderer.enabled = show;
        lefthandsUpSprite.renderer.enabled = !show;

        righthandOpen.renderer.enabled = !show;
        rightHandClosed.renderer.enabled = show;
        righthandsUpSprite.renderer.enabled = !show;

    }

    private void ToggleHandsUp(bool show)
    {
        lefthandOpen.renderer.enabled = !show;
        lefthandClosed.renderer.enabled = !show;
        lefthandsUpSprite.renderer.enabled = show;

        righthandOpen.renderer.enabled = !show;
        rightHandClosed.renderer.enabled = !show;
        righthandsUpSprite.renderer.enabled = show;
    }
}
