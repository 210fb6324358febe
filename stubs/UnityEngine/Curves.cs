// Stand-in for UnityEngine's AnimationCurve, Keyframe, WrapMode and Gradient (not Unity): curves and gradients that evaluate their keys.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode {
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public struct Keyframe {
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value) {
			this.time = time; this.value = value; this.inTangent = 0f; this.outTangent = 0f;
		}
		public Keyframe(float time, float value, float inTangent, float outTangent) {
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve {
		List<Keyframe> m_keys = new List<Keyframe>();
		WrapMode m_postWrapMode = WrapMode.ClampForever;

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys {
			get { return m_keys.ToArray(); }
			set {
				m_keys = value == null ? new List<Keyframe>() : new List<Keyframe>(value);
				sortKeys();
			}
		}
		public int length { get { return m_keys.Count; } }
		public WrapMode postWrapMode { get { return m_postWrapMode; } set { m_postWrapMode = value; } }

		void sortKeys() {
			// stable sort by time
			Keyframe[] arr = m_keys.ToArray();
			int[] order = new int[arr.Length];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (a, b) => {
				int c = arr[a].time.CompareTo(arr[b].time);
				return c != 0 ? c : a.CompareTo(b);
			});
			m_keys.Clear();
			for (int i = 0; i < order.Length; i++) m_keys.Add(arr[order[i]]);
		}

		public int AddKey(Keyframe key) {
			int index = 0;
			for (; index < m_keys.Count; index++) {
				if (m_keys[index].time == key.time) return -1;
				if (m_keys[index].time > key.time) break;
			}
			m_keys.Insert(index, key);
			return index;
		}

		public float Evaluate(float time) {
			int count = m_keys.Count;
			if (count == 0) return 0f;
			if (count == 1) return m_keys[0].value;
			float start = m_keys[0].time, end = m_keys[count - 1].time;
			if (time > end) time = wrapTime(time, start, end, m_postWrapMode);
			// Any time before the first key gives that key's value because this stub has no
			// preWrapMode, while Unity's curves can also loop or ping-pong before the first key.
			if (time <= start) return m_keys[0].value;
			if (time >= end) return m_keys[count - 1].value;
			int i = 1;
			while (i < count - 1 && m_keys[i].time < time) i++;
			return hermite(m_keys[i - 1], m_keys[i], time);
		}

		static float wrapTime(float time, float start, float end, WrapMode mode) {
			float span = end - start;
			if (span <= 0f) return start;
			if (mode == WrapMode.Loop) return start + Mathf.Repeat(time - start, span);
			if (mode == WrapMode.PingPong) return start + Mathf.PingPong(time - start, span);
			return time < start ? start : end;
		}

		static float hermite(Keyframe k0, Keyframe k1, float time) {
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k0.value;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return k0.value;
			float t = (time - k0.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float a = 2f * t3 - 3f * t2 + 1f;
			float b = t3 - 2f * t2 + t;
			float c = t3 - t2;
			float d = -2f * t3 + 3f * t2;
			return a * k0.value + b * m0 + c * m1 + d * k1.value;
		}
	}

	public struct GradientColorKey {
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time) { this.color = col; this.time = time; }
	}

	public class Gradient {
		GradientColorKey[] m_colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };

		public GradientColorKey[] colorKeys {
			get { return (GradientColorKey[])m_colorKeys.Clone(); }
			set {
				m_colorKeys = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone();
				Array.Sort(m_colorKeys, (p, q) => p.time.CompareTo(q.time));
			}
		}

		public Color Evaluate(float time) {
			time = Mathf.Clamp01(time);
			Color c = Color.white;
			int n = m_colorKeys.Length;
			if (n > 0) {
				if (time <= m_colorKeys[0].time) c = m_colorKeys[0].color;
				else if (time >= m_colorKeys[n - 1].time) c = m_colorKeys[n - 1].color;
				else {
					int i = 1;
					while (i < n - 1 && m_colorKeys[i].time < time) i++;
					GradientColorKey k0 = m_colorKeys[i - 1], k1 = m_colorKeys[i];
					float span = k1.time - k0.time;
					c = span <= 0f ? k1.color : Color.Lerp(k0.color, k1.color, (time - k0.time) / span);
				}
			}
			c.a = 1f; // Unity's default alpha keys: opaque
			return c;
		}
	}
}
