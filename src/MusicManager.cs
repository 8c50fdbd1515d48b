using UnityEngine;

/// <summary>
/// Plays, for each scene, the music clip that the supplier names. The clip is loaded from Resources
/// by that name and loops on its own object under one manager object that outlives scene loads.
/// A new clip fades the old one out and itself in; the clip already playing just goes on.
/// AudioVolumeControl sets the volume, so the music follows the music setting.
/// </summary>
public class MusicManager : MonoBehaviour
{
	private const float fadeTime = 1f;

	private static MusicClipNameSupplier clipNameSupplier;
	private static MusicManager instance;

	private AudioVolumeControl currentMusic;
	private string currentClipName = string.Empty;

	public static void SetClipNameSupplier(MusicClipNameSupplier supplier)
	{
		clipNameSupplier = supplier;
	}

	/// <summary>
	/// Does nothing until a supplier is set.
	/// </summary>
	public static void StartMusicFor(string sceneName)
	{
		if (clipNameSupplier != null)
		{
			GetInstance().Play(clipNameSupplier(sceneName));
		}
	}

	private static MusicManager GetInstance()
	{
		if (instance == null)
		{
			GameObject managerObject = new GameObject("MusicManager");
			DontDestroyOnLoad(managerObject);
			instance = managerObject.AddComponent<MusicManager>();
		}
		return instance;
	}

	private void Play(string clipName)
	{
		if (currentMusic != null && clipName == currentClipName)
		{
			return;
		}
		if (currentMusic != null)
		{
			// The old music's object is destroyed once it has faded out.
			currentMusic.FadeOut(fadeTime, true);
		}

		GameObject musicObject = new GameObject(clipName);
		musicObject.transform.parent = transform;
		AudioSource source = musicObject.AddComponent<AudioSource>();
		source.clip = Resources.Load(clipName) as AudioClip;
		source.loop = true;
		currentMusic = musicObject.AddComponent<AudioVolumeControl>();
		currentMusic.isMusic = true;
		currentMusic.SetRelativeVolume(0f);
		currentMusic.FadeIn(fadeTime);
		source.Play();
		currentClipName = clipName;
	}
}
