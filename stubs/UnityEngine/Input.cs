// Stand-in for the Unity engine's input: the mouse, touches (on the mobile platforms, where the
// pointer is a finger), a key's release, and the mouse axes. What the pointer does is
// set by Host between frames; each frame reads it once, as the engine does.

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		// What the host has set for the next frame.
		internal static Vector3 s_NextPosition;
		internal static bool s_NextDown;

		static Vector3 s_Position;
		static Vector3 s_LastPosition;
		static bool s_Held;
		static bool s_WasHeld;
		static Touch[] s_Touches = new Touch[0];

		public static bool multiTouchEnabled = true;

		internal static KeyCode s_NextKeyUp;
		static KeyCode s_KeyUp;

		public static Vector3 mousePosition { get { return s_Position; } }

		public static bool GetKeyUp(KeyCode key)
		{
			return key != KeyCode.None && key == s_KeyUp;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_Held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Held && !s_WasHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !s_Held && s_WasHeld;
		}

		/// <summary>
		/// "Mouse X" and "Mouse Y": the pointer's movement this frame at the default sensitivity of 0.1.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
			{
				return (s_Position.x - s_LastPosition.x) * 0.1f;
			}
			if (axisName == "Mouse Y")
			{
				return (s_Position.y - s_LastPosition.y) * 0.1f;
			}
			Debug.LogError("Input Axis " + axisName + " is not setup.");
			return 0f;
		}

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		internal static void NextFrame()
		{
			s_LastPosition = s_Position;
			s_WasHeld = s_Held;
			s_Position = s_NextPosition;
			s_Held = s_NextDown;
			s_KeyUp = s_NextKeyUp;
			s_NextKeyUp = KeyCode.None;
			bool touchScreen = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
			if (touchScreen && (s_Held || s_WasHeld))
			{
				Touch touch = new Touch();
				touch.m_Position = new Vector2(s_Position.x, s_Position.y);
				touch.m_Phase = !s_WasHeld ? TouchPhase.Began : !s_Held ? TouchPhase.Ended : s_Position != s_LastPosition ? TouchPhase.Moved : TouchPhase.Stationary;
				s_Touches = new Touch[] { touch };
			}
			else
			{
				s_Touches = new Touch[0];
			}
		}

		internal static void Reset()
		{
			s_NextPosition = Vector3.zero;
			s_NextDown = false;
			s_Position = Vector3.zero;
			s_LastPosition = Vector3.zero;
			s_Held = false;
			s_WasHeld = false;
			s_Touches = new Touch[0];
			multiTouchEnabled = true;
			s_NextKeyUp = KeyCode.None;
			s_KeyUp = KeyCode.None;
		}
	}
}
