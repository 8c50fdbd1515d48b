// Stand-in for the Unity engine's legacy Animation: named clips with a length and events, states
// with time, speed and wrap mode that advance with game time, events sent as messages to the
// object's scripts when play passes their time. A clip moves only what the curves given to it
// (SetCurve) animate: the local position and scale of the object or of a child.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		internal float m_Length;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public WrapMode wrapMode;

		public float length { get { return m_Length; } }

		internal List<KeyValuePair<string, AnimationCurve>> m_Curves = new List<KeyValuePair<string, AnimationCurve>>();

		/// <summary>
		/// A Transform's "localPosition.x" (y, z) or "localScale.x" (y, z) of the object or the
		/// child at relativePath; a null curve removes the property's curve.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			string key = relativePath + "|" + type.Name + "|" + propertyName;
			m_Curves.RemoveAll(c => c.Key == key);
			if (curve != null)
			{
				m_Curves.Add(new KeyValuePair<string, AnimationCurve>(key, curve));
			}
		}

		/// <summary>
		/// Puts what the curves animate where they are at the given time.
		/// </summary>
		internal void Pose(GameObject go, float time)
		{
			foreach (KeyValuePair<string, AnimationCurve> curve in m_Curves)
			{
				string[] key = curve.Key.Split('|');
				Transform target = key[0].Length == 0 ? go.transform : go.transform.Find(key[0]);
				if (target == null || key[1] != "Transform")
				{
					continue;
				}
				string[] property = key[2].Split('.');
				bool scale = property[0] == "localScale";
				Vector3 v = scale ? target.localScale : target.localPosition;
				float value = curve.Value.Evaluate(time);
				if (property[1] == "x") v.x = value;
				else if (property[1] == "y") v.y = value;
				else v.z = value;
				if (scale)
				{
					target.localScale = v;
				}
				else
				{
					target.localPosition = v;
				}
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	public sealed class AnimationState
	{
		internal Animation m_Animation;
		internal AnimationClip m_Clip;
		internal string m_Name;
		internal float m_Time;
		internal bool m_Enabled;
		// Events exactly at the current time fire on the next advance (a start or a jump).
		internal bool m_FromInclusive = true;

		public float speed = 1f;
		public WrapMode wrapMode;

		public string name { get { return m_Name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip.length; } }

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public float time
		{
			get { return m_Time; }
			set
			{
				m_Time = value;
				m_FromInclusive = true;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? m_Time / length : 0f; }
			set { time = value * length; }
		}

		WrapMode Wrap
		{
			get
			{
				WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : m_Clip.wrapMode != WrapMode.Default ? m_Clip.wrapMode : m_Animation.wrapMode;
				return mode == WrapMode.Default ? WrapMode.Once : mode;
			}
		}

		/// <summary>
		/// Moves the play head and fires the events that it passes; a clip that does not loop
		/// stops and rewinds at its end, as the engine does.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			float from = m_Time;
			float to = m_Time + deltaTime * speed;
			float len = length;
			WrapMode wrap = Wrap;
			bool forward = speed >= 0f;
			if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong)
			{
				int guard = 0;
				while (len > 0f && (forward ? to >= len : to < 0f) && guard++ < 1000)
				{
					Fire(from, forward ? len : 0f, forward);
					from = forward ? 0f : len;
					to += forward ? -len : len;
					m_FromInclusive = true;
					if (!m_Enabled)
					{
						return;
					}
				}
				Fire(from, to, forward);
				m_Time = to;
				Pose();
				return;
			}
			bool ended = forward ? to >= len : to <= 0f;
			if (ended)
			{
				to = forward ? len : 0f;
			}
			Fire(from, to, forward);
			m_Time = to;
			Pose();
			if (ended && wrap != WrapMode.ClampForever && m_Enabled)
			{
				m_Enabled = false;
				m_Time = 0f;
				m_FromInclusive = true;
			}
		}

		internal void Pose()
		{
			if (m_Enabled && m_Clip.m_Curves.Count > 0)
			{
				m_Clip.Pose(m_Animation.gameObject, m_Time);
			}
		}

		void Fire(float from, float to, bool forward)
		{
			bool inclusive = m_FromInclusive;
			m_FromInclusive = false;
			foreach (AnimationEvent e in m_Clip.m_Events.ToArray())
			{
				bool passed = forward
					? (inclusive ? e.time >= from : e.time > from) && e.time <= to
					: (inclusive ? e.time <= from : e.time < from) && e.time >= to;
				if (passed && m_Enabled)
				{
					m_Animation.SendEvent(e);
				}
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		AnimationClip m_Clip;
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		List<string> m_ClipNames = new List<string>();
		bool m_PlayAutomatically = true;
		WrapMode m_WrapMode;

		[NonSerialized]
		List<AnimationState> m_States;

		public AnimationClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public bool playAutomatically
		{
			get { return m_PlayAutomatically; }
			set { m_PlayAutomatically = value; }
		}

		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; }
		}

		List<AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new List<AnimationState>();
					for (int i = 0; i < m_Clips.Count; i++)
					{
						AddState(m_Clips[i], m_ClipNames[i]);
					}
					if (m_Clip != null && Find(m_Clip.name) == null)
					{
						AddState(m_Clip, m_Clip.name);
					}
				}
				return m_States;
			}
		}

		void AddState(AnimationClip clip, string name)
		{
			AnimationState state = new AnimationState();
			state.m_Animation = this;
			state.m_Clip = clip;
			state.m_Name = name;
			m_States.Add(state);
		}

		AnimationState Find(string name)
		{
			return m_States.Find(s => s.m_Name == name);
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip);
			m_ClipNames.Add(newName);
			if (m_States != null)
			{
				AddState(clip, newName);
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.m_Name == name); }
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States).GetEnumerator();
		}

		public bool isPlaying
		{
			get { return States.Exists(s => s.m_Enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.m_Enabled;
		}

		/// <summary>
		/// Plays the default clip; one that is already playing goes on without rewinding.
		/// </summary>
		public bool Play()
		{
			return m_Clip != null && Play(m_Clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in States)
			{
				if (other != state && other.m_Enabled)
				{
					other.m_Enabled = false;
					other.time = 0f;
				}
			}
			if (!state.m_Enabled)
			{
				state.m_Enabled = true;
				state.m_FromInclusive = true;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in States)
			{
				state.m_Enabled = false;
				state.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.m_Enabled = false;
				state.time = 0f;
			}
		}

		/// <summary>
		/// Poses what the playing states animate at their times.
		/// </summary>
		public void Sample()
		{
			foreach (AnimationState state in States)
			{
				state.Pose();
			}
		}

		internal override void EngineAwake()
		{
			if (m_PlayAutomatically && m_Clip != null)
			{
				Play();
			}
		}

		/// <summary>
		/// Sent to the object's scripts with the parameter that the receiving method takes.
		/// </summary>
		internal void SendEvent(AnimationEvent e)
		{
			bool received = false;
			foreach (Component c in gameObject.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed)
				{
					continue;
				}
				Type parameter;
				if (!World.FindMessage(c.GetType(), e.functionName, out parameter))
				{
					continue;
				}
				object value = null;
				if (parameter == typeof(string)) value = e.stringParameter;
				else if (parameter == typeof(float)) value = e.floatParameter;
				else if (parameter == typeof(int)) value = e.intParameter;
				else if (parameter == typeof(AnimationEvent)) value = e;
				else if (parameter != null) value = e.objectReferenceParameter;
				World.CallMethod(c, e.functionName, value, false);
				received = true;
			}
			if (!received)
			{
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
			}
		}

		internal static void AdvanceAll(float deltaTime)
		{
			foreach (Animation animation in World.Components<Animation>())
			{
				if (!animation.enabled || animation.m_States == null)
				{
					continue;
				}
				foreach (AnimationState state in animation.m_States.ToArray())
				{
					if (state.m_Enabled && !animation.m_Destroyed)
					{
						state.Advance(deltaTime);
					}
				}
			}
		}
	}
}
