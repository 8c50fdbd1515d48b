using UnityEngine;

public class ReviewUsButton : MonoBehaviour 
{
	public string reviewUsLink = string.Empty;
	
	void Start()
	{
		// A link stored in PlayerPrefs replaces the inspector value entirely.
		if ( PlayerPrefs.HasKey( "reviewUsLink" ) )
		{
			this.reviewUsLink = PlayerPrefs.GetString( "reviewUsLink" ); 
		}
		else if ( this.reviewUsLink != string.Empty )
		{
			// Otherwise appends a query to the inspector link, when one is set, for example
			// "?pid=<platform>_<model>&gid=<gameId>".
			string platform = PlatformChecker.GetPlatform().ToString().ToLower();
			string model = SystemInfo.deviceModel;
			
			// No link set from CPS - use default link
			this.reviewUsLink += "?pid=" + platform + "_" + model + "&gid=" + CrossPromotionScript2.gameId;
		}
	}
	
	void Update () 
	{
	}
	
	private void OnTouchRelease( UnityInputDetectorTouch touch )
	{
		// No link means the button does nothing.
		if ( this.reviewUsLink != string.Empty )
		{
			Application.OpenURL( this.reviewUsLink );
		}
	}
}
