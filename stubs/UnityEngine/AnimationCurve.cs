// Stand-in for the Unity engine's animation curves: keys with a time, a value and tangents,
// evaluated as Unity does (cubic Hermite between keys, clamped before the first and after the
// last), for clips that move objects.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		/// <summary>
		/// A key with flat tangents: the curve eases in and out of it.
		/// </summary>
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}
	}

	public sealed class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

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
					float span = b.time - a.time;
					float t = (time - a.time) / span;
					float t2 = t * t;
					float t3 = t2 * t;
					return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * span * a.outTangent
						+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * span * b.inTangent;
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
