/*
 * Chooses a music clip name from a scene name and remembers the last one chosen. Intro and parents
 * share one track. The airport and every other scene get a base name with a number appended, drawn
 * from Mathf2.BetterRandomInt with the bounds shown.
 */
using UnityEngine;



public class AirportMusicSupplier
{
    private static string lastSupplied = string.Empty;

    public static string SupplyMusicClipForScene(string sceneName)
    {
        string songName = string.Empty;

        switch (sceneName)
        {
            case "intro":
            case "parents":
                songName = "Airport_Intro_Music";
                break;
            case "airport":
                songName = "Airport_BackgroundMusic_Track";
                songName += Mathf2.BetterRandomInt(4, 5);
                break;
            // Any scene not listed above gets one of the minigame tracks.
            default:
                songName = "Airport_MiniGamesMusic_Track";
                songName += Mathf2.BetterRandomInt(2, 3);
                break;
        }

        // Stored on every call, so GetLastSuppliedClipName returns the most recent choice.
        lastSupplied = songName;
        return songName;
    }

    public static string GetLastSuppliedClipName()
    {
        return lastSupplied;
    }
}
