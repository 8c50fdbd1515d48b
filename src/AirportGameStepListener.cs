/*
 * Handles the step manager's completion message: it counts one more finished minigame, then goes
 * back to the airport.
 */
using UnityEngine;

public class AirportGameStepListener : MonoBehaviour
{
    void OnStepsCompleted()
    {
        AirportManager manager = AirportManager.GetManager();
        manager.IncreaseAmountOfCompletedMinigames();
        AirportLoader.OnMiniGameFinished();
    }
}
