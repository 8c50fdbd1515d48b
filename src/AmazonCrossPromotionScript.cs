/*
 * Downloads a cross-promotion configuration as XML from a game server, then downloads the promoted
 * app's image and exposes the parsed links, texture and status through getters. Awake calls Init
 * only when a ScreenPromotionScript is in the scene. Init, or CheckInit with a caller-given
 * server, builds a query URL from game id, platform id, language, bundle version, stored uuid and
 * last session time. WaitForXMLData hands the response to ParseXMLData, which fills links,
 * PlayerPrefs entries and per-language text and then starts WaitForTexture, which refetches short
 * responses a limited number of times. The uuid and the ack flag are static and shared by every
 * instance, while session time goes to PlayerPrefs on pause and quit and is read back into later
 * request URLs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;

public class AmazonCrossPromotionScript : MonoBehaviour {

	/// <summary>
	/// Sent as the gid query parameter on every config request built by GetRequestUrlString.
	/// </summary>
	public int gameId;
	public string urlImage;
	/// <summary>
	/// Set true once a texture larger than 2000 bytes has been loaded; only SetVarToDefault clears
	/// it.
	/// </summary>
	public bool hasLoaded;

	/// <summary>
	/// Number of extra attempts after the first texture download; with 3, a short image is fetched
	/// at most four times.
	/// </summary>
	private const int textureRedownloadsLimit = 3;
	
	[HideInInspector]
	public string bundleVersion = string.Empty;
	private string urlLink;
	private string urlLinkFullVersion = string.Empty;
	private string mailurl = string.Empty;
	private string facebooklikeurl = string.Empty;
	private string reviewUsLink = string.Empty;
	/// <summary>
	/// Raw text of the last successfully downloaded config, kept after parsing for GetXmlText.
	/// </summary>
	private string XmlText = string.Empty;
	/// <summary>
	/// null until a config response arrives, then "None" on success or the WWW error text on
	/// failure.
	/// </summary>
	private string errorInfo;
	private Texture2D texture;

	/// <summary>
	/// True when a Resources text asset named amazon exists; it switches both the pid prefix and
	/// the version file name.
	/// </summary>
	private bool amazonAppStoreOverride;
	
	private static string pid = string.Empty;
	
	/// <summary>
	/// Static and shared by all instances; an empty value makes the request URL leave the uuid
	/// parameter out.
	/// </summary>
	private static string uuid;
	/// <summary>
	/// Static, so the uuid ack is sent at most once per application run, however many instances
	/// parse a uuid.
	/// </summary>
	private static bool sendAckUuid = true;
	
	/// <summary>
	/// Per-language text from the config's dictionary node; replaced as a whole on each parse that
	/// contains one.
	/// </summary>
	private Dictionary<SystemLanguage, string> customTextDisctionary = new Dictionary<SystemLanguage, string>();
	
	/// <summary>
	/// Makes OnApplicationPause skip storing session time on its first call.
	/// </summary>
	private bool firstload = true;
	/// <summary>
	/// Counts refetches of short texture responses; SetVarToDefault does not reset it, so the limit
	/// covers the object's whole lifetime.
	/// </summary>
	private int textureRedownloads;
	
	private float xmlDataDownloadTime;
	private float textureDownloadTime;
	/// <summary>
	/// Number of texture downloads that passed the size check, read through GetValidRequestTime.
	/// </summary>
	private int requestTimes = 0;
	
	/// <summary>
	/// Keeps this object across scene loads when at most one CrossPromotionScript exists in the
	/// scene, otherwise destroys it.
	/// </summary>
	void Start () {
		CrossPromotionScript[] instances = (CrossPromotionScript[])FindObjectsOfType(typeof(CrossPromotionScript));
		if (instances.Length <= 1) {
			DontDestroyOnLoad(transform.gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}
	
	
	/// <summary>
	/// Awake runs before Start, so the config request is already sent here even for an object that
	/// Start then destroys.
	/// </summary>
	void Awake() {
		
		if (FindObjectOfType(typeof(ScreenPromotionScript)) != null) {
			Debug.Log("Init!!!!!");
			Init();
		}
		else {
			Debug.Log ("Not found Auto Play!!");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Init() {
		
		// Must be set before GetVersionFromResources, because GetVersionFileName reads this flag
		// to choose the version file.
		amazonAppStoreOverride = (Resources.Load("amazon") as TextAsset) != null;
		
		bundleVersion = GetVersionFromResources();
		
		pid = string.Empty;
		
		// On iPhone pid stays empty, so the URL carries an empty pid; on Android it is "android_"
		// plus the model, e.g. "android_Nexus 5".
		switch(Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:	
				break;
			case RuntimePlatform.Android:
				pid = "android_" + SystemInfo.deviceModel;
				break;
				
		}

		Debug.Log("model:" + SystemInfo.deviceModel + " name:" + SystemInfo.deviceName);
		
		// GetString returns an empty string when no uuid has been stored yet, so the first request
		// goes out without a uuid parameter.
		uuid = PlayerPrefs.GetString("uuid");
		
		Debug.Log("UUID: " + uuid);

		// Applied after the platform switch so the amazon prefix replaces the platform one on any
		// platform.
		if (amazonAppStoreOverride) {
			pid = "amazon_" + SystemInfo.deviceModel;
		}
		
		string URL = GetRequestUrlToNormalServer(false);
		
		
		Debug.Log ("URL USED: " + URL);
		// texture stays null until a texture download succeeds, so a later Init after a loaded
		// image sends no new request.
		if(texture == null)
		{
			WWW www = new WWW(URL);
			StartCoroutine(WaitForXMLData(www));
		}
	}
	
	/// <summary>
	/// The first call is skipped; later calls store the whole seconds since startup, e.g. a
	/// Time.time of 125.7 is stored as 125.
	/// </summary>
	void OnApplicationPause() {
		// Note: while it seems weird, this is the actual correct application pause
		// method to use (rather than on application quit, which should never be
		// called on mobile devices, which are closed by other means)
		if (firstload) {
			Debug.Log ("First Load!");
			firstload = false;
		}
		else {
			PlayerPrefs.SetFloat ("sessiontime", (int)Time.time);
		}
	}
	
	void OnApplicationQuit() {
		// Same truncation as on pause; the value is read back as the sessiontime parameter on the
		// next request.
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
		
		// Parameters go in a fixed order: gid, pid, lang and version, then uuid when it is
		// non-empty, ack when isAck is set, and sessiontime when it is non-zero. E.g. gameId 5,
		// pid "android_Nexus 5", English, version "1.0", uuid "abc", no ack and session time 90
		// give "&gid=5&pid=android_Nexus5&lang=English&version=1.0&uuid=abc&sessiontime=90".
		string url = string.Empty;
		
		string baseUrl = "http://gt.obbetor.com:8080/gameserver/Helper.action?gamePlay";
		if (isTestServer) {
			baseUrl = "http://192.168.0.88:8080/gameserver/Helper.action?gamePlay";
		}
		string gameid = "&gid=" + gameId;
		// Spaces in the device model are removed so the pid does not break the query string.
		string platformid = "&pid=" + pid.Replace(" ", string.Empty);
		// This local shadows the static uuid field, which is why the field is read through the
		// class name below.
		string uuid = "&uuid=" + AmazonCrossPromotionScript.uuid;
		string sessiontime = "&sessiontime=" + PlayerPrefs.GetFloat("sessiontime");
		string recentlyLanguage = "&lang=" + Application.systemLanguage.ToString();
		string isAckTag = "&ack=true";

		string bundleVersionInfo = "&version=" + bundleVersion;

		
		url = baseUrl + gameid + platformid + recentlyLanguage + bundleVersionInfo;
		
		if (!AmazonCrossPromotionScript.uuid.Equals(string.Empty)) {
			url += uuid;
		}

		if (isAck) {
			url += isAckTag;	
		}
		
		// A stored 0, which is also what GetFloat returns for a missing key, leaves the parameter
		// out.
		if (PlayerPrefs.GetFloat("sessiontime") != 0) {
			url += sessiontime;
		}
		
		return url;
	}

	/// <summary>
	/// Requests the config from a caller-given server root, e.g. sIp "S" becomes
	/// "S/gameserver/Helper.action?gamePlay" before the parameters are added. Clearing texture
	/// first makes the check below pass, so a request is always sent and GetPromotionalTexture
	/// returns null until the new image loads.
	/// </summary>
	public void CheckInit(string gId, string pId, string sIp){
		texture = null;
		
		bundleVersion = GetVersionFromResources();

		uuid = PlayerPrefs.GetString("uuid");

		Debug.Log("UUID: " + uuid);

		sIp = sIp + "/gameserver/Helper.action?gamePlay";
		string URL = GetRequestUrl (gId, pId, sIp);
		
		
		Debug.Log ("URL USED: " + URL);
		if(texture == null)
		{
			WWW www = new WWW(URL);
			StartCoroutine(WaitForXMLData(www));
		}
	}

	/// <summary>
	/// Same parameter order as GetRequestUrlString but with caller-given ids, and it never adds the
	/// ack flag.
	/// </summary>
	private string GetRequestUrl(string gId, string pId, string sIp) {
		
		string url = string.Empty;
		
		string baseUrl = sIp;
		string gameid = "&gid=" + gId;
		string platformid = "&pid=" + pId.Replace(" ", string.Empty);
		string uuid = "&uuid=" + AmazonCrossPromotionScript.uuid;
		string sessiontime = "&sessiontime=" + PlayerPrefs.GetFloat("sessiontime");
		string recentlyLanguage = "&lang=" + Application.systemLanguage.ToString();
		string isAckTag = "&ack=true";
		
		string bundleVersionInfo = "&version=" + bundleVersion;
		
		
		url = baseUrl + gameid + platformid + recentlyLanguage + bundleVersionInfo;
		
		if (!AmazonCrossPromotionScript.uuid.Equals(string.Empty)) {
			url += uuid;
		}

		if (PlayerPrefs.GetFloat("sessiontime") != 0) {
			url += sessiontime;
		}
		
		return url;
	}

	
	IEnumerator WaitForXMLData(WWW www) 
	{
		// Suspends until the request has finished, whether it succeeded or failed.
		yield return www;
		
		if(www.error == null)
		{
			Debug.Log ("XMLData Downloaded Successfully!");
			xmlDataDownloadTime = Time.time;
			errorInfo = "None";
			Debug.Log ("XMLData Downloaded Time:"+xmlDataDownloadTime);
			// ParseXMLData runs before XmlText is stored, so if parsing throws, the coroutine
			// stops and XmlText keeps its previous value.
			ParseXMLData(www);
			XmlText = www.text;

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
			// A response of 2000 bytes or fewer counts as a failed image and is fetched again from
			// urlImage.
			if(www.size > 2000)
			{
				Debug.Log ("Texture Downloaded Successfully");
				requestTimes ++;
				textureDownloadTime = Time.time;
				Debug.Log ("Texture Downloaded Time:"+textureDownloadTime);
				// LoadImageIntoTexture resizes this 32x32 placeholder to the size of the
				// downloaded image.
				texture = new Texture2D(32, 32, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);
				hasLoaded = true;
			}
			else
			{
				// Retries happen while the counter is 0, 1 and 2, so after three refetches the
				// short response is kept unused.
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
			// Network errors end the coroutine without a retry, and texture stays as it was.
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
		return urlLink;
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

	/// <summary>
	/// Lets callers tell a pending request (null) from a success ("None") or a failure (the error
	/// text).
	/// </summary>
	public string GetConnectionResult(){
		return errorInfo;	
	}

	public int GetValidRequestTime(){
		return requestTimes;
	}

	/// <summary>
	/// Clears parsed and status fields; urlLink, texture, the redownload counter, pid, uuid and the
	/// custom text are left as they are.
	/// </summary>
	public void SetVarToDefault()
	{
		bundleVersion = string.Empty;
		urlImage = string.Empty;
		hasLoaded = false;
		amazonAppStoreOverride = false;
		urlLinkFullVersion = string.Empty;
		mailurl = string.Empty;
		facebooklikeurl = string.Empty;
		reviewUsLink = string.Empty;
		XmlText = string.Empty;
		errorInfo = null;
		requestTimes = 0;
	}

	/// <summary>
	/// Only a top-level games element is read, and within it a later child with the same name
	/// overwrites an earlier one, so the last game, gameself and link nodes win.
	/// </summary>
	private void ParseXMLData(WWW www)
	{ 
		string xml = www.text;
		Debug.Log ("XML: " + xml);
		
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, LoadXml does not fetch external DTDs or entities that the document
		// refers to.
		xmlDocument.XmlResolver = null;
		// Trim removes leading whitespace, which LoadXml rejects before an XML declaration;
		// malformed XML throws here and stops the calling coroutine.
		xmlDocument.LoadXml (xml.Trim ());
		
		XmlNode gamesNode = null;
		XmlNode gameNode = null;		
		XmlNode gameselfNode = null;
		
		for (int i = 0; i < xmlDocument.ChildNodes.Count; i++) {
			if(xmlDocument.ChildNodes[i].Name == "games")
				gamesNode = xmlDocument.ChildNodes[i];
		}
		
		if (gamesNode != null) {
			for(int i = 0; i < gamesNode.ChildNodes.Count; i++)
			{
					if(gamesNode.ChildNodes[i].Name == "game")
						gameNode = gamesNode.ChildNodes[i];
					if(gamesNode.ChildNodes[i].Name == "gameself")
						gameselfNode = gamesNode.ChildNodes[i];
					// The server-assigned uuid goes into the static field and PlayerPrefs so later
					// requests carry it, and then it is acknowledged.
					if(gamesNode.ChildNodes[i].Name == "uuid"){
						uuid = gamesNode.ChildNodes[i].InnerText;
						PlayerPrefs.SetString("uuid",uuid);
						SendUuidAck();
					}
					if(gamesNode.ChildNodes[i].Name == "review"){
						Debug.Log ("Review Us Link: " + gamesNode.ChildNodes[i].InnerText);
						PlayerPrefs.SetString("reviewUsLink",gamesNode.ChildNodes[i].InnerText);
						reviewUsLink = gamesNode.ChildNodes[i].InnerText;
					}
					if(gamesNode.ChildNodes[i].Name == "mail"){
						Debug.Log ("Mail Link: " + gamesNode.ChildNodes[i].InnerText);
						PlayerPrefs.SetString("subscribeLink",gamesNode.ChildNodes[i].InnerText);
						mailurl = gamesNode.ChildNodes[i].InnerText;
					}
                    if(gamesNode.ChildNodes[i].Name == "facebooklike"){
                        Debug.Log ("Facebook like Link: " + gamesNode.ChildNodes[i].InnerText);
                        PlayerPrefs.SetString("facebooklike",gamesNode.ChildNodes[i].InnerText);
                        facebooklikeurl = gamesNode.ChildNodes[i].InnerText;
                    }
                    if(gamesNode.ChildNodes[i].Name == "facebooklikeapp"){
                        Debug.Log ("Facebook like App Link: " + gamesNode.ChildNodes[i].InnerText);
                        PlayerPrefs.SetString("facebooklikeapp",gamesNode.ChildNodes[i].InnerText);
                    }
                    // The parsed table replaces the previous custom text entirely.
                    if (gamesNode.ChildNodes[i].Name == "dictionary") {
						XmlNode dictionary = gamesNode.ChildNodes[i];
						customTextDisctionary = GetCustomTextDictionary(dictionary);
					}
			}	
		}
		
		if(gameNode != null)
		{
			for(int i = 0; i < gameNode.ChildNodes.Count; i++)
			{
				if(gameNode.ChildNodes[i].Name == "iconUrl")
					urlImage = gameNode.ChildNodes[i].InnerText;
				if(gameNode.ChildNodes[i].Name == "url")
					urlLink = gameNode.ChildNodes[i].InnerText;
			}
		}
		
		if(gameselfNode != null)
		{
			for(int i = 0; i < gameselfNode.ChildNodes.Count; i++)
			{
				if (gameselfNode.ChildNodes[i].Name == "url")
					urlLinkFullVersion = gameselfNode.ChildNodes[i].InnerText;
			}
		}
		
		Debug.Log ("UrlImage: " + urlImage);
		Debug.Log ("UrlLink: " + urlLink);
		Debug.Log ("UrlFullVersionLink: " + urlLinkFullVersion);
		
		
		
		// The texture request uses whatever urlImage holds after parsing, which is the earlier
		// value when the config has no iconUrl.
		www = new WWW(urlImage);
		
		StartCoroutine(WaitForTexture(www));
	}
	
	/// <summary>
	/// WWW starts its request when it is constructed; the ack response is never awaited or read.
	/// </summary>
	private void SendUuidAck() {
		if (sendAckUuid) {
			Debug.Log("Sending ACK for uuid " + uuid);
			sendAckUuid = false;
			
			string URL = GetRequestUrlToNormalServer(true);
			
			WWW www = new WWW(URL);
		}
	}
	
	/// <summary>
	/// Each child is read by position as language, key and value. A child with fewer than three
	/// children throws, Enum.Parse throws on a name that is not a SystemLanguage member, and a
	/// repeated language makes Add throw.
	/// </summary>
	private Dictionary<SystemLanguage, string> GetCustomTextDictionary(XmlNode xmlDictionary) {
		
		Dictionary<SystemLanguage, string> newDictionary = new Dictionary<SystemLanguage, string>();
		
		if (xmlDictionary.HasChildNodes) {
			
			XmlNodeList nodes = xmlDictionary.ChildNodes;
	
			foreach (XmlNode node in nodes) {
				string language = node.ChildNodes[0].InnerText; 
				string key = node.ChildNodes[1].InnerText;
				string value = node.ChildNodes[2].InnerText;
				SystemLanguage systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
				newDictionary.Add(systemLanguage, value);
			}
		}
		
		
		return newDictionary;
	}
	
	public string GetCustomTextForLanguage(SystemLanguage language) {
		
		string text = string.Empty;

		// The ContainsKey check keeps the empty default for a missing language, since TryGetValue
		// alone would set text to null.
		if (customTextDisctionary.ContainsKey(language)) {
			customTextDisctionary.TryGetValue(language, out text);
		}
		
		return text;
	}
	
	private string GetVersionFromResources() {
		
		
		string versionFileName = GetVersionFileName ();
		
		string bundleVersion = GetVersionString (versionFileName);
		Debug.Log ("Bundle version: " + bundleVersion);
		
		return bundleVersion;
		
	}
	
	/// <summary>
	/// The amazon name is used whenever the override flag is set, and also on platforms other than
	/// iPhone and Android.
	/// </summary>
	private string GetVersionFileName() {
		string versionFileName = "amazon";
		if (amazonAppStoreOverride == false) {
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				versionFileName = "iosversion";
				break;
			case RuntimePlatform.Android:
				versionFileName = "androidversion";
				break;
			}
		}
		
		return versionFileName;
	}
	
	/// <summary>
	/// Returns an empty string when the resource is missing, which gives an empty version
	/// parameter.
	/// </summary>
	private string GetVersionString(string versionFileName) {
		string versionString = string.Empty;
		TextAsset versionFile = Resources.Load(versionFileName) as TextAsset;
		if (versionFile != null) {
			versionString = versionFile.text;
		}
		return versionString;
	}
}
