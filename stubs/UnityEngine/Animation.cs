// Stand-in for Unity 4's legacy animation (Animation, AnimationState, AnimationClip), Animator, AnimationCurve/Keyframe and Gradient: clip states advance with game time; nothing is sampled onto objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }
		public float frameRate = 60f;
		public WrapMode wrapMode = WrapMode.Default;
		public bool legacy = true;
	}

	public sealed class AnimationState
	{
		internal Animation m_owner;
		internal bool m_playing;
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float speed = 1f;
		public float time;
		public float weight;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;

		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		readonly Queue<string> m_queue = new Queue<string>();
		AnimationClip m_clip;
		// On scene data the default clip is there too (blank, named after the object).
		public AnimationClip clip
		{
			get
			{
				if (m_clip == null && m_gameObject != null && m_gameObject.m_sceneData) Find(m_gameObject.name);
				return m_clip;
			}
			set { m_clip = value; }
		}
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public bool animatePhysics;

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_states) if (s.name == name) return s;
			// On scene data the clips the code asks for are there (blank).
			if (m_gameObject != null && m_gameObject.m_sceneData && name != null)
			{
				AnimationClip c = new AnimationClip(); c.name = name;
				AddClip(c, name);
				return m_states[m_states.Count - 1];
			}
			return null;
		}

		public AnimationState this[string name] { get { return Find(name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			foreach (AnimationState s in m_states) if (s.name == newName) { s.clip = clip; return; }
			m_states.Add(new AnimationState { clip = clip, name = newName, m_owner = this });
			if (m_clip == null) m_clip = clip;
		}
		/// <summary>
		/// The frame range is ignored: unlike Unity, which cuts a clip from firstFrame to
		/// lastFrame, the whole clip is added under the new name.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { m_states.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_states.RemoveAll(s => s.clip == clip); }
		public int GetClipCount() { return m_states.Count; }
		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }

		public bool isPlaying { get { foreach (AnimationState s in m_states) if (s.m_playing) return true; return false; } }
		public bool IsPlaying(string name) { foreach (AnimationState s in m_states) if (s.name == name && s.m_playing) return true; return false; }

		public bool Play() { return clip != null ? Play(clip.name) : (m_states.Count > 0 && Play(m_states[0].name)); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// Unlike Unity, where StopSameLayer leaves other layers playing, every other state is
		/// stopped here whatever the mode or layer, and the queue is cleared.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = Find(animation);
			if (st == null) return false;
			foreach (AnimationState s in m_states) if (s != st) { s.m_playing = false; s.enabled = false; }
			m_queue.Clear();
			st.m_playing = true; st.enabled = true; st.weight = 1f;
			if (st.speed >= 0f && st.time >= st.length) st.time = 0f;
			return true;
		}
		/// <summary>
		/// No fading here: unlike Unity, CrossFade and Blend switch at once to full weight, and
		/// Blend also stops every other state, which Unity leaves playing.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { Play(animation); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		/// <summary>
		/// Unity plays a queued duplicate of the state and returns that; here the named state
		/// itself is returned and queued by name, and CompleteOthers only waits until no state is
		/// playing.
		/// </summary>
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			AnimationState st = Find(animation);
			if (st == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) { st.time = 0f; Play(animation); }
			else m_queue.Enqueue(animation);
			return st;
		}

		public void Stop() { foreach (AnimationState s in m_states) { s.m_playing = false; s.enabled = false; s.time = 0f; } m_queue.Clear(); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.m_playing = false; s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in m_states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }
		/// <summary>
		/// Empty here: Unity applies the current states to the object, but nothing is sampled in
		/// this stub.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		// Called by the player loop each frame: playing states advance; a non-looping state stops at its end.
		internal void Tick(float dt)
		{
			if (!m_enabled || m_gameObject == null || !m_gameObject.activeInHierarchy) return;
			bool finished = false;
			foreach (AnimationState s in m_states)
			{
				if (!s.m_playing) continue;
				s.time += dt * s.speed;
				WrapMode wm = s.wrapMode != WrapMode.Default ? s.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : (s.clip != null ? s.clip.wrapMode : WrapMode.Default));
				if (wm == WrapMode.Loop || wm == WrapMode.PingPong || wm == WrapMode.ClampForever) continue;
				if ((s.speed >= 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f))
				{
					s.time = s.speed >= 0f ? s.length : 0f;
					s.m_playing = false; s.enabled = false;
					finished = true;
				}
			}
			if (finished && !isPlaying && m_queue.Count > 0) Play(m_queue.Dequeue());
		}
	}

	/// <summary>
	/// No state machine runs here, unlike Unity: parameters are only stored, a trigger stays set
	/// until overwritten, and Play does nothing.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		public void SetTrigger(string name) { m_params[name] = true; }
		public void SetBool(string name, bool v) { m_params[name] = v; }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float v) { m_params[name] = v; }
		public void SetInteger(string name, int v) { m_params[name] = v; }
		public void Play(string stateName) { }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public int tangentMode;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; tangentMode = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
	}

	public sealed class AnimationCurve
	{
		/// <summary>
		/// Unity's keys property hands out a copy; this field is the curve's own array, so writing
		/// into it changes the curve.
		/// </summary>
		public Keyframe[] keys;
		public WrapMode preWrapMode = WrapMode.ClampForever, postWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() { keys = new Keyframe[0]; }

		public int length { get { return keys.Length; } }
		public Keyframe this[int index] { get { return keys[index]; } }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		/// <summary>
		/// Unity returns -1 and adds nothing when a key already has this time; here the new key
		/// goes in before that key and its index is returned.
		/// </summary>
		public int AddKey(Keyframe key)
		{
			List<Keyframe> l = new List<Keyframe>(keys);
			int i = 0;
			while (i < l.Count && l[i].time < key.time) i++;
			l.Insert(i, key);
			keys = l.ToArray();
			return i;
		}

		// Cubic Hermite between the surrounding keys, clamped outside them.
		public float Evaluate(float time)
		{
			// preWrapMode and postWrapMode are never read, unlike Unity, which loops or ping-pongs
			// outside the keys when they ask for it.
			if (keys.Length == 0) return 0f;
			if (keys.Length == 1 || time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time) return last.value;
			int i = 0;
			while (i < keys.Length - 2 && time > keys[i + 1].time) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1)) return a.value;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tan = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tan), new Keyframe(timeEnd, valueEnd, tan, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}

	public struct GradientColorKey
	{
		public Color color; public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha; public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public sealed class Gradient
	{
		public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

		// Linear blend between the surrounding keys.
		public Color Evaluate(float time)
		{
			Color c = Color.white;
			if (colorKeys != null && colorKeys.Length > 0)
			{
				c = colorKeys[0].color;
				for (int i = 0; i < colorKeys.Length; i++)
				{
					if (time <= colorKeys[i].time)
					{
						if (i == 0) { c = colorKeys[0].color; break; }
						GradientColorKey a = colorKeys[i - 1], b = colorKeys[i];
						c = Color.Lerp(a.color, b.color, b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f);
						break;
					}
					c = colorKeys[i].color;
				}
			}
			float alpha = 1f;
			if (alphaKeys != null && alphaKeys.Length > 0)
			{
				alpha = alphaKeys[0].alpha;
				for (int i = 0; i < alphaKeys.Length; i++)
				{
					if (time <= alphaKeys[i].time)
					{
						if (i == 0) { alpha = alphaKeys[0].alpha; break; }
						GradientAlphaKey a = alphaKeys[i - 1], b = alphaKeys[i];
						alpha = Mathf.Lerp(a.alpha, b.alpha, b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f);
						break;
					}
					alpha = alphaKeys[i].alpha;
				}
			}
			c.a = alpha;
			return c;
		}
	}
}
