/*
 * On touch release, loads the configured minigame type for the configured big animal type.
 */
using UnityEngine;

public class GameTestButton : MonoBehaviour {
	public MinigameType minigameType;	
	public AnimalType bigAnimalType;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTouchAndRelease( UnityInputDetectorTouch touch )
	{
		AirportLoader.LoadGameForAnimal( minigameType, bigAnimalType );
	}
}
