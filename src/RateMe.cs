/*
 * Forwards the rating dialog request, with its title and button labels, to AndroidRateMe
 * unchanged.
 */
using UnityEngine;

public class RateMe
{
    public static void askToRate(string appID, string title, string message, string rateButton, string remindMeButton, string cancelButton)
    {
        AndroidRateMe.askToRate(appID, title, message, rateButton, remindMeButton, cancelButton);
    }
}
