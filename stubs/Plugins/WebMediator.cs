// Stands in for the WebMediator plug-in: a native web view shown over the game. Install makes
// its keeper object; the pages asked for and whether the view is shown go to Host (webViewUrls,
// webViewShown). The native view itself (pixels, margins) is the device's and left out.
using UnityEngine;

public class WebMediator : MonoBehaviour
{
	private static WebMediator instance;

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
		Host.webViewUrls.Add(url);
	}

	public static void Show()
	{
		Host.webViewShown = true;
	}

	public static void Hide()
	{
		Host.webViewShown = false;
	}
}
