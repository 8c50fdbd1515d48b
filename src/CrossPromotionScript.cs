/*
 * Fetches cross-promotion data from a server. The query carries the game id, platform and device
 * model, language, version, a stored uuid and the last session time, and the reply is XML with
 * links, a uuid and per-language text. The promoted icon is then downloaded into a texture. Awake
 * starts the request only when a ScreenPromotionScript exists, and CheckInit lets a caller supply
 * the server, game id and platform string; both end in WaitForXMLData, which parses the reply and
 * then starts WaitForTexture. Start keeps the first instance across scene loads and destroys
 * extras, and the static uuid, pid and ack flag are shared by all instances.
 */
using UnityEngine;
using System.Collections;

using System.Xml;
using System.Text;
using System;
using System.Collections.Generic;

public class CrossPromotionScript : MonoBehaviour {
    public int gameId = 0;
    public string urlImage;
    /// <summary>
    /// Set once a texture of more than 2000 bytes has been loaded.
    /// </summary>
    public bool hasLoaded = false;

    public bool useTestServer = false;
    public string testURL = "http://192.168.0.88:8080/gameserver/Helper.action?gamePlay";
    public string bundleVersion = string.Empty;

    string urlLink;
    string urlLinkFullVersion = string.Empty;
    string mailurl = string.Empty;
    string facebooklikeurl = string.Empty;
    string reviewUsLink = string.Empty;
    /// <summary>
    /// Raw text of the last XML response, stored after parsing.
    /// </summary>
    string XmlText = string.Empty;

    /// <summary>
    /// Makes the first OnApplicationPause call skip saving the session time.
    /// </summary>
    bool firstload = true;

    Dictionary<SystemLanguage, string> customTextDisctionary = new Dictionary<SystemLanguage, string>();

    /// <summary>
    /// null before any response, "None" after a successful XML download, otherwise the download's
    /// error text.
    /// </summary>
    string errorInfo;


    Texture2D texture;
    void Start()
	{
      
        // Counts every live instance including this one; the object stays across scene loads only
        // when it is the only one.
        CrossPromotionScript[] objs = (CrossPromotionScript[])FindObjectsOfType(typeof(CrossPromotionScript));
		if (objs.Length <= 1)
		{
			DontDestroyOnLoad(this.gameObject);
        }
        else
        {

			Destroy(this.gameObject);
		}
	}

    void Awake()
    {
        if (FindObjectOfType(typeof(ScreenPromotionScript)) != null)
        {
            Debug.Log("Init!!!!!");
            Init();
        }
        else
        {
            Debug.Log("Not found Auto Play!!");
        }
 	}

	void Update()
	{
    
    }

    void Init()
    {
        bundleVersion = GetVersionFromResources();
        
        Debug.Log("model:"+SystemInfo.deviceModel +" name:"+SystemInfo.deviceName);
        uuid = PlayerPrefs.GetString("uuid");
        Debug.Log("UUID: " + uuid);
        // pid is the lowercased platform name, an underscore and the device model; spaces are
        // removed when it goes into the URL.
        pid = GetPlatformString() + "_" + SystemInfo.deviceModel;
        string urlString = GetRequestUrlToNormalServer(false);
        Debug.Log("URL USED: " + urlString);

        // No request is made once a texture is held.
        if (texture == null)
        {
            WWW www = new WWW(urlString);
            StartCoroutine(WaitForXMLData(www)); 
        }
    }

    void OnApplicationPause()
    {
        if (firstload)
        {
            Debug.Log("First Load!");
            firstload = false;
        }
        else {
            // Stores whole seconds since startup, so 83.7 becomes 83; the next request reads it
            // back as a float.
            PlayerPrefs.SetFloat("sessiontime",(int)Time.time);
        }
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetFloat("sessiontime",(int)Time.time);
    }

    string GetRequestUrlToNormalServer(bool isAck)
    {
        return GetRequestUrlString(isAck);
    }

