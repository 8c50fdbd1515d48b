/*
 * Builds a cross-promotion panel from XML. Update polls for the XML text, taken from the inspector
 * string in test mode and from CrossPromotionScript2 otherwise, and parses it into three parallel
 * lists of names, image URLs and store URLs. It then lays out one button per entry after the first
 * and fills in their texts. Entry 0 goes to the HeadlinePromothion and entry i to
 * listButtons[i-1], and the image loaders use the same mapping. After SlideInEnd sets
 * canLoadImage, images are fetched one at a time and each download is written back to a cache
 * file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class PromotionScene : MonoBehaviour {
	
	public bool testGame;
	public string xmlFile = string.Empty;
	public float verticalDistance = 0.5f;
	public float horizontalDistance = 0.5f;
	/// <summary>
	/// Set by ParseXMLData and cleared by CreatItems, so the buttons are built on one frame only.
	/// </summary>
	private bool HasLoaded;
	
	/// <summary>
	/// Parallel lists where index i of each describes the same game. Big-promotion entries are
	/// added before ordinary ones, so index 0 is the headline game when the XML has one.
	/// </summary>
	private List<string> listGameName = new List<string>();
	private List<string> listImageUrl = new List<string>();
	private List<string> listStoreUrl = new List<string>();
	
	public GameObject pagePrefab;
	public GameObject promothionPrefab;
	public Transform firstPrefabPoint;
	
	public static int gameId;
	private string subscribe;
	private string headLine = string.Empty;
	
	/// <summary>
	/// Retry limit for downloads of 2000 bytes or fewer. textureRedownloads counts retries for the
	/// whole scene and is not reset when imageIndex moves on, so once three retries in total are
	/// used, any further short download is skipped.
	/// </summary>
	private const int textureRedownloadsLimit = 3;
	private int textureRedownloads;
	
	private Vector3 newObjectPosition;
	private Transform contentcontainer;
	private Transform rightButton;
	private Transform leftCollider;
	
	private bool moveToNewPage;
	private List<PromothionButton> listButtons = new List<PromothionButton>();
	
	private bool isFirstPage = true;
	private float pageBallPosX;
	
	//load image;
	private enum LoadImageState{
		Unload,
		Loading,
		Loaded,
	};
	
	private bool hasCreated;
	private bool canLoadImage;
	/// <summary>
	/// Index into listImageUrl of the image being loaded or next to load: 0 is the headline image,
	/// and i &gt; 0 belongs to listButtons[i-1].
	/// </summary>
	private int imageIndex;
	/// <summary>
	/// SlideIn clears this and SlideOutEnd sets it again; IsOnScreen reports its inverse.
	/// </summary>
	private bool canSlideIn = true;
	private PromotionSwipeContainer swipeContainer;
	
	private LoadImageState loadState;
	private HeadlinePromothion bigPromotion;
	private CrossPromotionScript2 cps2;
	private bool canUpdateCollider;
	
	//for image cache
	private string loadingImageName= string.Empty;
	
	//for colldier wall
	private Transform colliderWall;
	
	/// <summary>
	/// Stays true until some XML text has been parsed, so Update asks CrossPromotionScript2 every
	/// frame while it returns null or empty text.
	/// </summary>
	private bool canLoadXml = true;
	
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
		
		// Local position where CreatItems places the next button; it starts at firstPrefabPoint
		// and advances after each button.
		newObjectPosition = firstPrefabPoint.localPosition;
		
		contentcontainer = transform.Find("SwipeContainerExample/contentcontainer");
		//for reset container position at edge.
		leftCollider= transform.Find("SwipeContainerExample/contentcontainer/leftCollider");
		// Moves leftCollider to the left edge of the container's collider (centre x minus half
		// width). UpdateContainerCollider measures the content width from this point.
		var finalLeftPos = leftCollider.position;
		finalLeftPos.x = contentcontainer.position.x - contentcontainer.collider.bounds.extents.x ;
		leftCollider.position = finalLeftPos;
		
		
		bigPromotion = UnityObjectHelper.FindObjectByType<HeadlinePromothion>();
		cps2 = UnityObjectHelper.FindObjectByType<CrossPromotionScript2>();
		swipeContainer  = UnityObjectHelper.FindObjectByType<PromotionSwipeContainer>();
		
	
		colliderWall = transform.Find("ColliderWall");
	
	}
	
	// Update is called once per frame
	void Update () {
		if(canLoadXml)
		{
			if(testGame)
			{
				string fileData = xmlFile;
				ParseXMLData(fileData);
				canLoadXml=false;
			}
			else
			{
				
				var xmlText = cps2.GetXmlText();
				if(xmlText != null && xmlText.Length > 0)
				{
					ParseXMLData(xmlText);		
					canLoadXml = false;
				}
				
			}
		}
		
		// Needs at least two entries: one for the headline and one for a button.
		if (HasLoaded && listGameName.Count > 1)
		{
			CreatItems(); 
		}
		// Runs in the same frame as CreatItems and clears hasCreated, so the texts are set once.
		if(hasCreated)
		{
			SetItemsInformation();
			
		}
		// Only one image request is in flight at a time. Each finished image sets the state back
		// to Unload to request the next, or to Loaded after the last button. Nothing is requested
		// before the XML has listed an image for the index.
		if(canLoadImage && loadState == LoadImageState.Unload && imageIndex < listImageUrl.Count)
		{
			LoadImaging();
		}
	}
	
	private void LoadImaging()
	{
		Debug.Log("Start Loading Image!!!");
		// Set before the cache lookup, so Update starts no second request while this one is
		// pending.
		loadState = LoadImageState.Loading;
		loadingImageName = CheckImageName(listImageUrl[imageIndex]);
		
		//check if image is exist
		bool exist = CheckCacheFromData();
		if(exist)
		{
			loadFromCache();	
			
		}
		else
		{
			Debug.Log("not has:" + loadingImageName);
			var url = listImageUrl[imageIndex];
			WWW www = new WWW(url);
			StartCoroutine(WaitForTexture(www));
		}
	}
	
	private void SetItemsInformation()
	{
		//subscribe button;
		var subButton = UnityObjectHelper.FindObjectByType<SubscribeButton>();
		// The text comes from the XML "newstext" entry; when there is none, the button keeps its
		// own text.
		if(subscribe != null && subscribe.Length > 0)
		{
			subButton.SetText(subscribe);
		}
		
		
		hasCreated = false;
		
		//big main promotion
		bigPromotion.SetName(listGameName[0]);
		bigPromotion.SetAppUrl(listStoreUrl[0]);
		bigPromotion.SetTitle(headLine);
		bigPromotion.ShowButton();
		
		// CreatItems made Count - 1 buttons, so entry i always has listButtons[i-1] to fill.
		for (int i = 1; i < listGameName.Count; i++) {
			listButtons[i-1].SetName(listGameName[i]);
			listButtons[i-1].SetAppUrl(listStoreUrl[i]);
			listButtons[i-1].ShowButton();
		}
		
	}
	
	private void CreatItems()
	{	
		HasLoaded = false;
		var currentPosition = newObjectPosition;
		int buttonCount =0;
		// Buttons fill columns of four from the top down. After the 4th, 8th and later multiples
		// of four, the next position moves right by a button width plus horizontalDistance and
		// returns to the top row; otherwise it moves down by a button height plus
		// verticalDistance.
		for (int i = 0; i < listGameName.Count - 1; i++) {
			
			var temp = Object.Instantiate(promothionPrefab) as GameObject;
			
			temp.transform.parent = contentcontainer;
			temp.transform.localPosition = newObjectPosition;
			var button = temp.GetComponent<PromothionButton>();
			
			listButtons.Add(button);
			buttonCount++;
			
			if(buttonCount % 4 == 0)
			{
				currentPosition.x = newObjectPosition.x + temp.collider.bounds.size.x + horizontalDistance;
				currentPosition.y = firstPrefabPoint.localPosition.y;
			}
			else
			{
				// Button 9 is the top of the third column (9 > 8 and 9 % 4 == 1), and so are 13,
				// 17 and so on. Each such button becomes rightButton and stretches the container
				// collider to reach it; the first two columns leave the collider as set in the
				// scene.
				if(buttonCount > 8 && buttonCount % 4 == 1)
				{
				    rightButton = temp.transform;
					UpdateContainerCollider();
				}
				
				currentPosition.y = newObjectPosition.y - temp.collider.bounds.size.y - verticalDistance;
			}
			
			// currentPosition keeps the column's x between column changes, so only y moves within
			// a column.
			newObjectPosition = currentPosition;
		}
		hasCreated = true;
	}
	
	private void UpdateContainerCollider()
	{
		var rightPosition = rightButton.position.x + rightButton.collider.bounds.extents.x;
		
		var colliderWidth = Mathf.Abs(leftCollider.position.x - rightPosition);
		var colliderSize = contentcontainer.GetComponent<BoxCollider>().size;
		var colliderCenter = contentcontainer.GetComponent<BoxCollider>().center;
		colliderSize.x = colliderWidth;
		// Example: a width of 6 gives centre x = |6 - 2.7| / 2 = 1.65. Only the x parts of size
		// and centre change.
		colliderCenter.x = Mathf.Abs(colliderWidth - 2.7f) / 2;
		contentcontainer.GetComponent<BoxCollider>().center = colliderCenter;
		contentcontainer.GetComponent<BoxCollider>().size = colliderSize;
		
	}
	
	private void ParseXMLData(string xmlText)
	{
		var xmlData = xmlText;
		xmlData = xmlData.Trim();
		var langs = XmlReaderHelper.ReadLanguageEntries(xmlData);
		var promotions = XmlReaderHelper.ReadPromotionEntries(xmlData);	
		var bigPromotions = XmlReaderHelper.ReadBigPromotionEntries(xmlData);	
		var elements = XmlReaderHelper.ReadElements(xmlData.Trim());
		
		string appid = null;
		// Each "packagename" element is passed to PopUpBox through SetAppId, so with several the
		// last one wins.
		elements.ForEach(element => {
			switch(element.Name){
			case "packagename":
				appid = element.Value;
				SetAppId(appid);
				Debug.Log("Appid:" + appid);
				break;
			}
		});
		
		
		if(langs != null){
			for (int i = 0; i < langs.Count; i++) {
				if(langs[i].Key == "newstext")
				{
					subscribe = langs[i].Value;
				}
			}
		}
		
		if(bigPromotions != null)
		{
			// headLine is overwritten on each pass, so the last big promotion's headline is shown,
			// while every big promotion is added to the lists.
			for (int i = 0; i < bigPromotions.Count; i++) {
				listGameName.Add(bigPromotions[i].Name);
				listImageUrl.Add(bigPromotions[i].Image);
				headLine = bigPromotions[i].Headline;
				listStoreUrl.Add(bigPromotions[i].Url);
			}
		}
		
		if(promotions != null)
		{
			var cnt = promotions.Count;	
			for(int i = 0; i < cnt; ++i)
			{
				listGameName.Add(promotions[i].Name);			//name
				listImageUrl.Add(promotions[i].Image); 		    //image
				listStoreUrl.Add(promotions[i].Url);		    //appurl
				
				Debug.Log("url = " + promotions[i].Image);
			}
		}
		
		// Set even when no entries were found; Update then builds nothing because its count check
		// fails.
		HasLoaded = true;
		Debug.Log("XML HasLoaded!!!");
	}
	
	private bool AssertTextureRedownloadsReached()
	{
		bool isReached = false;
		if (textureRedownloads >= textureRedownloadsLimit)
		{
			isReached = true;
		}
		return isReached;
	}
	
	
	
	//check image cache
	private string CheckImageName(string url)
	{
		// The key is the last path segment cut at its first dot, e.g. "img/icon.v2.png" gives
		// "icon", so URLs ending in the same file name share one cache file.
		string temp = string.Empty;
		var name = url.Split('/');
		
		temp = name[name.Length - 1];
		var name2 = temp.Split('.');
		temp = name2[0];
		return temp;
	}
	
	
	private bool CheckCacheFromData()
	{		
		string path = Application.persistentDataPath+ "/";
    	string fileName = @loadingImageName + ".bytes";
		
		bool exist = File.Exists(path + fileName );
		return exist;
	}
	
	private void loadFromCache()
	{
		string path = "file:///" + Application.persistentDataPath + "/";
    	string fileName = @loadingImageName+".bytes";
		Debug.Log(path);
		WWW www = new WWW(path + fileName);
		StartCoroutine(WaitForBytes(www));
	}
	
	private IEnumerator WaitForTexture(WWW www  )
	{
		yield return www;
		if (www.error == null)
		{
			// Responses of 2000 bytes or fewer are not decoded; they are retried until the limit
			// is reached and then skipped.
			if (www.size > 2000)
			{
				Debug.Log("Texture Downloaded Successfully");
				Texture2D tex;
				// LoadImageIntoTexture resizes this 32x32 texture to the downloaded image.
				tex = new Texture2D(32, 32, TextureFormat.RGBA32, false);
				www.LoadImageIntoTexture(tex);
				// Example with 3 buttons: index 0 fills the headline; indices 1 and 2 fill buttons
				// 0 and 1 and ask for the next image; index 3 fills button 2 and sets Loaded,
				// which stops Update from requesting more.
				if(imageIndex==0)
				{	bigPromotion.SetImage(tex); loadState = LoadImageState.Unload;}
				else if(imageIndex >= listButtons.Count)
				{listButtons[imageIndex-1].SetImage(tex); loadState = LoadImageState.Loaded;}
				else
				{listButtons[imageIndex-1].SetImage(tex);loadState = LoadImageState.Unload;}
				
				// This advances imageIndex, whether or not the cache file is written. It runs in the
				// same frame as the state change above, so Update never requests an image with a
				// stale index.
				WriteToData(www.bytes);
			}
			else if (AssertTextureRedownloadsReached())
			{
				Debug.Log("Texture cannot be redownloaded");
				imageIndex++;
				loadState = LoadImageState.Unload;
			}
			else
			{
				Debug.Log("Trying to redownload the texture");
				// A new WWW on the same URL and a new coroutine; loadState stays Loading
				// throughout.
				textureRedownloads++;
				www = new WWW(www.url);
				StartCoroutine(WaitForTexture(www));
			}
		}
		else
		{
			// On error this image is skipped and the next one is requested.
			Debug.Log("WWW Error: " + www.error);
			imageIndex++;
			loadState = LoadImageState.Unload;
		}
	}
	
	//write cache to file
	private void WriteToData(byte[] bytes)
	{
		string path = Application.persistentDataPath+ "/";
		string fileName = @loadingImageName + ".bytes";
		
		try
		{
			// File.Create replaces any existing file of that name; write failures are only logged.
			FileStream fs = File.Create(path + fileName);  //System.IO
			fs.Write(bytes, 0, bytes.Length);
			fs.Close();
			Debug.Log("Write Success!!!");
			
		}
		catch(System.Exception ex)
		{
			Debug.Log(ex);
		}
		imageIndex++;
	}
	
	private IEnumerator WaitForBytes(WWW www  )
	{	
		yield return www;
		if (www.error == null)
		{
			byte[] bytes = www.bytes;
			// LoadImage resizes the 1x1 texture to the decoded image; Apply(false, true) uploads
			// it without mipmaps and makes it unreadable from script.
			Texture2D texMain = new Texture2D(1,1, TextureFormat.ARGB32, false);
			texMain.LoadImage(bytes);
			texMain.Apply(false, true);
			
			Debug.Log("imageIndex:" + imageIndex + ",listButtons:" + listButtons.Count);
			if(imageIndex==0)
			{	bigPromotion.SetImage(texMain); loadState = LoadImageState.Unload;}
			else if(imageIndex >= listButtons.Count)
			{listButtons[imageIndex-1].SetImage(texMain); loadState = LoadImageState.Loaded;}
			else
			{listButtons[imageIndex-1].SetImage(texMain);loadState = LoadImageState.Unload;}
			
			imageIndex++;
			texMain = null;
			System.GC.Collect();
		}
		else
		{
			//  On error then write to the log details of the error. In this example if no connection is made the 'no connection error' occurs
			Debug.Log("WWW Error: " + www.error);
		}
	}
	
	//public
	public void SlideIn()
	{
		// Plays once per slide-out cycle; SlideOutEnd re-arms it.
		if(canSlideIn)
		{
			animation.Play("crosspromotionslidein");
			canSlideIn = false;
		}
	}
	
	private void SlideInEnd()
	{
	    
		// Turns the wall's collider off so the panel takes touches. From here on, Update may start
		// image requests.
		colliderWall.collider.enabled = false;
		canLoadImage = true;
	}
	
	public void SlideOut()
	{
		// Ignored while any animation, including the slide-in, is still playing.
		if(!animation.isPlaying)
		{	animation.Play("crosspromotionslideout");}
	}
	
	public void DisableLoadImage()
	{
		// A request already in flight still finishes and sets loadState.
		canLoadImage = false;	
	}
	
	//dispatch message
	private void SlideOutEnd()
	{
		contentcontainer.collider.enabled = false;
		swipeContainer.collider.enabled = false;
		
		listButtons.ForEach( button => {
			button.collider.enabled = false;
		});
		
		canSlideIn = true;
	}
	
	private void EnableAllCollider()
	{
		contentcontainer.collider.enabled = true;
		swipeContainer.collider.enabled = true;
		
		listButtons.ForEach( button => {
			button.collider.enabled = true;
		});
		
	}
	
	private void DisableAllCollider()
	{
		// Turns the wall collider on; the container and button colliders are left as they are.
		colliderWall.collider.enabled = true;
	}
	
	private void SetAppId(string id)
	{
		PopUpBox.SetAppID(id);
		
	}
	
	//check if on screen
	public bool IsOnScreen()
	{
		return !canSlideIn;	
	}
	
}
