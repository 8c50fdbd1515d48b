// The host's side of the engine stand-in, which Unity itself keeps out of the game's reach: it
// registers scenes, prefabs and assets, runs frames, moves the pointer and presses keys, sets
// the platform, language, screen and data folder, resets the world between runs, and keeps the
// log. The start (player/) and the tests drive the game only through this class.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Game seconds per frame.
		/// </summary>
		public static float frameTime = 1f / 30f;

		/// <summary>
		/// Where each log line goes as it is written, besides the log list; none when null.
		/// </summary>
		public static TextWriter logWriter;

		public static readonly List<string> log = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();
		public static readonly List<string> openedUrls = new List<string>();
		public static readonly List<string> androidCalls = new List<string>();

		/// <summary>
		/// Each rating dialog that the AndroidRateMe plug-in was asked to show: app id, title,
		/// message, and the rate, remind-me and cancel labels.
		/// </summary>
		public static readonly List<string[]> ratingDialogs = new List<string[]>();

		/// <summary>
		/// The web view plug-in's side: the pages it was asked to load and whether it is shown.
		/// </summary>
		public static readonly List<string> webViewUrls = new List<string>();
		public static bool webViewShown;

		/// <summary>
		/// The project's own layers, numbered from 8 as the engine's user layers are.
		/// </summary>
		public static readonly List<string> layers = new List<string>();

		/// <summary>
		/// Where outside hosts that the game fetches from are on this machine, as a hosts file
		/// says: "host:port" or "host" to "127.0.0.1:port"; "*" for every other outside host.
		/// </summary>
		public static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();

		/// <summary>
		/// An empty world at time zero with the default settings; the data folder is kept unless given.
		/// </summary>
		public static void Reset(string dataFolder = null)
		{
			World.Clear();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Resources.s_Registered.Clear();
			log.Clear();
			exceptions.Clear();
			openedUrls.Clear();
			androidCalls.Clear();
			ratingDialogs.Clear();
			AndroidRateMe.Reset();
			webViewUrls.Clear();
			webViewShown = false;
			layers.Clear();
			redirects.Clear();
			Application.s_Platform = RuntimePlatform.Android;
			Application.s_IsEditor = false;
			Application.s_Language = null;
			Screen.s_Width = 1024;
			Screen.s_Height = 768;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			if (dataFolder != null)
			{
				Application.s_PersistentDataPath = dataFolder;
			}
			PlayerPrefs.Forget();
		}

		public static void SetPlatform(RuntimePlatform platform, bool isEditor)
		{
			Application.s_Platform = platform;
			Application.s_IsEditor = isEditor;
		}

		public static void SetLanguage(SystemLanguage language)
		{
			Application.s_Language = language;
		}

		public static void Seed(int seed)
		{
			Random.generator = new System.Random(seed);
		}

		// ---- content ----

		public static void RegisterScene(string name, Action build)
		{
			World.s_Scenes[name] = build;
			World.s_SceneNames[name] = name;
		}

		/// <summary>
		/// An asset of the build under its resource path; a null asset leaves the path out of the
		/// build, whatever file ships under it.
		/// </summary>
		public static void RegisterResource(string path, Object asset)
		{
			Resources.s_Registered[path] = asset;
		}

		/// <summary>
		/// Makes a built hierarchy an asset: it leaves the world and its scripts never run, so it
		/// can be instantiated as a prefab.
		/// </summary>
		public static T Prefab<T>(T prefab) where T : Object
		{
			GameObject go = prefab as GameObject ?? ((Component)(object)prefab).gameObject;
			if (go.transform.parent != null)
			{
				go.transform.m_Parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
			}
			World.Unregister(go);
			return prefab;
		}

		public static AudioClip AudioClip(string name, float length)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Length = length;
			return clip;
		}

		/// <summary>
		/// A clip with a length and no curves; events are added with AddEvent.
		/// </summary>
		public static AnimationClip AnimationClip(string name, float length)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.m_Length = length;
			return clip;
		}

		// ---- running ----

		/// <summary>
		/// Loads a scene now, as the engine loads the first scene of the game.
		/// </summary>
		public static void LoadScene(string name)
		{
			World.LoadNow(name, false);
		}

		public static string loadedScene { get { return World.s_LoadedLevelName; } }

		public static bool quit { get { return World.s_Quitting; } }

		public static int frameCount { get { return World.s_FrameCount; } }

		public static void Frame()
		{
			WWW.AwaitPending(100);
			World.Frame(frameTime);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Frame();
			}
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds - frameTime * 0.5f;
			while (Time.time < end)
			{
				Frame();
			}
		}

		/// <summary>
		/// Runs frames until the condition holds; false if it did not within the game seconds given.
		/// </summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end)
				{
					return false;
				}
				Frame();
			}
			return true;
		}

		// ---- input ----

		public static void PointerDown(Vector2 screen)
		{
			Input.s_NextPosition = screen;
			Input.s_NextDown = true;
		}

		public static void PointerMove(Vector2 screen)
		{
			Input.s_NextPosition = screen;
		}

		public static void PointerUp()
		{
			Input.s_NextDown = false;
		}

		/// <summary>
		/// A touch and release on the spot, a frame each.
		/// </summary>
		public static void Tap(Vector2 screen)
		{
			PointerDown(screen);
			Frame();
			PointerUp();
			Frame();
		}

		/// <summary>
		/// Touch at one point, move in a straight line over the game seconds given, release at the other.
		/// </summary>
		public static void Drag(Vector2 from, Vector2 to, float seconds)
		{
			PointerDown(from);
			Frame();
			int steps = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for (int i = 1; i <= steps; i++)
			{
				PointerMove(from + (to - from) * ((float)i / steps));
				Frame();
			}
			PointerUp();
			Frame();
		}

		/// <summary>
		/// A key pressed in one frame and released in the next.
		/// </summary>
		public static void PressKey(KeyCode key)
		{
			Frame();
			Input.s_NextKeyUp = key;
			Frame();
		}

		/// <summary>
		/// The player presses the rating dialog's button with this label; false when no dialog is
		/// up or it has no such button.
		/// </summary>
		public static bool ChooseRating(string button)
		{
			return AndroidRateMe.Choose(button);
		}

		/// <summary>
		/// The application going to the background (true) and coming back (false).
		/// </summary>
		public static void Pause(bool paused)
		{
			World.CallOnAll("OnApplicationPause", paused);
		}

		// ---- log ----

		internal static void WriteLog(string line)
		{
			log.Add(line);
			if (logWriter != null)
			{
				logWriter.WriteLine(line);
			}
		}

		internal static void ReportException(Exception e)
		{
			exceptions.Add(e);
			WriteLog(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		internal static string Redirect(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https") || uri.IsLoopback)
			{
				return url;
			}
			string to;
			if (!redirects.TryGetValue(uri.Authority, out to) && !redirects.TryGetValue(uri.Host, out to) && !redirects.TryGetValue("*", out to))
			{
				return url;
			}
			return "http://" + to + uri.PathAndQuery;
		}
	}
}