    /// <summary>
    /// The ack flag is added only for the acknowledgement request, and the whole URL is escaped
    /// with Uri.EscapeUriString at the end.
    /// </summary>
    string GetRequestUrlString(bool isAck)
    {
        string requestUrl = string.Empty;


        string serverIp = "http://gt.promo-server.example:8080/gameserver/Helper.action?gamePlay";
        if (useTestServer)
        {
            serverIp = testURL;
        }
              
        string gid = "&gid=" + gameId;
        string pidString = "&pid=" + pid.Replace(" ",string.Empty);
        string uuidString = "&uuid=" + uuid;
        string sessionTime = "&sessiontime=" + PlayerPrefs.GetFloat("sessiontime");
        string language = "&lang=" + Application.systemLanguage;
        string ack = "&ack=true";
        string version = "&version=" + bundleVersion;
        // The uuid is added only once known, and the session time only when one is stored.
        requestUrl = serverIp + gid + pidString + language + version;
        
        if (!uuid.Equals(string.Empty))
            requestUrl += uuidString;
        if (isAck)
            requestUrl += ack;

        if(PlayerPrefs.GetFloat("sessiontime")!=0f)
            requestUrl += sessionTime;

        requestUrl = Uri.EscapeUriString(requestUrl);
        return requestUrl;
    }

    /// <summary>
    /// Clears the texture first, so unlike Init this always sends a request; the helper path is
    /// appended to the given server.
    /// </summary>
    public void CheckInit(string gId, string pId, string sIp)
	{
        texture = null;
        bundleVersion = GetVersionFromResources();
        uuid = PlayerPrefs.GetString("uuid");
		Debug.Log("UUID: " + uuid);
        sIp = sIp + "/gameserver/Helper.action?gamePlay";
        string urlString = GetRequestUrl(gId, pId ,sIp);
        Debug.Log("URL USED: " + urlString);

		if (texture == null)
		{
            WWW www = new WWW(urlString);
            StartCoroutine(WaitForXMLData(www)); 
        }
    }

    /// <summary>
    /// Uses the same parameters as GetRequestUrlString, but the server, game id and pid come from
    /// the caller, with no ack flag and no URI escaping.
    /// </summary>
    string GetRequestUrl(string gId , string pId,string sIp)
    {
        string requestUrl = string.Empty;

        string serverIp = sIp;     
        string gid = "&gid=" + gId;
        string pidString = "&pid=" + pId.Replace(" ", string.Empty);
        string uuidString = "&uuid=" + uuid;
        string sessionTime = "&sessiontime=" + PlayerPrefs.GetFloat("sessiontime");
        string language = "&lang=" + Application.systemLanguage;
        string ack = "&ack=true";
        string version = "&version=" + bundleVersion;
        requestUrl = serverIp + gid + pidString + language + version;

        if (!uuid.Equals(string.Empty))
            requestUrl += uuidString;

        if(PlayerPrefs.GetFloat("sessiontime")!=0f)
            requestUrl += sessionTime;

        return requestUrl;
    }

    IEnumerator WaitForXMLData(WWW www)
    {

		// Yielding the WWW waits for the download to finish.
		yield return www;

		if (www.error == null)
		{
            
			Debug.Log("XMLData Downloaded Successfully!");
            xmlDataDownloadTime = Time.time;
            errorInfo = "None";
			Debug.Log("XMLData Downloaded Time:" + xmlDataDownloadTime);
			// Parsing runs before XmlText is stored, so an exception thrown while parsing leaves
			// XmlText at its prior value.
			ParseXMLData(www);
            XmlText =  www.text;
        }
		else
		{
			Debug.Log("WWW Error: " + www.error);
            errorInfo = www.error;
		}

    }

	IEnumerator WaitForTexture(WWW www)
	{	
		yield return www;
		
		if (www.error == null)
		{
			// Responses of 2000 bytes or less are treated as no image and retried from urlImage.
			if(www.size>2000)
			{
			 	Debug.Log("Texture Downloaded Successfully");
                requestTimes++;
			    textureDownloadTime = Time.time;
			    Debug.Log("Texture Downloaded Time:" + textureDownloadTime);
                // LoadImageIntoTexture replaces the placeholder's size and pixels with the
                // downloaded image.
                texture = new Texture2D(32, 32, TextureFormat.RGBA32, false);

			    www.LoadImageIntoTexture(texture);
		   	    hasLoaded = true;
		    }
			else if (AssertTextureRedownloadsReached())
			{
				Debug.Log("Texture cannot be redownloaded");
		    }
			else
			{
				Debug.Log("Trying to redownload the texture");
				textureRedownloads++;
                www= new WWW(urlImage);
				StartCoroutine(WaitForTexture(www));
		   }
        }
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
    }

