/*
 * Runs the tire-pumping step. The Inflator first moves to the right tire, and each frame the
 * current tire's animation is set to the pump's fill. The first OnPumpingCompleted switches to the
 * left tire and resets the pump. The second sends the pump to its exit point and ends the step 1.6
 * seconds later.
 */
using UnityEngine;

public class Minigame6Step2 : MonoBehaviour
{
	public GameObject tireLeft;
	public GameObject tireRight;
	public Transform inflator1stPosition;
	public Transform inflator2ndPosition;
	public Transform inflatorExitPosition;
	
	GameObject currentTire;
	Inflator pump;

	bool stepCompleted;
	bool initialized;
	
	void PrepareStep()
	{
		pump = GetComponentInChildren<Inflator>();
		pump.AddEventListener(gameObject);
		
		currentTire = tireRight;
		
		AnimationHelper.SetToPercentage(tireLeft.animation, 0.0f);
		AnimationHelper.SetToPercentage(tireRight.animation, 0.0f);
	}
	
	void StartStep()
	{
		initialized = true;
		pump.MoveTo(inflator1stPosition);
	}
	
	void Update ()
	{
		// Set by StartStep; before that both tires stay at frame zero.
		if(initialized)
		{
			AnimationHelper.SetToPercentage(currentTire.animation, pump.PercentageCompleted());
		}
	}
	
	void OnPumpingCompleted()
	{
		if(currentTire == tireRight)
		{
			currentTire = tireLeft;
			AnimationHelper.SetToPercentage(currentTire.animation, 0.0f);
		
			pump.Reset();
			pump.MoveTo(inflator2ndPosition);
		}
		else
		{
			TiresPumped();
		}
	}
	
	void TiresPumped()
	{
		if(!stepCompleted)
		{
			stepCompleted = true;
			
			pump.MoveTo(inflatorExitPosition);
			Invoke ("EndStep", 1.6F);
		}
	}
	
	void EndStep()
	{
		GameStepManager stepmanager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        stepmanager.StepComplete();
	}
}
