/*
 * Adds intro routines to the airport animal. One looks toward a point for one second, then
 * restores the head and eyes. The other jumps and squashes in place while happy for a set time,
 * returns to the saved position, and then resets. Each routine ends by dispatching a message
 * ("OnLookingStopped" or "OnAnimalDoneJumping") that listeners can chain on. Timing uses Invoke,
 * and the motions are named iTween tweens on the "Animal" child.
 */
using UnityEngine;

public class AirportAnimalIntro : AirportAnimalBase
{
    private Transform jumpTarget;
    public float jumpPower;
    public float scalePower;

    /// <summary>
    /// Shows a curious mouth, turns the head right and plays the curious sound without changing
    /// currentanimalstate. The eyes follow the point's world position until StopLooking runs one
    /// second later.
    /// </summary>
    public void LookAtPoint(Transform lookatPoint)
	{
        animalHead.ShowMouthCurious();
        this.animalHead.TurnHeadRight();
        base.PlaySoundForState(AirportAnimalState.curious);


        animalHead.GetEyes().LookAt(lookatPoint.position);
		
		Invoke("StopLooking", 1.0f);
	}
	
    /// <summary>
    /// Order matters here. The jump target is found and the position saved first, so JumpUpAndDown
    /// has a destination and JumpDown a return point. A period of 0 keeps the happy expression with
    /// no automatic revert. Both looping tweens run until StopJumpingUpAndDownHappy fires after
    /// time seconds.
    /// </summary>
    public void JumpUpAndDownHappyFor(float time)
	{
        this.FindJumpTarget();

        this.SavePositionTemp();

		ShowHappyAnimalForPeriod(0);

		JumpUpAndDown();
		ScaleUpAndDown();
		
		Invoke("StopJumpingUpAndDownHappy", time);
	}
	
	private void JumpUpAndDown()
	{
        iTweenParams hash = new iTweenParams();
        hash.loopType = iTween.LoopType.pingPong;
        hash.isLocal = true;
        hash.name = "JumpingTween";
        // InverseTransformPoint turns the target's world position into the root's local space,
        // which matches isLocal for the "Animal" child it moves.
        hash.position = transform.InverseTransformPoint(this.jumpTarget.position);
        hash.speed = this.jumpPower;
        iTween.MoveTo(GetAnimalTransform().gameObject, hash.ToHash());
	}
	
	private void ScaleUpAndDown()
	{
        iTweenParams hash = new iTweenParams();
        hash.loopType = iTween.LoopType.pingPong;
        hash.isLocal = true;
        hash.name = "ScaleTween";
        Vector3 currentScale = this.transform.localScale;
        // Squashes only x, by 0.05, based on the root's scale. For example, a root scale of (1, 1,
        // 1) makes the "Animal" child swing toward (0.95, 1, 1) and back.
        hash.scale = new Vector3(currentScale.x - 0.05f, currentScale.y, currentScale.z);
        hash.speed = this.scalePower;
        hash.easeType = iTween.EaseType.easeOutQuint;
        iTween.ScaleTo(GetAnimalTransform().gameObject, hash.ToHash());
	}
	
	private void JumpDown()
	{
        iTweenParams hash = new iTweenParams();
        hash.isLocal = true;
        // Returns to the position stored by SavePositionTemp at a fixed speed of 1.5; the
        // onComplete callback fires on this GameObject.
        hash.position = GetSavedPosition();
        hash.speed = 1.5f;
        hash.onCompleteTarget = this.gameObject;
        hash.onComplete = "OnAnimalDoneJumping";
		
        iTween.MoveTo(GetAnimalTransform().gameObject, hash.ToHash());
	}
	
	private void StopJumpingUpAndDownHappy()
	{
		// Both looping tweens are stopped by name before the return move, so they don't keep
		// fighting the JumpDown tween.
		iTween.StopByName(GetAnimalTransform().gameObject, "JumpingTween");
		iTween.StopByName(GetAnimalTransform().gameObject, "ScaleTween");

        this.JumpDown();
	}

    private void OnAnimalDoneJumping()
    {
        this.animalArms.ShowNormalHands();
        this.transform.localScale = Vector3.one;

        this.DispatchMessage("OnAnimalDoneJumping", this);
    }

	private void StopLooking()
	{
		this.animalHead.StopHeadTurn();
		this.animalHead.GetEyes().StopFollowing();
        
        this.DispatchMessage("OnLookingStopped", this);
	}

    private void FindJumpTarget()
    {
        this.jumpTarget = this.transform.Find("JumpTarget");
    }
}