	const int textureRedownloadsLimit = 3;

	int textureRedownloads;

	bool AssertTextureRedownloadsReached()
	{
		bool limitReached = false;
		
		if (textureRedownloads >= textureRedownloadsLimit)
		{
			limitReached = true;
		}
		
		return limitReached;
	}
		
	public string getFullVersionUrl()
	{
		return urlLinkFullVersion;
	}
	
	public string GetPromotionalLink()
	{
		return urlLink;
	}
	
	public Texture2D GetPromotionalTexture()
	{
		return texture;
	}

    public string GetReviewUsLink()
    {
        return reviewUsLink;
    }

    public string GetXmlText()
    {
        return XmlText;
    }

    public string GetMailLink()
    {
        return mailurl;
    }

    public string GetFacebooklikeLink()
    {
        return facebooklikeurl;
    }

    float xmlDataDownloadTime;

    public float GetXmlDownloadTime()
    {
        return xmlDataDownloadTime;
    }

    float textureDownloadTime;

    public float GetTextureDownloadTime()
    {
        return textureDownloadTime;
    }

    public string GetConnectionResult()
    {
        return errorInfo;
    }

    int requestTimes;
    public int GetValidRequestTime()
    {
        return requestTimes;
    }

    /// <summary>
    /// Also empties bundleVersion and urlImage; texture, urlLink, textureRedownloads and the
    /// download times keep their values.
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

    /// <summary>
    /// Reads the top-level games element, and within it the last game and gameself children are the
    /// ones used. Found links go into fields, several into PlayerPrefs as well, and the icon
    /// download always starts afterwards.
    /// </summary>
    void ParseXMLData(WWW www)
    {
        string mxmlString = www.text;
        Debug.Log("XML: " + mxmlString);
        XmlDocument xmlDocument = new XmlDocument();
        // With no resolver, LoadXml fetches no external DTDs or entities.
        xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(mxmlString.Trim());

        XmlNode rootNode = null;
        XmlNode gameNode = null;
        XmlNode gameSelfNode = null;
        for (int i = 0; i < xmlDocument.ChildNodes.Count; i++)
        {
            if(xmlDocument.ChildNodes[i].Name=="games"){
                rootNode = xmlDocument.ChildNodes[i];
            }
        }

        if (rootNode != null)
        {
            for (int i = 0; i < rootNode.ChildNodes.Count; i++)
            {
                if (rootNode.ChildNodes[i].Name == "game")
                {
                    gameNode = rootNode.ChildNodes[i];
                }

                if (rootNode.ChildNodes[i].Name == "gameself")
                {
                    gameSelfNode = rootNode.ChildNodes[i];
                }
                if (rootNode.ChildNodes[i].Name == "uuid")
                {
                    // The received uuid replaces the static one and is saved, so later requests
                    // and later runs carry it.
                    uuid = rootNode.ChildNodes[i].InnerText;

                    PlayerPrefs.SetString("uuid", uuid);
                    // Sends the ack only while sendAckUuid is true: for the first uuid of the run.
                    SendUuidAck();
                }

                if (rootNode.ChildNodes[i].Name == "review")
                {
                		
					Debug.Log("Review Us Link: "+ rootNode.ChildNodes[i].InnerText);
					PlayerPrefs.SetString("reviewUsLink", rootNode.ChildNodes[i].InnerText);
                    reviewUsLink = rootNode.ChildNodes[i].InnerText;
                }

                if (rootNode.ChildNodes[i].Name == "mail")
                {                  
                    
					Debug.Log("Mail Link: "+ rootNode.ChildNodes[i].InnerText);
					PlayerPrefs.SetString("subscribeLink", rootNode.ChildNodes[i].InnerText);
                    mailurl = rootNode.ChildNodes[i].InnerText;
                }

                if (rootNode.ChildNodes[i].Name == "facebooklike")
                {                  
                    
					Debug.Log("Facebook like Link: "+ rootNode.ChildNodes[i].InnerText);
					PlayerPrefs.SetString("facebooklike", rootNode.ChildNodes[i].InnerText);
                    facebooklikeurl = rootNode.ChildNodes[i].InnerText;
                }

                if (rootNode.ChildNodes[i].Name == "facebooklikeapp")
                {                  
                    
					Debug.Log("Facebook like App Link: "+ rootNode.ChildNodes[i].InnerText);
					PlayerPrefs.SetString("facebooklikeapp", rootNode.ChildNodes[i].InnerText);
                }

                if (rootNode.ChildNodes[i].Name == "dictionary")
                {
                    customTextDisctionary = GetCustomTextDictionary(rootNode.ChildNodes[i]);
                }
            }
        }

        if (gameNode != null)
        {
            for (int i = 0; i < gameNode.ChildNodes.Count; i++)
            {
                if (gameNode.ChildNodes[i].Name == "iconUrl")
                {
                    urlImage = gameNode.ChildNodes[i].InnerText;
                }

                if (gameNode.ChildNodes[i].Name == "url")
                {
                    urlLink = gameNode.ChildNodes[i].InnerText;
                }
            }
        }

        if (gameSelfNode != null)
        {
            for (int i = 0; i < gameSelfNode.ChildNodes.Count; i++)
            {
                if (gameSelfNode.ChildNodes[i].Name == "url")
                {
                    urlLinkFullVersion = gameSelfNode.ChildNodes[i].InnerText;
                }
            }
        }

        Debug.Log("UrlImage: " + urlImage);
        Debug.Log("UrlLink: " + urlLink);
        Debug.Log("UrlFullVersionLink: " + urlLinkFullVersion);
        www = new WWW(urlImage);
        StartCoroutine(WaitForTexture(www));
    }

