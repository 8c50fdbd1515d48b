/*
 * Opens a Facebook page when the button is released, trying an app link first and falling back to
 * a web link. Start reads both links from PlayerPrefs, and the web link uses a built-in default
 * when its key is empty. On iPhone a coroutine opens the app link, waits a second and opens the
 * web link unless the app paused meanwhile. On Android the launcher's result decides whether the
 * fallback is needed, and in the editors the web link opens directly.
 */
using UnityEngine;
using System.Collections;

public class LikeButton : MonoBehaviour 
{
	private string facebookPageUrlObbeTor = "http://facebook.studio.example";
	private string facebookPageUrl = string.Empty;
	private string facebookPageUrlApp = string.Empty;
	private bool leftApp;
	private bool isOpeningFacebookPage;
	
	void Start ()
	{
		StoreFacebookPageUrl();
		StoreFacebookPageAppUrl();
	}
	
	private void StoreFacebookPageUrl()
	{
		string url = PlayerPrefs.GetString( "facebooklike" );
		if ( url != null && url.Length > 0 )
		{
			facebookPageUrl = url;
		}
		else
		{
			facebookPageUrl = facebookPageUrlObbeTor;
		}
	}
	
	private void StoreFacebookPageAppUrl()
	{
		string url = PlayerPrefs.GetString( "facebooklikeapp" );
		if ( url != null && url.Length > 0 )
		{
			facebookPageUrlApp = url;
		}
	}
	
	void Update () 
	{
	}
	
	private void OnTouchRelease( UnityInputDetectorTouch touch )
	{
		switch( Application.platform )
		{
			case RuntimePlatform.IPhonePlayer:
				// Further releases are ignored while an iPhone attempt is still waiting, so only
				// one fallback can be pending.
				if ( !isOpeningFacebookPage )
				{
					StartCoroutine( OpenFacebookPageOnIPhone() );
				}
				break;
				
			case RuntimePlatform.Android:
				OpenFacebookPageOnAndroid();
				break;
		
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.WindowsEditor:
				Application.OpenURL( facebookPageUrl );
				break;
		}
	}
	
	private IEnumerator OpenFacebookPageOnIPhone()
	{
		isOpeningFacebookPage = true;
		leftApp = false;
		if ( facebookPageUrlApp.Length > 0 )
		{
			Application.OpenURL( facebookPageUrlApp );
		}
		// If the app link opens, the game pauses during this wait and OnApplicationPause sets
		// leftApp. Without an app link, only an unrelated pause can stop the web link from
		// opening.
		yield return new WaitForSeconds( 1.0f );
		if ( leftApp )
		{
			leftApp = false;
		}
		else
		{
			Application.OpenURL( facebookPageUrl );
		}
		isOpeningFacebookPage = false;
	}
	
	/// <summary>
	/// Any pause while an open attempt waits counts as having left the app, which suppresses the
	/// fallback.
	/// </summary>
	private void OnApplicationPause()
	{
		leftApp = true;
	}
	
	private void OpenFacebookPageOnAndroid()
	{
		// When the app link is empty or the launcher reports failure, the web link opens instead.
		bool alreadyLaunched = false;
		if ( facebookPageUrlApp.Length > 0 )
		{
			alreadyLaunched = AndroidFacebookLauncher.OpenUrl( facebookPageUrlApp );
		}
		if ( !alreadyLaunched )
		{
			Application.OpenURL( facebookPageUrl );
		}
	}
}
