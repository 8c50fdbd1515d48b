// Stands in for the AndroidRateMe plug-in: a native dialog asking the player to rate the app,
// with rate, remind-me and cancel buttons. The stand-in records each request in
// Host.ratingDialogs. As the native dialog does, it answers only when a button is chosen
// (Host.ChooseRating): rate opens the app's store page, and every button tells the object named
// "RateMeListener" by UnitySendMessage: OnRateClicked, OnRemindMeClicked or OnCancelClicked with
// an empty string.
using UnityEngine;

public class AndroidRateMe
{
	private const string ListenerObjectName = "RateMeListener";

	// The dialog that is up, waiting for a button: app id, title, message, rate, remind-me and
	// cancel labels; null when none is.
	private static string[] showing;

	/// <summary>Shows the dialog with these texts.</summary>
	public static void askToRate(string appID, string title, string message, string rateButton, string remindMeButton, string cancelButton)
	{
		showing = new string[] { appID, title, message, rateButton, remindMeButton, cancelButton };
		Host.ratingDialogs.Add(showing);
	}

	/// <summary>
	/// The player presses the button with this label: the dialog closes and tells the listener
	/// object. False when no dialog is up or it has no such button. For UnityEngine.Host.
	/// </summary>
	internal static bool Choose(string button)
	{
		if (showing == null)
		{
			return false;
		}
		string method;
		if (button == showing[3])
		{
			method = "OnRateClicked";
		}
		else if (button == showing[4])
		{
			method = "OnRemindMeClicked";
		}
		else if (button == showing[5])
		{
			method = "OnCancelClicked";
		}
		else
		{
			return false;
		}
		string appID = showing[0];
		showing = null;
		if (method == "OnRateClicked")
		{
			Application.OpenURL("market://details?id=" + appID);
		}
		GameObject listener = GameObject.Find(ListenerObjectName);
		if (listener == null)
		{
			Debug.LogError("UnitySendMessage: object " + ListenerObjectName + " not found");
			return true;
		}
		listener.SendMessage(method, string.Empty);
		return true;
	}

	/// <summary>Forgets the dialog, as a fresh start of the app does. For UnityEngine.Host.</summary>
	internal static void Reset()
	{
		showing = null;
	}
}
