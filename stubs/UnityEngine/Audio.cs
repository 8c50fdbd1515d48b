// Stand-in for the Unity engine's audio: clips with a length, and sources that play a clip for
// its length (looping or not) at their pitch, with volume and one-shots. No sound is output.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float m_Length;

		public float length { get { return m_Length; } }
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		float m_Pitch = 1f;
		bool m_Loop;
		bool m_PlayOnAwake = true;

		[NonSerialized]
		bool m_Playing;

		[NonSerialized]
		bool m_Paused;

		[NonSerialized]
		float m_Time;

		[NonSerialized]
		float m_Delay;

		[NonSerialized]
		List<float> m_OneShots = new List<float>();

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { m_Pitch = value; }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public bool playOnAwake
		{
			get { return m_PlayOnAwake; }
			set { m_PlayOnAwake = value; }
		}

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		/// <summary>
		/// True while the clip plays, and while a one-shot from this source still sounds.
		/// </summary>
		public bool isPlaying
		{
			get { return (m_Playing && !m_Paused) || (m_OneShots != null && m_OneShots.Count > 0); }
		}

		internal override void EngineAwake()
		{
			if (m_PlayOnAwake && m_Clip != null && enabled)
			{
				Play();
			}
		}

		public void Play()
		{
			Play(0UL);
		}

		/// <summary>
		/// The delay is in samples at 44.1 kHz, as in Unity 4.
		/// </summary>
		public void Play(ulong delay)
		{
			if (m_Paused)
			{
				m_Paused = false;
				return;
			}
			m_Playing = m_Clip != null;
			m_Time = 0f;
			m_Delay = delay / 44100f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
			{
				m_OneShots.Add(clip.length);
			}
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
		}

		public void Pause()
		{
			if (m_Playing)
			{
				m_Paused = true;
			}
		}

		internal void Advance(float deltaTime)
		{
			for (int i = m_OneShots.Count - 1; i >= 0; i--)
			{
				m_OneShots[i] -= deltaTime * Math.Abs(m_Pitch);
				if (m_OneShots[i] <= 0f)
				{
					m_OneShots.RemoveAt(i);
				}
			}
			if (!m_Playing || m_Paused)
			{
				return;
			}
			if (m_Delay > 0f)
			{
				m_Delay -= deltaTime;
				return;
			}
			m_Time += deltaTime * Math.Abs(m_Pitch);
			float length = m_Clip == null ? 0f : m_Clip.length;
			if (m_Time >= length)
			{
				if (m_Loop && length > 0f)
				{
					m_Time %= length;
				}
				else
				{
					m_Playing = false;
					m_Time = 0f;
				}
			}
		}

		internal static void AdvanceAll(float deltaTime)
		{
			foreach (AudioSource source in World.Components<AudioSource>())
			{
				if (source.enabled)
				{
					source.Advance(deltaTime);
				}
			}
		}
	}
}
