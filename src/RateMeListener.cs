/*
 * Handles the three rating dialog buttons, each taking one unused string argument. Every button
 * resets the play counter and first-round flag and clears popShowing. Rate and cancel also set
 * canshowpop to 0, so CheckTimes stops showing the dialog. Preferences are saved before the
 * matching static event is raised, so subscribers such as PopUpBox see the new state.
 */
using System;
using UnityEngine;

public class RateMeListener : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    void OnRemindMeClicked(string dummy)
    {
        ResetMinigamePlayedTimes();
		// Each event is null while nobody is subscribed.
		if (OnRemindMeClickedEvent != null)
        {
            OnRemindMeClickedEvent();
        }

    }

    void OnRateClicked(string dummy)
    {
        DisableRateMe();
        ResetMinigamePlayedTimes();
		if (OnRateClickedEvent != null)
        {
            OnRateClickedEvent();
        }

    }

    void OnCancelClicked(string dummy)
    {
        DisableRateMe();
        ResetMinigamePlayedTimes();
		if (OnCancelClickedEvent != null)
        {
            OnCancelClickedEvent();
        }
    }

    void DisableRateMe()
    {
        PlayerPrefs.SetInt("canshowpop", 0);
        PlayerPrefs.Save();
        Debug.Log("canshowpop:" + PlayerPrefs.GetInt("canshowpop"));
    }

    void ResetMinigamePlayedTimes()
    {
        PlayerPrefs.SetInt("MinigamePlayesTimes", 0);
        PlayerPrefs.SetInt("isfirsttime", 0);
        PlayerPrefs.Save();
        PopUpBox.ResetPopShowing();
        Debug.Log("MinigamePlayesTimes:" + PlayerPrefs.GetInt("MinigamePlayesTimes"));
    }
    //delegate called
    public static event Action OnRemindMeClickedEvent=null;
    public static event Action OnRateClickedEvent=null;
    public static event Action OnCancelClickedEvent = null;
}
