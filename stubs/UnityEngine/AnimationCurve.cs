// Stand-in for the Unity engine's AnimationCurve and Keyframe: keys of time and value with
// tangents, evaluated between keys as the engine does (cubic Hermite), held at the end keys
// outside them. Animation clips use them to move the objects that they animate.
using System;

namespace UnityEngine
{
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

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } }

		public int length { get { return m_Keys.Length; } }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
			{
				return 0f;
			}
			if (time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			for (int i = 1; i < m_Keys.Length; i++)
			{
				if (time <= m_Keys[i].time)
				{
					Keyframe a = m_Keys[i - 1];
					Keyframe b = m_Keys[i];
					float dt = b.time - a.time;
					if (dt <= 0f)
					{
						return b.value;
					}
					float t = (time - a.time) / dt;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
						+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
