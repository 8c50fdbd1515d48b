// Stands in for the AndroidRateMe plug-in: a native dialog asking the player to rate the app,
// with rate, remind-me and cancel buttons. The stand-in records the request. As the native
// dialog does, it answers only when a button is chosen, by UnitySendMessage to the object named
// "RateMeListener": OnRateClicked, OnRemindMeClicked or OnCancelClicked with an empty string.
using UnityEngine;

public class AndroidRateMe
{
	private const string ListenerObjectName = "RateMeListener";

	/// <summary>Whether the dialog is up, waiting for a button.</summary>
	public static bool IsShowing { get; private set; }
	public static string AppID { get; private set; }
	public static string Title { get; private set; }
	public static string Message { get; private set; }
	public static string RateButton { get; private set; }
	public static string RemindMeButton { get; private set; }
	public static string CancelButton { get; private set; }

	/// <summary>Shows the dialog with these texts.</summary>
	public static void askToRate(string appID, string title, string message, string rateButton, string remindMeButton, string cancelButton)
	{
		AppID = appID;
		Title = title;
		Message = message;
		RateButton = rateButton;
		RemindMeButton = remindMeButton;
		CancelButton = cancelButton;
		IsShowing = true;
	}

	/// <summary>
	/// The player presses the button with this label: the dialog closes and tells the listener
	/// object. False when no dialog is up or it has no such button. For UnityEngine.Host.
	/// </summary>
	internal static bool Choose(string button)
	{
		if (!IsShowing)
		{
			return false;
		}
		string method;
		if (button == RateButton)
		{
			method = "OnRateClicked";
		}
		else if (button == RemindMeButton)
		{
			method = "OnRemindMeClicked";
		}
		else if (button == CancelButton)
		{
			method = "OnCancelClicked";
		}
		else
		{
			return false;
		}
		IsShowing = false;
		GameObject listener = GameObject.Find(ListenerObjectName);
		if (listener == null)
		{
			Debug.LogError("UnitySendMessage: object " + ListenerObjectName + " not found");
			return true;
		}
		listener.SendMessage(method, string.Empty);
		return true;
	}

	/// <summary>Forgets the request, as a fresh start of the app does. For UnityEngine.Host.</summary>
	internal static void Reset()
	{
		IsShowing = false;
		AppID = null;
		Title = null;
		Message = null;
		RateButton = null;
		RemindMeButton = null;
		CancelButton = null;
	}
}
