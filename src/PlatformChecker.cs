/*
 * Finds the deployment platform once, on first use, by checking for a text resource named after
 * each DeploymentPlatform value in lower case. The text of that resource becomes the version
 * string. Values are checked in enum order, and a later match overwrites an earlier one; with no
 * match, platform stays Other and version stays null.
 */
using UnityEngine;

public class PlatformChecker
{
	private static bool platformDetermined;
	private static DeploymentPlatform platform = DeploymentPlatform.Other;
	private static string version;
	
	private static string GetVersionFromFile(string name)
	{
		string ver = null;
		TextAsset txAssetVer = Resources.Load(name) as TextAsset;
		if( txAssetVer != null )
		{
			ver = txAssetVer.text;
		}
		return ver;
	}
	
	public static string GetVersion()
	{
		Determine();
		return version;
	}
	
	public static DeploymentPlatform GetPlatform()
	{
		Determine();
		return platform;
	}
	
	private static void Determine()
	{
		if(platformDetermined)
			return;
		
		DeploymentPlatform[] platforms = ((DeploymentPlatform[])System.Enum.GetValues( typeof(DeploymentPlatform)));
		foreach(DeploymentPlatform checkPlatform in platforms)
		{
			string ver = GetVersionFromFile(checkPlatform.ToString().ToLower());
			if(ver != null)
			{
				platform = checkPlatform;
				version = ver;
			}
		}
		platformDetermined = true;
	}
}
