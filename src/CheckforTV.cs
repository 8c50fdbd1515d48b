/*
 * Shows a cross-promotion screen fed by the AmazonCrossPromotionScript found in the scene, along
 * with an OnGUI test panel that drives that script. Start turns on the loading animation and arms
 * waitState. Update waits for the script's hasLoaded flag, then puts its custom text and texture
 * on this object's children and marks the screen full, after which the armed animation plays once.
 * The panel's Connect button resets the screen and the script and asks the script to initialise
 * again. The panel also shows the links, timings, connection result and XML text that the script
 * reports.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckforTV : MonoBehaviour
{
	/// <summary>
	/// Tells Update what to do once the screen is loaded; after acting it drops back to None, so
	/// each request starts the animation a single time.
	/// </summary>
	enum WaitState
	{
		None,
		WaitForLoadAndAnimate,
		WaitForLoadAndShowImmediately
	};
	
	/// <summary>
	/// Only LoadImage sets SCREENFULL, and only when a texture came back; SCREENEMPTY makes Update
	/// attempt the load.
	/// </summary>
	enum ScreenState
	{	
  		SCREENEMPTY,
	    SCREENFULL
	};
	
	/// <summary>
	/// Index into the platform buttons built in OnGUI: 0 IOS, 1 Android, 2 Amazon.
	/// </summary>
	private int selGridInt = 0;
	private string editGameId = string.Empty;
	private string editPlatform	 = string.Empty;
	private string editDeviceModel = string.Empty;
	private string editServerIP = string.Empty;
	private string editRequestTimes = string.Empty;
	private string xmlText = string.Empty;
	
	private ScreenState state;
	private WaitState waitState;
	private AmazonCrossPromotionScript crossPromotionScript;
	/// <summary>
	/// Time.time of the last Connect press; the download times shown in the panel are measured from
	/// it, and it is 0 until the first press.
	/// </summary>
	private float startDownloadTime;
	private float xmlDownloadTime;
	private float textureDownloadTime;
	
	void Awake()
	{
		AnimationHelper.SetToPercentage(animation, 100);
	}
	
	void Start()
	{
		state = ScreenState.SCREENEMPTY;
		// Only the first matching object in the scene is used; without one, Update never fills the
		// screen and OnTouch opens nothing.
		crossPromotionScript = (AmazonCrossPromotionScript)FindObjectOfType(typeof(AmazonCrossPromotionScript));

		LoadingAnimation(true);
		// The screen is still empty here, so ShowScreen arms WaitForLoadAndAnimate.
		ShowScreen();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Text and image are loaded on the first frame after the script reports hasLoaded while
		// the screen is empty; Connect empties the screen again so they are reloaded.
		if(crossPromotionScript != null && crossPromotionScript.hasLoaded)
		{
			if(state == ScreenState.SCREENEMPTY)
			{
				LoadCustomText();
				LoadImage();
			}	
		}

		// Once the screen is full, WaitForLoadAndAnimate plays from 0 percent and
		// WaitForLoadAndShowImmediately from 100 percent; both then reset to None so the playback
		// is not restarted each frame.
		if (IsLoaded())
		{
			switch (waitState)
			{
				case WaitState.WaitForLoadAndAnimate:
					AnimationHelper.SetToPercentageAndPlay(this.animation, 0);
					waitState = WaitState.None;
					break;
				
				case WaitState.WaitForLoadAndShowImmediately:
					AnimationHelper.SetToPercentageAndPlay(this.animation, 100);
					waitState = WaitState.None;
					break;
			}
		}
	}
	
	/// <summary>
	/// Receives the OnTouch message that UnityInputDetectorBehaviour sends to a touched object's
	/// listeners, and opens the script's promotional link when the script has a non-empty one.
	/// </summary>
	void OnTouch(UnityInputDetectorTouch t)
	{
		string promotionalLink = string.Empty;
		if (crossPromotionScript !=null)
		{
			promotionalLink = crossPromotionScript.GetPromotionalLink();
		}
		if( promotionalLink!=null && promotionalLink!=string.Empty)
		{
			Debug.Log("Display Link: "+promotionalLink);
			Application.OpenURL(promotionalLink);
		}
		else
		{
			Debug.Log("False!!!");	
		}	
	}

	void OnGUI()
	{
		GUILayout.BeginVertical(GUILayout.Width(Screen.width/3*2));
		GUILayout.BeginHorizontal();			
		GUILayout.BeginVertical();
		GUILayout.Label("Game ID:");
		editGameId = GUILayout.TextField(editGameId);
		GUILayout.Label("Platform:");
		string[] selStrings = new string[] {"IOS","Android","Amazon"};
		selGridInt = GUILayout.SelectionGrid(selGridInt, selStrings, 3);
		// editPlatform is rebuilt on every pass from the chosen prefix and the device model, so
		// Android with model abc gives android_abc; it uses the model from before this pass's text
		// field, so an edit shows up on the next OnGUI call.
		switch(selGridInt)
		{
		case 0:
			editPlatform = "ios_" + editDeviceModel;
			break;
		case 1:
			editPlatform = "android_" + editDeviceModel;
			break;
		case 2:
			editPlatform = "amazon_" + editDeviceModel;
			break;
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.Label("Server IP:");
		editServerIP = GUILayout.TextField(editServerIP); 
		GUILayout.Label("Device Model:");
		editDeviceModel = GUILayout.TextField(editDeviceModel);
		GUILayout.EndVertical();			
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();		
		GUILayout.BeginVertical(GUILayout.Width(100));
		// Undoes what the previous connection set: the animation goes back to 100 percent, the
		// image is hidden, the loader runs and the screen is emptied so Update reloads it. The
		// local timings are cleared before CheckInit sends the new request.
		if(GUILayout.Button("Connect"))
		{
			Debug.Log("Connect to the Server");
			startDownloadTime = Time.time;
			Debug.Log("Start Time:"+ Time.time);
			AnimationHelper.SetToPercentage(this.animation, 100);
			GameObject promotionalImage = GameObject.Find(name + "/PromotionalImage");
			promotionalImage.renderer.enabled = false;
			LoadingAnimation(true);
			state = ScreenState.SCREENEMPTY;
			crossPromotionScript.SetVarToDefault();
			xmlText = string.Empty;
			xmlDownloadTime = 0.0f;
			textureDownloadTime = 0.0f;
			crossPromotionScript.CheckInit(editGameId, editPlatform, editServerIP);
		}
		if(GUILayout.Button("Clear UUID"))
		{
			// The uuid key is kept and holds an empty string; it is not deleted.
			PlayerPrefs.SetString("uuid",string.Empty);
		}
		GUILayout.EndVertical();

		
		GUILayout.BeginVertical(GUILayout.Width(100));
		// Each link button appears only while the script returns a non-empty link for it.
		if(crossPromotionScript != null)
		{
			string mailLink = crossPromotionScript.GetMailLink();
			if(!mailLink.Equals(string.Empty))
			{
				if(GUILayout.Button("Mail"))
				{
					Debug.Log("MailUrl---"+mailLink);
					Application.OpenURL(mailLink);
				}
			}
			string facebooklikeLink = crossPromotionScript.GetFacebooklikeLink();
			if(!facebooklikeLink.Equals(string.Empty))
			{
				if(GUILayout.Button("Facebooklike"))
				{
					Debug.Log("FacebooklikeUrl---"+facebooklikeLink);
					Application.OpenURL(facebooklikeLink);
				}
			}
		}
		GUILayout.EndVertical();

		
		
		GUILayout.BeginVertical(GUILayout.Width(100));
		if(crossPromotionScript != null)
		{
			string reviewUsLink = crossPromotionScript.GetReviewUsLink();
			if(!reviewUsLink.Equals(string.Empty))
			{
				if(GUILayout.Button("Review"))
				{
					Debug.Log("ReviewUrl---"+reviewUsLink);
					Application.OpenURL(reviewUsLink);
				}
			}
			string fullVersionUrl = crossPromotionScript.getFullVersionUrl();
			if(!fullVersionUrl.Equals(string.Empty))
			{
				if(GUILayout.Button("Get Full Version"))
				{
					Debug.Log("FullVersionUrl---"+fullVersionUrl);
					Application.OpenURL(fullVersionUrl);
				}	
			}

		}
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		float sessionTime = PlayerPrefs.GetFloat("sessiontime");
		GUILayout.Label("Last Play Time:");
		// Stored seconds are split into hours, minutes and seconds, so 3725 gives 1H-2M-5S; a
		// missing or zero value shows 0H-0M-0S.
		if(sessionTime!=0.0f)
		{
			string sTime = (int)(sessionTime/3600) + "H-" + (int)(sessionTime%3600/60) + "M-" + (int)(sessionTime%3600%60) + "S";
			GUILayout.Label(sTime);
		}
		else
		{
			GUILayout.Label("0H-0M-0S");
		}
		GUILayout.EndVertical();
		
				
		if(crossPromotionScript != null)
		{
			// A time is shown only when it is later than the last Connect press, so a stamp from
			// before that press stays hidden.
			xmlDownloadTime = crossPromotionScript.GetXmlDownloadTime()-startDownloadTime;
			if (xmlDownloadTime>0.0f)
			{
				GUILayout.BeginVertical();
				GUILayout.Label("Download XmlData Time:");
				GUILayout.Label((int)xmlDownloadTime+"S");
				GUILayout.EndVertical();
			}
			textureDownloadTime = crossPromotionScript.GetTextureDownloadTime()-startDownloadTime;
			if(textureDownloadTime>0.0f)
			{
				GUILayout.BeginVertical();
				GUILayout.Label("Download Texture Time:");
				GUILayout.Label((int)textureDownloadTime+"S");
				GUILayout.EndVertical();
			}
		}
		GUILayout.BeginVertical();
		GUILayout.Label("Connetion Result:");
		if(crossPromotionScript.GetConnectionResult() == "None")
		{
			GUILayout.Label("Successful!");
		}
		else
		{
			GUILayout.Label(crossPromotionScript.GetConnectionResult());
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		
		GUILayout.BeginHorizontal();
		editRequestTimes = GUILayout.TextField(editRequestTimes);

		// One click resets the script and then calls CheckInit the entered number of times in a
		// row; the label beside the button shows the count the script reports as valid.
		if(GUILayout.Button("Requst Server"))
		{
			crossPromotionScript.SetVarToDefault();
			// Text that is not a number, including an empty field, counts as zero. A count of zero
			// or less sends no request.
			int times;
			int.TryParse(editRequestTimes, out times);
			for(int count=1;count<=times;count++)
			{
				crossPromotionScript.CheckInit(editGameId, editPlatform, editServerIP);
			}
		}
		GUILayout.Label(crossPromotionScript.GetValidRequestTime() + " Times Valid Requests!");
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		if(crossPromotionScript != null)
		{
			xmlText = crossPromotionScript.GetXmlText();
		}
		if (!xmlText.Equals(string.Empty))
		{
			GUILayout.TextArea(xmlText.Trim());
		}

	}

	/// <summary>
	/// The loader sprite is looked up by hierarchy path on every call. Turning it off only hides
	/// the renderer and does not stop the sprite's animation.
	/// </summary>
	void LoadingAnimation(bool turnOn)
	{
		GameObject loadingImage = GameObject.Find(name + "/LoadingImage");
		if (turnOn)
		{
			Debug.Log("PlayAnimation");
			loadingImage.renderer.enabled = true;
			loadingImage.GetComponent<tk2dAnimatedSprite>().Play();
		}
		else
		{
			Debug.Log("StopAnimation");
			loadingImage.renderer.enabled = false;
		}
	}
	
	void LoadCustomText()
	{
		// A null or empty text leaves the existing text meshes unchanged.
		string customText = crossPromotionScript.GetCustomTextForLanguage(Application.systemLanguage);
		if (customText != null && customText.Length > 0)
		{
			// Every tk2dTextMesh on this object and its active children gets the same text, with
			// Commit after each change so the new text takes effect.
			List<tk2dTextMesh> list = new List<tk2dTextMesh>(GetComponentsInChildren<tk2dTextMesh>());
			foreach (tk2dTextMesh textMesh in list)
			{
				textMesh.text = customText;
				textMesh.Commit();
			}
		}
	}
	
	void LoadImage()
	{
	    // With a texture, the texture goes onto the PromotionalImage child, the loader is hidden,
	    // the image is shown and the screen is marked full; without one, the whole object is
	    // destroyed.
	    Texture2D downloadedTexture = crossPromotionScript.GetPromotionalTexture();
		if (downloadedTexture!=null)
		{
			GameObject promotionalImage = GameObject.Find(name + "/PromotionalImage");
			Debug.Log(promotionalImage);
			if (promotionalImage != null)
			{
				// The shared material is changed, so every renderer that uses that material also
				// shows the new texture.
				promotionalImage.renderer.sharedMaterial.mainTexture = downloadedTexture;
			}
			LoadingAnimation(false);
			promotionalImage.renderer.enabled = true;
			state = ScreenState.SCREENFULL;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public void PlayScreenAnimation()
	{
		waitState = WaitState.WaitForLoadAndAnimate;
	}

	public bool IsLoaded()
	{
		return state == ScreenState.SCREENFULL;
	}

	/// <summary>
	/// If the screen is already loaded, the next Update shows it at 100 percent; otherwise the
	/// animation from 0 percent waits until loading finishes.
	/// </summary>
	public void ShowScreen()
	{
		if (IsLoaded())
		{
			waitState = WaitState.WaitForLoadAndShowImmediately;
		}
		else
		{
			waitState = WaitState.WaitForLoadAndAnimate;
		}
	}

 
}
