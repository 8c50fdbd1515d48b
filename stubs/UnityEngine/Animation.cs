// Stand-in for the Unity engine's legacy Animation: named clips with a length and events, states
// with time, speed and wrap mode that advance with game time, events sent as messages to the
// object's scripts when play passes their time. A clip's curves (SetCurve) pose the local
// positions of the object and its children at the states' times; clips without curves move nothing.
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

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}
	}

	/// <summary>
	/// Keys joined by cubic Hermite segments with the keys' tangents; flat before the first key
	/// and after the last.
	/// </summary>
	public sealed class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1];
				Keyframe b = keys[i];
				if (time <= b.time)
				{
					float dt = b.time - a.time;
					float t = dt > 0f ? (time - a.time) / dt : 1f;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
						+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal float m_Length;
		internal List<AnimationEvent> m_Events = new List<AnimationEvent>();
		internal List<KeyValuePair<string, KeyValuePair<int, AnimationCurve>>> m_Curves = new List<KeyValuePair<string, KeyValuePair<int, AnimationCurve>>>();

		public WrapMode wrapMode;

		public float length { get { return m_Length; } }

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
			m_Events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		/// <summary>
		/// Animates one axis of the local position ("localPosition.x", ".y" or ".z") of the
		/// Transform at relativePath ("" for the animated object itself).
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			int axis = Array.IndexOf(new string[] { "localPosition.x", "localPosition.y", "localPosition.z" }, propertyName);
			if (type != typeof(Transform) || axis < 0)
			{
				throw new ArgumentException("Only a Transform's localPosition axes are animated here: " + propertyName);
			}
			m_Curves.RemoveAll(c => c.Key == relativePath && c.Value.Key == axis);
			m_Curves.Add(new KeyValuePair<string, KeyValuePair<int, AnimationCurve>>(relativePath, new KeyValuePair<int, AnimationCurve>(axis, curve)));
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

		/// <summary>
		/// Puts the clip's curves at the play head, unless an event stopped the state.
		/// </summary>
		internal void Pose()
		{
			if (!m_Enabled)
			{
				return;
			}
			foreach (KeyValuePair<string, KeyValuePair<int, AnimationCurve>> curve in m_Clip.m_Curves)
			{
				Transform target = curve.Key.Length == 0 ? m_Animation.transform : m_Animation.transform.Find(curve.Key);
				if (target != null)
				{
					Vector3 position = target.localPosition;
					position[curve.Value.Key] = curve.Value.Value.Evaluate(m_Time);
					target.localPosition = position;
				}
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
		/// Poses the object at the playing states' times.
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
