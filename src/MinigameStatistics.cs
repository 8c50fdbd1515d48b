/*
 * Tracks one minigame session at a time. TryBeginStatistics starts a record in MiniGameInfoManager
 * for scenes named as minigames. Cancelling or completing reports to the same manager and clears
 * currentScene, so the same scene can be started again.
 */
using UnityEngine;

#region MinigameStatistics
public class MinigameStatistics
{
	string currentScene;
	private static MinigameStatistics instance = null;
	
	public static MinigameStatistics GetInstance()
	{
		if(instance == null) 
		{
			instance = new MinigameStatistics();
		}	
		return instance;
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
	}
		
	
	public void OnBackButtonPressed()
	{
		OnMinigameCancelled();
	}
	
	public void TryBeginStatistics(string currentLoadingScene)
	{
		if( IsMinigame(currentLoadingScene) )
		{
			OnMinigameStarted(currentLoadingScene);
		}
	}
	
	public bool IsMinigame(string scene)
	{
		bool result = false;
		// Case-insensitive substring test, so any scene name containing "minigame" counts; a null
		// name throws.
		if( scene.ToLower().Contains("minigame") )
		{
			result = true;
		}
		return result;
	}
	
	private void OnMinigameStarted(string loadingScene)
	{
		// Ignores a second start for the scene already being recorded, so only one OnGameStart is
		// sent until it is cancelled or completed.
		if(loadingScene != currentScene)
		{
			Debug.Log ("******************" + loadingScene + " record started");
			currentScene = loadingScene;
			MiniGameInfoManager.GetInstance().OnGameStart(loadingScene);
		}
	}
	
	private void OnMinigameCancelled()
	{
		Debug.Log ("******************" + currentScene + " record cancelled");
		MiniGameInfoManager.GetInstance().OnGameCancelled();
		currentScene = string.Empty;
	}
	
	public void OnMinigameCompleted()
	{
		Debug.Log ("******************" + currentScene + " record finished");
		MiniGameInfoManager.GetInstance().OnGameFinished();
		currentScene = string.Empty;
	}
}
#endregion
