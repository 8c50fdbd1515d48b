using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps the ground animals in depth order by their y position, using depth markers that are child
/// objects of this one.
/// </summary>
public class AnimalPositionManager : MonoBehaviour
{
	private List<AnimalInitialPosition> animalInitialPositionList ;

	private float animalUpLimitY ;
	private float animalDownLimitY ;
	private float animalZPositionClose ; // this is the z position refers to the closest to the camera
	private float animalZPositionFar ;	// this is the z position refers to the furthest away from camera
	private float animalZPositionInterval ; // this is the space interval between animals actual z position
	private float animalFrontZPosition ;

	private List<AnimalGame1> animalList ;

	private List<AnimalGame1> standingAnimalList ; // animal list that are not already assign a seat

	void Start ()
	{
		animalInitialPositionList = UnityObjectHelper.FindObjectsByTypeAsList<AnimalInitialPosition> () ;

		InitAnimalDragLimits () ;
		// Must run before the interval step, which reads the close and far z values set here.
		InitZPositionsForAnimal() ;
		InitZpositionIntervalBetweenAnimal	() ;

		animalList = UnityObjectHelper.FindObjectsByTypeAsList<AnimalGame1> () ;
		standingAnimalList = new List<AnimalGame1> () ;
	}

	void Update ()
	{

	}

	public List<AnimalInitialPosition> GetAnimalInitialPositionList()
	{
		return animalInitialPositionList;
	}


	public float GetAnimalFrontPosition()
	{
		return animalFrontZPosition;
	}

	public float GetAnimalUpLimitY()
	{
		return animalUpLimitY;
	}
	public float GetAnimalDownLimitY()
	{
		return animalDownLimitY;
	}

	/// <summary>
	/// Lower animals get the closest z, so they draw in front. Only animals on the ground are
	/// placed; all others keep their z.
	/// </summary>
	public void UpdateAnimalZPositionOnGround()
	{
		if (animalList == null) 
		{
			animalList = UnityObjectHelper.FindObjectsByTypeAsList<AnimalGame1>();
		}

		// The list is searched again on every call, so animals created or destroyed since Start
		// are counted.
		animalList = UnityObjectHelper.FindObjectsByTypeAsList<AnimalGame1>();
		UpdateAndOrderStandingAnimalList();

		for( int i=0; i < standingAnimalList.Count; i++)
		{
			AnimalGame1 animal = standingAnimalList[i];
			
			// With close 0 and far -4 the interval is 1, so animals get z 0, -1, -2, -3 and so on,
			// from lowest y to highest.
			float targetPosition = animalZPositionClose - animalZPositionInterval * i;

			// each animal is assigned a different z position level
			Vector3 newPosition = animal.transform.localPosition.ModifyZ(targetPosition);
			animal.transform.localPosition = newPosition;
		}
	}

	void UpdateAndOrderStandingAnimalList()
	{
		standingAnimalList.Clear();

		foreach (AnimalGame1 animal in animalList) 
		{
			// to order the animals in the list chart
			if(animal.GetAnimalState() == AnimalStateGame1.OnGround || animal.GetAnimalState() == AnimalStateGame1.OnGroundWithASeat)
			{
				standingAnimalList.Add(animal);
			}
		}

		// sorting the animal list
		standingAnimalList.Sort(SortAnimalBaseOnY);
	}

	// comparison delegate
	int SortAnimalBaseOnY( AnimalGame1 animalA, AnimalGame1 animalB)
	{
		float animalAY = animalA.transform.localPosition.y;
		float animalBY = animalB.transform.localPosition.y;
		
		if (animalAY > animalBY)
		{
			return 1;
		}
		else if (animalAY < animalBY)
		{
			return -1;
		}
		
		return 0;
	}
	
	void InitAnimalDragLimits()
	{
		Transform childUpTransform  = transform.Find("animalUpLimit").transform ;
		animalUpLimitY = childUpTransform.localPosition.y;

		
		Transform childDownTransform = transform.Find("animalDownLimit").transform ;
		animalDownLimitY = childDownTransform.localPosition.y;

	}
	
	void InitZPositionsForAnimal()
	{
		animalZPositionClose = transform.Find("animalGroundZPositionClose").transform.localPosition.z;	
		animalZPositionFar = transform.Find("animalGroundZPositionFar").transform.localPosition.z;
		animalFrontZPosition = transform.Find("animalFrontPosition").transform.localPosition.z;
	}
	
	void InitZpositionIntervalBetweenAnimal	()
	{
		float rangeOfZPosition = animalZPositionClose - animalZPositionFar;

		// Splits the range into four steps, so the fifth ground animal sits exactly at the far
		// marker and any later ones go beyond it.
		animalZPositionInterval = rangeOfZPosition / 4f ;
	}




}
