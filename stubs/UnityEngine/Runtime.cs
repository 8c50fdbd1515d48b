// Stand-in for the Unity engine's runtime services: Time (game time that advances only with
// frames), Application (platform, language, scene loading, URLs), Debug (the log), PlayerPrefs
// (kept in a file under persistentDataPath), Resources (text assets shipped beside the game,
// and the assets the host registers), SystemInfo, Screen, LayerMask and the coroutine yields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_FixedTime;
		internal static float s_RealTime;
		internal static bool s_InFixed;
		static float s_TimeScale = 1f;

		public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }

		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }

		public static float fixedDeltaTime = 0.02f;

		/// <summary>
		/// This moves only when the host advances a frame, so it stands still within one frame.
		/// Unity's value reads the real clock and changes between calls in the same frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_RealTime; } }

		public static int frameCount { get { return World.s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value; }
		}

		internal static void Advance(float realDelta)
		{
			s_RealTime += realDelta;
			s_DeltaTime = realDelta * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_FixedTime = 0f;
			s_RealTime = 0f;
			s_InFixed = false;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	/// <summary>
	/// Unity 4's list of device languages.
	/// </summary>
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		internal static RuntimePlatform s_Platform = RuntimePlatform.Android;
		internal static bool s_IsEditor;
		internal static SystemLanguage? s_Language;
		internal static string s_PersistentDataPath;

		public static RuntimePlatform platform { get { return s_Platform; } }

		public static bool isEditor { get { return s_IsEditor; } }

		/// <summary>
		/// The machine's culture, unless the host sets another.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (s_Language.HasValue)
				{
					return s_Language.Value;
				}
				string iso = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				string name = iso == "iv" ? "Unknown" : CultureInfo.GetCultureInfo(iso).EnglishName;
				if (name == "Hungarian")
				{
					return SystemLanguage.Hugarian;
				}
				SystemLanguage language;
				return Enum.TryParse(name, out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
				{
					s_PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Airport");
				}
				Directory.CreateDirectory(s_PersistentDataPath);
				return s_PersistentDataPath;
			}
		}

		public static string loadedLevelName { get { return World.s_LoadedLevelName; } }

		public static bool isLoadingLevel { get { return World.s_SceneLoads.Count > 0; } }

		public static void LoadLevel(string name)
		{
			World.RequestLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			World.RequestLoad(name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return World.RequestLoad(levelName, true);
		}

		/// <summary>
		/// No browser here: the URL is logged and kept for the host.
		/// </summary>
		public static void OpenURL(string url)
		{
			Host.openedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			World.s_Quitting = true;
			World.CallOnAll("OnApplicationQuit", null);
			Debug.Log("Application.Quit");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.WriteLog(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Host.WriteLog("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			Host.WriteLog("Error: " + (message == null ? "Null" : message.ToString()));
		}

		/// <summary>
		/// These draw nothing here. In Unity they draw lines only in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	/// <summary>
	/// Kept in a text file under persistentDataPath, written through on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_LoadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (s_Values == null || s_LoadedFrom != path)
				{
					s_Values = new Dictionary<string, string>();
					s_LoadedFrom = path;
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
							}
						}
					}
				}
				return s_Values;
			}
		}

		internal static void Forget()
		{
			s_Values = null;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int result;
			// Every value is stored as text, so a key written with SetString("7") reads back here
			// as the int 7, and GetString on a key set with SetInt(k, 3) gives "3". Unity keeps
			// each key's type and gives the default when it is read as another type.
			return Values.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value;
			float result;
			return Values.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public sealed class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error)
		{
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes;

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

		public byte[] bytes { get { return m_Bytes; } }
	}

	/// <summary>
	/// Text assets are the files under Resources/ beside the program (any extension); other
	/// assets are those the host registers under their resource path.
	/// </summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path)
		{
			Object registered;
			if (s_Registered.TryGetValue(path, out registered))
			{
				return registered;
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string fileName = Path.GetFileName(path);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileNameWithoutExtension(file) == fileName)
				{
					TextAsset asset = new TextAsset();
					asset.name = fileName;
					asset.m_Bytes = File.ReadAllBytes(file);
					return asset;
				}
			}
			return null;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.OSVersion.Platform + " " + Environment.OSVersion.Version; } }

		public static string deviceName { get { return Environment.MachineName; } }

		/// <summary>
		/// Stable for the machine, as a device's id is.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public enum iPhoneGeneration
	{
		Unknown = 0,
		iPad3Gen = 14
	}

	/// <summary>
	/// Unity 4's device facts for iOS; not an iOS device here.
	/// </summary>
	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public static class Screen
	{
		/// <summary>
		/// The size stays fixed at 1024×768 unless the host changes these fields. Unity reports the
		/// size of the real window or display.
		/// </summary>
		internal static int s_Width = 1024;
		internal static int s_Height = 768;

		public static int width { get { return s_Width; } }

		public static int height { get { return s_Height; } }

		/// <summary>
		/// Only a stored value here: setting it rotates nothing, whereas in Unity it changes the
		/// screen's orientation.
		/// </summary>
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}

	public struct LayerMask
	{
		internal static readonly string[] s_BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water" };

		/// <summary>
		/// The engine's built-in layers and the project's own, which the host registers; -1 for others.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int index = Array.IndexOf(s_BuiltIn, layerName);
			if (index >= 0)
			{
				return index;
			}
			return Host.layers.IndexOf(layerName) >= 0 ? 8 + Host.layers.IndexOf(layerName) : -1;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal string methodName;
		internal bool finished;
		internal int lastFrame;
		internal object waitingOn;
		internal float resumeAt;

		internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