    void SendUuidAck()
    {
        // Built with isAck true, so this request adds ack=true to the normal query.
        if (sendAckUuid)
        {
            Debug.Log("Sending ACK for uuid " + uuid);
            sendAckUuid = false;
            string ackUrl = GetRequestUrlToNormalServer(true);
			WWW www = new WWW(ackUrl);
        }
    }
    
    /// <summary>
    /// Each entry's first child names a SystemLanguage and its third holds the text; Enum.Parse
    /// throws on an unknown name, and Add throws on a second entry for the same language.
    /// </summary>
    Dictionary<SystemLanguage, string> GetCustomTextDictionary(XmlNode xmlDictionary)
    {
        Dictionary<SystemLanguage, string> dictionary = new Dictionary<SystemLanguage, string>();
        if (xmlDictionary.HasChildNodes)
        {
            XmlNodeList nodeList = xmlDictionary.ChildNodes;
            foreach (XmlNode entry in nodeList)
            {
                string language = entry.ChildNodes[0].InnerText;
                string key = entry.ChildNodes[1].InnerText;
                string value = entry.ChildNodes[2].InnerText;
                SystemLanguage systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
                dictionary.Add(systemLanguage, value);
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Returns an empty string for a language with no entry.
    /// </summary>
    public string GetCustomTextForLanguage(SystemLanguage language)
    {
        string returnString = string.Empty;
        if(customTextDisctionary.ContainsKey(language))
        {
            customTextDisctionary.TryGetValue(language,out returnString);
        }
        return returnString;
    }

    /// <summary>
    /// Static, so the pid built by Init and the uuid from the server are shared by every instance.
    /// </summary>
    static string pid = string.Empty;
    static string uuid;
    /// <summary>
    /// Starts true once per run; SendUuidAck clears it.
    /// </summary>
    static bool sendAckUuid = true;

    string GetVersionFromResources()
    {
        return PlatformChecker.GetVersion();
    }

    string GetPlatformString()
    {
        return PlatformChecker.GetPlatform().ToString().ToLower();
    }

}
