// Stands in for the WebMediator plug-in: a native web view shown over the game. Install makes
// its keeper object; the stand-in records the page asked for and whether the view is shown.
// The native view itself (pixels, margins) is the device's and left out.
using UnityEngine;

public class WebMediator : MonoBehaviour
{
	private static WebMediator instance;

	private string lastRequestedUrl;
	private bool visibility;

	/// <summary>The page last asked for, or null before Install.</summary>
	public static string LastRequestedUrl
	{
		get { return (instance != null) ? instance.lastRequestedUrl : null; }
	}

	/// <summary>Whether the web view is shown.</summary>
	public static bool IsVisible()
	{
		return instance != null && instance.visibility;
	}

	/// <summary>Makes the keeper object, which lasts across scene loads; once.</summary>
	public static void Install()
	{
		if (instance == null)
		{
			GameObject master = new GameObject("WebMediator");
			DontDestroyOnLoad(master);
			instance = master.AddComponent<WebMediator>();
		}
	}

	/// <summary>Insets the native view from the screen edges, in pixels (device only).</summary>
	public static void SetMargin(int left, int top, int right, int bottom)
	{
	}

	public static void LoadUrl(string url)
	{
		instance.lastRequestedUrl = url;
	}

	public static void Show()
	{
		instance.visibility = true;
	}

	public static void Hide()
	{
		instance.visibility = false;
	}
}
