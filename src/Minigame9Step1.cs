/*
 * Runs a maze minigame over several rounds, listening to the maze, the end scene, the back button
 * and every maze animal. When all items are found it waits 4 seconds, then either resets the maze
 * with one more item, up to 4, or clears the scene and shows the end animals, whose completion
 * reports the step done. The back button hides while a path is drawn or an animal walks and fades
 * in 4 seconds after both end.
 */
using System.Collections.Generic;
using UnityEngine;

public class Minigame9Step1 : MonoBehaviour 
{
	public int rounds;
	private int totalItems = 1;
	
	private Maze maze;
	private EndAnimalsScript endscene;
	
	private BackButton backButton;
	private bool animalIsWalking;
	private bool pathDrawEnded = true;
	
	private void PrepareStep()
	{
		maze = GetComponentInChildren<Maze>();
		endscene = GetComponentInChildren<EndAnimalsScript>();
		maze.AddEventListener(gameObject);

		endscene.AddEventListener(gameObject);
		
		backButton = UnityObjectHelper.FindObjectByType<BackButton>();
		if (backButton != null)
		{
			backButton.AddEventListener(gameObject);
			backButton.HideButton();
		}
		
		// At least one round is played even if rounds is zero or less.
		if (rounds <= 0)
		{
			rounds = 1;
		}
		Reset();
	}
	
	private void StartStep()
	{
		AddEventListenerToMazeAnimals();
		StartBackButtonFadeInTimer();
	}
	
	private void AddEventListenerToMazeAnimals()
	{
		List<MazeAnimal> animals = UnityObjectHelper.FindObjectsByTypeAsList<MazeAnimal>();
		
		animals.ForEach(delegate(MazeAnimal animal) {
			animal.AddEventListener(gameObject);
		});
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	private void OnAllItemsFound()
	{
		Invoke("MoveNextRound", 4);
	}
	
	private void OnEndAnimalSceneDone()
	{
		GameStepManager step = UnityObjectHelper.FindObjectByType<GameStepManager>();
		step.StepComplete();
	}
	
	private void CleanScene()
	{
		ItemSelecter[] selecters = GetComponentsInChildren<ItemSelecter>();
		for (int i = 0; i < selecters.Length; i++)
		{
			selecters[i].Reset();
		}
		
		MazeAnimalContainer[] containers = GetComponentsInChildren<MazeAnimalContainer>();
		for (int i = 0; i < containers.Length; i++)
		{
			containers[i].Reset();
		}
	}
	
	private void Reset()
	{
		CleanScene();
		maze.Reset(totalItems);
		AddEventListenerToMazeAnimals();
	}
	
	private void MoveNextRound()
	{
		// Example: rounds 3 plays rounds with 1, 2 and 3 items; the third completion drops rounds
		// to 0 and shows the end scene.
		rounds--;
		
		if (rounds > 0)
		{
			if (totalItems < 4)
			{
				totalItems++;
			}
			StartBackButtonFadeInTimer();
			Reset();
		}
		else
		{
			CleanScene();
			endscene.ShowAnimals();
		}
	}
	
	private void OnDrawPathLineStarted(MazeAnimal animal)
	{
		HideBackButton();
		pathDrawEnded = false;
	}
	
	private void OnDrawPathLineEnded(MazeAnimal animal)
	{
		// While an animal walks, the back button returns when it stops.
		if (!animalIsWalking)
		{
			StartBackButtonFadeInTimer();
		}
		pathDrawEnded = true;
	}
	
	private void OnAnimalStartWalking(MazeAnimal animal)
	{
		animalIsWalking = true;
		HideBackButton();
	}
	
	private void OnAnimalStopWalking(MazeAnimal animal)
	{
		// Restarts the timer only when no path is being drawn, matching the walking check in
		// OnDrawPathLineEnded.
		if (pathDrawEnded)
		{
			StartBackButtonFadeInTimer();
		}
		animalIsWalking = false;
	}
	
	private void HideBackButton()
	{
		if (backButton != null)
		{
			backButton.HideButton();
		}
	}
	
	private void StartBackButtonFadeInTimer()
	{
		if (backButton != null)
		{
			backButton.StartButtonFadeInAfter(4);
		}
	}
}
