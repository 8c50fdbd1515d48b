/*
 * Opens a URL on Android by wrapping it in a VIEW intent and starting it from the current Unity
 * activity, but only when the package manager reports at least one activity that can handle that
 * intent. OpenUrl returns false on any other platform and when no handler exists, so a caller can
 * fall back to another way of opening the link.
 */
using UnityEngine;

public class AndroidFacebookLauncher  {
	
	public static bool OpenUrl(string url) {

		bool success = false;

		if (Application.platform == RuntimePlatform.Android) {
			success = StartViewForFacebookAppUrl(url);
		}
		return success;
	}
	 
	static bool StartViewForFacebookAppUrl(string url) {
		bool success = false;

		AndroidJavaObject uriObject = CreateUriFromUriString(url);
		AndroidJavaObject intentObject = GetViewForData(uriObject);
		AndroidJavaObject currentActivity = GetUnityPlayerActivity();
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		int intentActivitiesSize = GetIntentActivitiesSize(packageManager, intentObject);
		// queryIntentActivities is checked first so startActivity runs only when some app can
		// resolve the intent; with zero matches nothing is launched and false is returned.
		if (intentActivitiesSize > 0) {
			currentActivity.Call("startActivity", intentObject);
			success = true;
		} 
		return success;
	} 

	static int GetIntentActivitiesSize(AndroidJavaObject packageManager, AndroidJavaObject intentObject){
		AndroidJavaObject list = packageManager.Call<AndroidJavaObject>("queryIntentActivities", intentObject, 0);
		int intentActivitiesSize = list.Call<int>("size");
		return intentActivitiesSize;
	}

	static AndroidJavaObject CreateUriFromUriString(string uriString){
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", uriString);
		return uriObject;
	}

	static AndroidJavaObject GetViewForData(AndroidJavaObject data){
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", data);
		return intentObject;
	}
	
	static AndroidJavaObject GetUnityPlayerActivity(){
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		return currentActivity;
	}
	

}
