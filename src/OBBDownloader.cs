/*
 * Shows a download or missing-storage message while the Google Play expansion (OBB) file is
 * absent. Once the file is found, it hides its renderers and dispatches OnOBBComplete. Awake
 * translates the two message keys and configures GooglePlayDownloader, Start gathers the child
 * text meshes and runs the first check, and OnApplicationPause repeats the check on resume. In the
 * editor, testMode fakes the outcomes without touching storage. The text mesh lists are filled in
 * Start, so SetText relies on Start having run.
 */
using UnityEngine;
using System.Collections.Generic;

public class OBBDownloader : DispatchingMonoBehaviour
{
	public enum TestMode {OBBPresent, OBBDownload, NoSDCard, OtherPlatform};
	
	public TestMode testMode = TestMode.OBBDownload;
	
	public string LVLKey;
	
	public string packageName = string.Empty;
	public int version = 1;
	
	private bool fakeDownloaded;
	
	private List<tk2dTextMesh> downloaderText;
	private List<tk2dMultiFontTextMesh> downloaderMultiText;
	
	private string downloadingText = "obbdownloading";
	private string storageText = "obbnoextstorage";
	
	private bool completedBefore = false; // doesn't need to check OBB status twice
	
	private void Awake()
	{
		// OBBPresent counts as already downloaded, so NeedFinishDownload returns false and the
		// renderers start hidden in the editor.
		fakeDownloaded = testMode == TestMode.OBBPresent;
		LanguageManager.Load(Application.systemLanguage);
		// Until here the two fields hold snippet keys; from here on they hold the translated text.
		downloadingText = LanguageManager.GetSnippet(downloadingText);
		storageText = LanguageManager.GetSnippet(storageText); 
		if(PlatformChecker.GetPlatform() == DeploymentPlatform.GooglePlay)
		{
			GooglePlayDownloader.LVLKey = LVLKey;
			GooglePlayDownloader.obb_package = packageName;
			GooglePlayDownloader.obb_version = version;
			GooglePlayDownloader.Initialize();
		}
	}
	
	private void Start()
	{
		downloaderText = new List<tk2dTextMesh>(GetComponentsInChildren<tk2dTextMesh>());
		downloaderMultiText = new List<tk2dMultiFontTextMesh>(GetComponentsInChildren<tk2dMultiFontTextMesh>());
		
		if(PlatformChecker.GetPlatform() == DeploymentPlatform.GooglePlay)
		{
			ToggleVisible(NeedFinishDownload());
			FetchOBB();
		}
		else if(Application.isEditor && testMode != TestMode.OtherPlatform)
		{
			ToggleVisible(NeedFinishDownload());
			FakeFetchOBB();
		}
		else // other platform, no need for obb check
		{
			ToggleVisible(false);
		}
	}
	
	private void OnApplicationPause(bool pause)
	{
		// Returning to the app checks again, so a download that finished in the background is
		// picked up.
		if( !pause && PlatformChecker.GetPlatform() == DeploymentPlatform.GooglePlay)
		{
			FetchOBB();
		}
	}
	
	private void ToggleVisible(bool on)
	{
		List<Renderer> renderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
		renderers.ForEach(r=>r.enabled = on);
	}
	
	public bool NeedFinishDownload()
	{
		if(PlatformChecker.GetPlatform() == DeploymentPlatform.GooglePlay)
		{
			string mainPathName = null;
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            mainPathName = GooglePlayDownloader.GetMainOBBPath(expPath);
            Debug.Log("Main OBB file path: " + mainPathName);
            // A null main OBB path means the file is not yet on storage.
            return ( mainPathName == null );
		}
		else if (Application.isEditor && testMode != TestMode.OtherPlatform)
		{
			return !fakeDownloaded;
		}
		return false;
	}
	
	private void FakeComplete()
	{
		fakeDownloaded = true;
		ToggleVisible(false);
		DispatchMessage("OnOBBComplete", null);
	}
	
	private void FakeFetchOBB()
	{
		switch(testMode)
		{
			case TestMode.OBBDownload:
				SetText(downloadingText);
				// CancelInvoke drops any earlier pending FakeComplete, so repeated calls end with
				// one completion three seconds after the last call.
				CancelInvoke();
				Invoke("FakeComplete", 3f);
				break;
			case TestMode.NoSDCard:
				SetText(storageText);
				break;
		}
	}
	
	private void FetchOBB()
	{
		
		Debug.Log("Fetching OBB");
		Debug.Log("Key: " + GooglePlayDownloader.LVLKey);
		Debug.Log("package: " + GooglePlayDownloader.obb_package);
		Debug.Log("version: " + GooglePlayDownloader.obb_version);
		
		// Missing storage is checked first, since NeedFinishDownload also derives its path from
		// the expansion file path.
		if(SDCardMissing())
		{
			SetText(storageText);
		}
		else if(NeedFinishDownload())
		{
			SetText(downloadingText);
			GooglePlayDownloader.FetchOBB();
		}
		else
		{
			// completedBefore stops a later resume from dispatching OnOBBComplete a second time.
			if(!completedBefore)
				OBBComplete();
		}
	}
	
	private bool SDCardMissing()
	{
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
        Debug.Log("Expansion file path: " + expPath);
        return ( expPath == null );
	}
	
	private void OBBComplete()
	{
		completedBefore = true;
		ToggleVisible(false);
		DispatchMessage("OnOBBComplete", null);
	}
	
	private void SetText(string textToSet)
	{
		foreach(tk2dTextMesh mesh in downloaderText)
		{
			mesh.text = textToSet;
			mesh.Commit();
		}
		
		foreach(tk2dMultiFontTextMesh mesh in downloaderMultiText)
		{
			mesh.text = textToSet;
			mesh.Commit();
		}
	}
}
