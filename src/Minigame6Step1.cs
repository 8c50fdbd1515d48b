/*
 * Runs the plane-washing step. StartStep brings the airplane in, its arrival calls the robot in,
 * and the robot's arrival hands control to the player. Each OnSpongeWash cuts every dirt image at
 * the robot's bubble point and sums what remains. Below the threshold the step completes once,
 * moves the robot out, shows sparks and reports to GameStepManager. PrepareStep must run before
 * StartStep, since it finds every object the handlers use.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minigame6Step1 : MonoBehaviour
{
	public GameObject bubblePrefab;
	
	/// <summary>
	/// This is compared with the sum of all images' remaining percentages, not their average: two
	/// images at 0.2 and 0.05 give 0.25, which completes.
	/// </summary>
	float toCompleteMinPercentage = 0.3f;
	
	AreaSparks sparks;
	RobotTrackAnimator trackAnimator;
	
	AirplaneToWash airplane;
	WashingRobot washingRobot;
	
	List<Dirt> dirts;
	List<CutOutImage> cutOutImages;
	
	float totalRemaining;
	
	bool firstSideWashed;
	bool secondSidePrepared;
	bool stepFinished;
	
	AudioSource planeDriveInSound;

	void PrepareStep()
	{
		dirts = UnityObjectHelper.FindObjectsByTypeAsList<Dirt>();
		cutOutImages = UnityObjectHelper.FindObjectsByTypeAsList<CutOutImage>();
		
		sparks = GetComponentInChildren<AreaSparks>();
		
		washingRobot = GetComponentInChildren<WashingRobot>();
		washingRobot.AddEventListener(gameObject);
		
		airplane = GetComponentInChildren<AirplaneToWash>();
		airplane.AddEventListener(gameObject);
		
		trackAnimator = UnityObjectHelper.FindObjectByType<RobotTrackAnimator>();
		
		planeDriveInSound = transform.Find("planeDrivesInSound").audio;
	}

	void StartStep()
	{
		airplane.PlayAirplaneComeInAnimation();
		
		planeDriveInSound.Play();
	}

	void Update ()
	{
	}
	
	void OnAirplaneArrived(AirplaneToWash sender)
	{
		washingRobot.AnimateIn();
	}
	
	void OnWashingRobotArrived()
	{
		washingRobot.EnableControlling(true);
	}
	
	void OnSpongeWash(WashingRobot robot)
	{
		float total = 0;
		foreach(CutOutImage image in cutOutImages)
		{
			image.CutOutAt(robot.GetBubbleCastPosition());
			total += image.GetRemainingPercentage();
		}
		
		if(total < toCompleteMinPercentage)
		{
			CleaningCompleted();
		}
	}
	
	void CleaningCompleted()
	{
		// Both flags stop a second completion while OnSpongeWash keeps arriving every frame.
		if(!firstSideWashed && !stepFinished)
		{
			firstSideWashed = true;
			
			airplane.HideFrontSideDirts();
			
			StepCompleted();
			
			stepFinished = true;
		}
	}
	
	void ChangePlaneSide()
	{
		washingRobot.EnableControlling(false);
		airplane.PlayTurnAroundAnimation();
	}
	
	void OnPlaneReadyToResetResetDirts(AirplaneToWash sender)
	{
		firstSideWashed = true;
		ResetDirtCutOuts();
	}
	
	void ResetDirtCutOuts()
	{
		dirts.ForEach(delegate(Dirt dirt)
		{
			dirt.ResetMask();
		});
	}
	
	void OnPlaneTurnAroundFinished(AirplaneToWash sender)
	{
		washingRobot.EnableControlling(true);
		secondSidePrepared = true;
	}
	
	void StepCompleted()
	{
		stepFinished = true;
		
		washingRobot.EnableControlling(false);
		// The robot leaves 0.1 seconds after control is removed, and EndStep reports completion
		// 2.8 seconds after this call while the sparks run.
		Invoke ("MoveOutWashingRobot", 0.1F);
		
		sparks.StartSparks();
		
		Invoke ("EndStep", 2.80F);
	}
	
	void PlayAirplaneHappy()
	{
	}
	
	void MoveOutWashingRobot()
	{
		washingRobot.MoveOut();
	}
	
	void OnPlaneHappyAnimationCompleted()
	{
	}
	
	void EndStep()
	{
		GameStepManager stepmanager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        stepmanager.StepComplete();
	}
}
