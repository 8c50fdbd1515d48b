/*
 * Plays the closing sequence. Half a second after StartStep the plane takes off with sparks, the
 * panda high five shows 1.6 seconds later, and the inflator moves to a marker after a random 4 to
 * 7 seconds. The step ends when HighFiveScript reports completion, not when the takeoff finishes.
 */
using System;
using UnityEngine;

public class Minigame6Step3 : MonoBehaviour
{
	WashPlaneTakeOffAnimator airplane;
	HighFiveScript highFive; 
	Inflator inflator;
	
	void PrepareStep()
	{
		airplane = UnityObjectHelper.FindObjectByType<WashPlaneTakeOffAnimator>();
		airplane.AddEventListener(gameObject);
		
		highFive = UnityObjectHelper.FindObjectByType<HighFiveScript>();
		highFive.AddEventListener(gameObject);
		
		inflator = GetComponentInChildren<Inflator>();
	}
	
	void StartStep()
	{
		Invoke ("PlaneTakeOff", 0.5F);
	}
	
	void PlaneTakeOff()
	{
		GetComponentInChildren<AreaSparks>().StartSparks();
		
		airplane.PlayTakeOffAnimation();
		
		Invoke ("ShowHighFive", 1.6F);
		Invoke ("PlayInfaltorRunAnimation", UnityEngine.Random.Range(4.0F, 7.0F));
	}
	
	void OnAirplaneTakeOffComplete(WashPlaneTakeOffAnimator anim)
	{
	}
	
	void ShowHighFive()
	{
		highFive.ShowPandaHighFive();
	}
	
	void OnHighFiveCompleted(HighFiveScript highFiveScript)
	{
		EndStep();
	}
	
	void Update ()
	{
	
	}
	
	void EndStep()
	{
		GameStepManager stepmanager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        stepmanager.StepComplete();
	}
	
	void PlayInfaltorRunAnimation()
	{
		Transform to = transform.Find ("inflatorMoveToPos");
		inflator.MoveTo(to);
	}
}
