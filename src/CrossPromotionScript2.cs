/*
 * Fetches the cross-promotion config for this game, parses it into links, PlayerPrefs entries,
 * tracker and rate-me settings and per-language promo texts, then downloads the promoted image.
 * Awake creates the shared text table and calls Init only when a ScreenPromotionScript2 is in the
 * scene. Init builds the request URL for the normal or test server, WaitForXMLData passes the
 * response to ParseXMLData, and ParseXMLData starts WaitForTexture. gameId, pid, uuid, the ack
 * flag and the text table are static, so they are shared by all instances and read by other
 * classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using LitJson;
using UnityEngine;


public class CrossPromotionScript2 : MonoBehaviour {
	
	/// <summary>
	/// Static, so GameStaticSender and GetPromotionalLink read the same id without needing an
	/// instance.
	/// </summary>
	public static int gameId;
	/// <summary>
	/// Chooses the test server for both the config request and the uuid ack.
	/// </summary>
	public bool useTestServer;
	public string urlImage;
	public bool hasLoaded;
	
	private const int textureRedownloadsLimit = 3;
	
	[HideInInspector]
	public string bundleVersion = string.Empty;
	private string urlLink;
	private string urlLinkFullVersion = string.Empty;
	private string mailurl = string.Empty;
	private string facebooklikeurl = string.Empty;
	private string reviewUsLink = string.Empty;
	private string XmlText;
	/// <summary>
	/// Holds the last base URL built by GetRequestUrlString, which GetBaseUrl returns.
	/// </summary>
	private string baseUrl = string.Empty;
	
	private string errorInfo;
	private Texture2D texture;
	
	private static string pid = string.Empty;
	
	private static string uuid;
	private static bool sendAckUuid = true;
	
	/// <summary>
	/// Static and shared across instances; it is created once and only added to, so entries persist
	/// across parses and the first value stored for a key is kept.
	/// </summary>
	private static Dictionary<SystemLanguage, Dictionary<string, string>> textDictionaries;
	
	private bool firstload = true;
	private int textureRedownloads;
	
	private float xmlDataDownloadTime;
	private float textureDownloadTime;
	private int requestTimes = 0;
	
	/// <summary>
	/// The table is created before Init so a dictionary element parsed later has somewhere to go.
	/// Awake runs before Start, so an object that Start destroys as a duplicate has already sent
	/// its request.
	/// </summary>
	private void Awake() {
		
		if (textDictionaries == null) {
			textDictionaries = new Dictionary<SystemLanguage, Dictionary<string, string>>();
		}
		
		if (FindObjectOfType(typeof(ScreenPromotionScript2)) != null) {
			Debug.Log("Init!!!!!");
			Init();
		}
		else {
			Debug.Log ("Not found Auto Play!!");
		}
	}
	
	// Use this for initialization
	void Start () {
		CrossPromotionScript2[] instances = (CrossPromotionScript2[])FindObjectsOfType(typeof(CrossPromotionScript2));
		if (instances.Length <= 1) {
			DontDestroyOnLoad(transform.gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Init() {
		
		bundleVersion = GetVersionFromResources();
		
		// E.g. platform Android and model "Nexus 5" give "android_Nexus 5"; the spaces are
		// stripped only when the request URL is built.
		pid = GetPlatformString() + "_" + SystemInfo.deviceModel;
		
		Debug.Log("model:" + SystemInfo.deviceModel + " name:" + SystemInfo.deviceName);
		
		// The device identifier is used in URLs; a uuid from the server response is written only
		// to PlayerPrefs.
		uuid = SystemInfo.deviceUniqueIdentifier;
		
		Debug.Log("UUID: " + uuid);
		
		string URL;
		if (useTestServer) {
			URL = GetRequestUrlToTestServer(false);
		}
		else {
			URL = GetRequestUrlToNormalServer(false);
		}
		Debug.Log ("URL USED: " + URL);
		
		// texture is null until an image loads, so a request is sent unless one has already
		// succeeded.
		if(texture == null)
		{
			WWW www = new WWW(URL);
			StartCoroutine(WaitForXMLData(www));
		}
	}
	
	void OnApplicationPause() {
		// Note: while it seems weird, this is the actual correct application pause
		// method to use (rather than on application quit, which should never be
		// called on mobile devices, which are closed by other means)
		if (firstload) {
			Debug.Log ("First Load!");
			firstload = false;
		}
		else {
			// Stores whole seconds since startup, which later requests send as sessiontime when
			// the value is non-zero.
			PlayerPrefs.SetFloat ("sessiontime", (int)Time.time);
		}
	}
	
	void OnApplicationQuit() {
		PlayerPrefs.SetFloat ("sessiontime", (int)Time.time);
	}
	
	private string GetRequestUrlToNormalServer(bool isAck) {
		return GetRequestUrlString (false, isAck);
	}
	
	private string GetRequestUrlToTestServer(bool isAck) {
		return GetRequestUrlString (true, isAck);
	}
	
	//Get Request URL
	private string GetRequestUrlString(bool isTestServer, bool isAck) {
		
		// Same parameter order as the other script: gid, pid, lang and version, then uuid, ack and
		// sessiontime when present. The finished URL is escaped as a whole, so a space in the
		// version text becomes %20 while & and = stay as separators.
		string url = string.Empty;
		
		baseUrl = "http://gt.obbetor.com:8080/gameserver/Helper.action?gamePlay";
		if (isTestServer) {
			baseUrl = "http://192.168.0.173:8080/zenletix-client/gameserver/Helper.action?gamePlay";
		}
		string gameid = "&gid=" + gameId;
		string platformid = "&pid=" + pid.Replace(" ", string.Empty);
		string uuid = "&uuid=" + CrossPromotionScript2.uuid;
		string sessiontime = "&sessiontime=" + PlayerPrefs.GetFloat("sessiontime");
		string recentlyLanguage = "&lang=" + Application.systemLanguage.ToString();
		string isAckTag = "&ack=true";
		
		string bundleVersionInfo = "&version=" + bundleVersion;

		
		url = baseUrl + gameid + platformid + recentlyLanguage + bundleVersionInfo;
		
		if (!CrossPromotionScript2.uuid.Equals(string.Empty)) {
			url += uuid;
		}
		
		if (isAck) {
			url += isAckTag;
		}
		
		if (PlayerPrefs.GetFloat("sessiontime") != 0) {
			url += sessiontime;
		}
		
		url = Uri.EscapeUriString(url);
		
		return url;
	}
	
	IEnumerator WaitForXMLData(WWW www) 
	{
		yield return www;
		
		if(www.error == null)
		{
			Debug.Log ("XMLData Downloaded Successfully!");
			xmlDataDownloadTime = Time.time;
			errorInfo = "None";
			Debug.Log ("XMLData Downloaded Time:"+xmlDataDownloadTime);
			// ParseXMLData runs first, so if it throws, XmlText is not updated.
			ParseXMLData(www);
			XmlText = www.text;
			
			Debug.Log ("XML!!!" + XmlText);
			
		} else {
			Debug.Log("WWW Error: " + www.error);
			errorInfo = www.error;
		}    
	}
	
	IEnumerator WaitForTexture(WWW www) 
	{
		yield return www;
		
		if(www.error == null)
		{
			// A response of 2000 bytes or fewer is refetched, up to three more times in total over
			// the object's lifetime.
			if(www.size > 2000)
			{
				Debug.Log ("Texture Downloaded Successfully");
				requestTimes ++;
				textureDownloadTime = Time.time;
				Debug.Log ("Texture Downloaded Time:"+textureDownloadTime);
				texture = new Texture2D(32, 32, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);
				hasLoaded = true;
			}
			else
			{
				if (AssertTextureRedownloadsReached()) {
					Debug.Log ("Texture cannot be redownloaded");
				} else {
					Debug.Log ("Trying to redownload the texture");
					textureRedownloads ++;
					www = new WWW(urlImage);
					StartCoroutine(WaitForTexture(www));
				}
			}
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
	}
	
	private bool AssertTextureRedownloadsReached() {
		bool textureRedownloadedLimitReached = false;
		if (textureRedownloads >= textureRedownloadsLimit) {
			textureRedownloadedLimitReached = true;
		}
		
		return textureRedownloadedLimitReached;
	}
	
	//Get other app download Link
	public string getFullVersionUrl()
	{
		return urlLinkFullVersion;
	}
	
	public string GetPromotionalLink() {
		// Adds its own query to the parsed link, e.g. "L" with gameId 7 and pid "android_Nexus 5"
		// gives "L?gid=7&pid=android_Nexus 5"; here pid keeps its spaces.
		return urlLink + "?gid=" + gameId + "&pid=" + pid;
	}

	public Texture2D GetPromotionalTexture()
	{
		return texture;
	}
	
	//Get Get Review Us Link
	public string GetReviewUsLink()
	{
		return reviewUsLink;
	}
	
	public string GetXmlText()
	{
		return XmlText;
	}
	
	//Get subscribtion link
	public string GetMailLink()
	{
		return mailurl;	
	}

    public string GetFacebooklikeLink()
    {
        return facebooklikeurl;	
    }


	public float GetXmlDownloadTime(){
		return xmlDataDownloadTime;	
	}
	
	public float GetTextureDownloadTime(){
		return textureDownloadTime;
	}

	public string GetConnectionResult(){
		return errorInfo;	
	}

	public int GetValidRequestTime(){
		return requestTimes;
	}
	
	public string GetBaseUrl(){
				return baseUrl;
		}

	/// <summary>
	/// Leaves urlLink, texture, baseUrl, the redownload counter and all static fields unchanged.
	/// </summary>
	public void SetVarToDefault()
	{
		bundleVersion = string.Empty;
		urlImage = string.Empty;
		hasLoaded = false;
		urlLinkFullVersion = string.Empty;
		mailurl = string.Empty;
		facebooklikeurl = string.Empty;
		reviewUsLink = string.Empty;
		XmlText = string.Empty;
		errorInfo = null;
		requestTimes = 0;
	}

	private void ParseXMLData(WWW www)
	{ 
		string xml = www.text;
		Debug.Log ("XML: " + xml);
	
		// Elements are handled by name in the order returned, a repeated name overwrites the
		// earlier value, and unknown names are ignored.
		List<CustomXmlElement> customXmlElements = XmlReaderHelper.ReadElements(xml.Trim());
		
		customXmlElements.ForEach((element) => {
			
			switch (element.Name)
			{
				case "uuid":
					// Only PlayerPrefs receives the server uuid, while the uuid field used in URLs
					// keeps the device identifier.
					PlayerPrefs.SetString("uuid", element.Value);
					SendUuidAck();
					break;
				case "crosspromotion-image":
					urlImage = element.Value;
					break;
				case "crosspromotion-url":
					urlLink = element.Value;
					break;
				case "review":
					reviewUsLink = element.Value;
					Debug.Log ("Review Us Link: " + reviewUsLink);
					PlayerPrefs.SetString("reviewUsLink", reviewUsLink);
					break;
				case "mail":
					mailurl = element.Value;
					Debug.Log ("Mail Link: " + mailurl);
					PlayerPrefs.SetString("subscribeLink", mailurl);
					break;
				case "facebooklike":
					facebooklikeurl = element.Value;
					Debug.Log ("Facebook like Link: " + facebooklikeurl);
					PlayerPrefs.SetString("facebooklike", facebooklikeurl);
					break;
				case "facebooklikeapp":
					Debug.Log ("Facebook like App Link: " + element.Value);
					PlayerPrefs.SetString("facebooklikeapp", element.Value);
					break;
				case "statistics-url":
					string statisticsUrl = element.Value;
					// Passes the tracker URL to MiniGameInfoManager together with this game's
					// static id and pid.
					MiniGameInfoManager.GetInstance().SetMiniGameTrackerInfo(statisticsUrl, gameId, pid);
					break;
			    case "packagename":
					string packagesname = element.Value;
					SetAppIdForRateMe(packagesname);
					break;
				case "dictionary":
					// Parse entries
					ReadLanguageEntries(xml);
					break;
			}
		});
		
		Debug.Log ("UrlImage: " + urlImage);
		Debug.Log ("UrlLink: " + urlLink);
		Debug.Log ("UrlFullVersionLink: " + urlLinkFullVersion);
		
		// The image request uses urlImage as it stands after parsing.
		www = new WWW(urlImage);
		
		StartCoroutine(WaitForTexture(www));
	}
	
	/// <summary>
	/// Groups entries into one table per language. Enum.Parse throws on a language name that is not
	/// a SystemLanguage member, and a key already present for that language keeps its first value,
	/// e.g. (English, moreapps, A) then (English, moreapps, B) leave A.
	/// </summary>
	public void ReadLanguageEntries(string xmlString) {
		List<LanguageEntryElement> entries = XmlReaderHelper.ReadLanguageEntries(xmlString);
		foreach (LanguageEntryElement entry in entries) {
			
			string languageString = entry.Language;
			string key = entry.Key;
			string value = entry.Value;
			
			SystemLanguage language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), languageString);
			
			if (textDictionaries.ContainsKey(language) == false) {
				textDictionaries[language] = new Dictionary<string, string>();
			}
						
			Dictionary<string, string> tempDictionary = textDictionaries[language];
			
			Debug.Log ("Adding promo text: " + key + "," + value );
			
			if (tempDictionary.ContainsKey(key) == false) {
				tempDictionary.Add(key, value);
			}
			
		}
	}
	
	/// <summary>
	/// Guarded by the static flag, so at most one ack goes out per run; the response is not read.
	/// </summary>
	private void SendUuidAck() {
		if (sendAckUuid) {
			Debug.Log("Sending ACK for uuid " + uuid);
			sendAckUuid = false;
			
			string URL;
			if (useTestServer) {
				URL = GetRequestUrlToTestServer(true);
			}
			else {
				URL = GetRequestUrlToNormalServer(true);
			}
			
			WWW www = new WWW(URL);
		}
	}
	
	public static string GetCustomTextForLanguage(SystemLanguage language, string id) {
		
		return textDictionaries[SystemLanguage.English]["moreapps"];
		
	}

	/// <summary>
	/// Forwards the package name from the config to PopUpBox.
	/// </summary>
	private void SetAppIdForRateMe(string id) {
		PopUpBox.SetAppID(id);
	}
		
	private string GetVersionFromResources()
	{
		return PlatformChecker.GetVersion();
	}
	
	/// <summary>
	/// E.g. a platform value named Android becomes "android".
	/// </summary>
	private string GetPlatformString() {
		return PlatformChecker.GetPlatform().ToString().ToLower();
	}
}
