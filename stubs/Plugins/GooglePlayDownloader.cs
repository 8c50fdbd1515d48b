// Stands in for Google's expansion-file downloader plug-in (GooglePlayDownloader, here with its
// LVL licence key, package and version set by the caller). The main expansion file is
// "main.<version>.<package>.obb" in the expansion folder <external storage>/Android/obb/<package>;
// the external storage is Application.persistentDataPath. The download needs the licence
// server, which cannot be reached, so FetchOBB never gets the file.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
	/// <summary>The app's public licence key (LVL), handed to the download service.</summary>
	public static string LVLKey;
	public static string obb_package;
	public static int obb_version;

	/// <summary>Hands the licence key to the native download service (device only).</summary>
	public static void Initialize()
	{
	}

	/// <summary>The expansion folder, or null when the external storage is not there.</summary>
	public static string GetExpansionFilePath()
	{
		string root = Application.persistentDataPath;
		if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
		{
			return null;
		}
		return string.Format("{0}/{1}/{2}", root, "Android/obb", obb_package);
	}

	/// <summary>The main expansion file in that folder, or null when it is not there.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null)
		{
			return null;
		}
		string main = string.Format("{0}/main.{1}.{2}.obb", expansionFilePath, obb_version, obb_package);
		if (!File.Exists(main))
		{
			return null;
		}
		return main;
	}

	/// <summary>
	/// Starts the download activity, which first checks the licence with the licence server.
	/// The server cannot be reached, so the check fails and nothing is downloaded.
	/// </summary>
	public static void FetchOBB()
	{
		Debug.LogWarning("GooglePlayDownloader: the licence server cannot be reached; the expansion file is not downloaded.");
	}
}
