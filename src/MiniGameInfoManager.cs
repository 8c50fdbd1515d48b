using UnityEngine;

/// <summary>
/// Reports each minigame play to the tracker: its name, its play time in whole seconds and whether
/// it was cancelled, sent by a new GameStaticSender. The tracker address comes from the promotion
/// server's "statistics-url"; nothing is sent while none is set, or when no game has started.
/// </summary>
public class MiniGameInfoManager
{
	private static MiniGameInfoManager instance;

	private string trackerUrl = string.Empty;
	private string currentGame = string.Empty;
	private float startTime;

	public static MiniGameInfoManager GetInstance()
	{
		if (instance == null)
		{
			instance = new MiniGameInfoManager();
		}
		return instance;
	}

	/// <summary>
	/// Game id and platform id go into the address the way the promotion requests carry them, e.g.
	/// "...&amp;gid=3&amp;pid=googleplay_Nexus7".
	/// </summary>
	public void SetMiniGameTrackerInfo(string url, int gameId, string pid)
	{
		trackerUrl = url + "&gid=" + gameId + "&pid=" + pid.Replace(" ", string.Empty);
	}

	public void OnGameStart(string minigameName)
	{
		currentGame = minigameName;
		startTime = Time.time;
	}

	public void OnGameCancelled()
	{
		Send(true);
	}

	public void OnGameFinished()
	{
		Send(false);
	}

	private void Send(bool cancelled)
	{
		if (trackerUrl.Length > 0 && currentGame.Length > 0)
		{
			string playTime = ((int)(Time.time - startTime)).ToString();
			// The sender keeps itself across scene loads and destroys itself once the request is done.
			GameStaticSender sender = new GameObject("GameStaticSender").AddComponent<GameStaticSender>();
			sender.Sender(currentGame, playTime, cancelled ? "true" : "false", trackerUrl);
		}
		currentGame = string.Empty;
	}
}
