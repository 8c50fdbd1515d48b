/*
 * Base for airport minigame objects: it stores the minigame type and big-animal settings and lets
 * subclasses forward touches as a message Airport handles.
 */
using UnityEngine;

public class AirportBaseMinigame : DispatchingMonoBehaviour
{   
    public MinigameType minigameType;
    public bool usesBigAnimal;
    public AnimalType minigameBigAnimalType;

	protected void OnAirportMinigameToucheAndRelease( AirportBaseMinigame airportMinigame )
	{
		DispatchMessage("OnAirportMinigameTouchAndRelease", airportMinigame);
	} 
    
    public virtual void OnAirportMinigameLaunching()
    {
        
    }
}
