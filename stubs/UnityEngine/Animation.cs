// Stand-in for Unity 3's legacy animation: Animation, AnimationState, AnimationClip, AnimationCurve, Keyframe, AnimationEvent, WrapMode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public struct Keyframe
	{
		float m_time, m_value, m_in_tangent, m_out_tangent;
		int m_tangent_mode;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_time = time;
			m_value = value;
			m_in_tangent = inTangent;
			m_out_tangent = outTangent;
			m_tangent_mode = 0;
		}

		public float time { get { return m_time; } set { m_time = value; } }
		public float value { get { return m_value; } set { m_value = value; } }
		public float inTangent { get { return m_in_tangent; } set { m_in_tangent = value; } }
		public float outTangent { get { return m_out_tangent; } set { m_out_tangent = value; } }
		public int tangentMode { get { return m_tangent_mode; } set { m_tangent_mode = value; } }
	}

	// keys evaluated as Hermite splines with their tangents; outside the keys Loop and PingPong repeat, others clamp
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_keys = new Keyframe[0];
		[SerializeField] WrapMode m_pre_wrap = WrapMode.ClampForever, m_post_wrap = WrapMode.ClampForever;

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_keys.Clone(); }
			set
			{
				m_keys = value != null ? (Keyframe[])value.Clone() : new Keyframe[0];
				Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public Keyframe this[int index] { get { return m_keys[index]; } }
		public int length { get { return m_keys.Length; } }
		public WrapMode preWrapMode { get { return m_pre_wrap; } set { m_pre_wrap = value; } }
		public WrapMode postWrapMode { get { return m_post_wrap; } set { m_post_wrap = value; } }

		// the new key's index, -1 when there is already a key at that time
		public int AddKey(Keyframe key)
		{
			int ix = 0;
			while (ix < m_keys.Length && m_keys[ix].time < key.time)
				ix++;
			if (ix < m_keys.Length && m_keys[ix].time == key.time)
				return -1;
			List<Keyframe> list = new List<Keyframe>(m_keys);
			list.Insert(ix, key);
			m_keys = list.ToArray();
			return ix;
		}

		// with a smooth tangent through its neighbours
		public int AddKey(float time, float value)
		{
			int ix = AddKey(new Keyframe(time, value));
			if (ix > 0 && ix < m_keys.Length - 1)
			{
				Keyframe a = m_keys[ix - 1], b = m_keys[ix + 1];
				float slope = (b.value - a.value) / (b.time - a.time);
				m_keys[ix].inTangent = slope;
				m_keys[ix].outTangent = slope;
			}
			return ix;
		}

		public int MoveKey(int index, Keyframe key)
		{
			RemoveKey(index);
			return AddKey(key);
		}

		public void RemoveKey(int index)
		{
			List<Keyframe> list = new List<Keyframe>(m_keys);
			list.RemoveAt(index);
			m_keys = list.ToArray();
		}

		public float Evaluate(float time)
		{
			int n = m_keys.Length;
			if (n == 0)
				return 0f;
			if (n == 1)
				return m_keys[0].value;
			float first = m_keys[0].time, last = m_keys[n - 1].time, len = last - first;
			if (time < first || time > last)
			{
				WrapMode wrap = time < first ? m_pre_wrap : m_post_wrap;
				if (wrap == WrapMode.Loop && len > 0f)
					time = first + Mathf.Repeat(time - first, len);
				else if (wrap == WrapMode.PingPong && len > 0f)
					time = first + Mathf.PingPong(time - first, len);
				else
					return time < first ? m_keys[0].value : m_keys[n - 1].value;
			}
			int i = 0;
			while (i < n - 2 && time > m_keys[i + 1].time)
				i++;
			Keyframe k0 = m_keys[i], k1 = m_keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
				return k1.value;
			float s = (time - k0.time) / dt;
			float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
			if (float.IsInfinity(m0) || float.IsInfinity(m1) || float.IsNaN(m0) || float.IsNaN(m1))
				return s < 1f ? k0.value : k1.value;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
		[NonSerialized] internal AnimationState m_state;

		public AnimationState animationState { get { return m_state; } }
	}

	// curves bound to (child path, component type, property) and events; length is the last key time of its curves
	public class AnimationClip : Object
	{
		internal class Binding
		{
			public string path;
			public Type type;
			public string property;
			public AnimationCurve curve;
		}

		internal List<Binding> m_bindings = new List<Binding>();
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();
		float m_frame_rate = 60f;
		WrapMode m_wrap_mode = WrapMode.Default;

		public AnimationClip()
		{
		}

		public float frameRate { get { return m_frame_rate; } set { m_frame_rate = value; } }
		public WrapMode wrapMode { get { return m_wrap_mode; } set { m_wrap_mode = value; } }

		public float length
		{
			get
			{
				float res = 0f;
				foreach (Binding b in m_bindings)
					if (b.curve.length > 0)
						res = Mathf.Max(res, b.curve[b.curve.length - 1].time);
				return res;
			}
		}

		// a null curve removes the binding
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			relativePath = relativePath ?? "";
			m_bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null)
				m_bindings.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}

		public void ClearCurves()
		{
			m_bindings.Clear();
		}

		public void AddEvent(AnimationEvent evt)
		{
			int ix = 0;
			while (ix < m_events.Count && m_events[ix].time <= evt.time)
				ix++;
			m_events.Insert(ix, evt);
		}

		public AnimationEvent[] events
		{
			get { return m_events.ToArray(); }
			set
			{
				m_events.Clear();
				if (value != null)
					foreach (AnimationEvent e in value)
						AddEvent(e);
			}
		}
	}

	// a clip playing on an Animation: enabled while playing, time advancing by speed
	public class AnimationState
	{
		internal Animation m_animation;
		internal AnimationClip m_clip;
		internal string m_name;
		internal bool m_enabled, m_fresh;
		internal float m_time, m_speed = 1f, m_weight;
		internal WrapMode m_wrap_mode;
		int m_layer;

		public string name { get { return m_name; } set { m_name = value; } }
		public AnimationClip clip { get { return m_clip; } }
		public float length { get { return m_clip != null ? m_clip.length : 0f; } }
		public float speed { get { return m_speed; } set { m_speed = value; } }
		public float normalizedSpeed { get { return length > 0f ? m_speed / length : 0f; } set { m_speed = value * length; } }
		public float time { get { return m_time; } set { m_time = value; } }
		public float normalizedTime { get { return length > 0f ? m_time / length : 0f; } set { m_time = value * length; } }
		public float weight { get { return m_weight; } set { m_weight = value; } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public WrapMode wrapMode { get { return m_wrap_mode; } set { m_wrap_mode = value; } }

		// disabling pauses it where it is; enabling plays it on
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (value && !m_enabled)
					m_fresh = true;
				m_enabled = value;
			}
		}

		internal WrapMode EffectiveWrap()
		{
			WrapMode w = m_wrap_mode != WrapMode.Default ? m_wrap_mode : m_animation != null ? m_animation.wrapMode : WrapMode.Default;
			return w == WrapMode.Default ? WrapMode.Once : w;
		}

		// the clip time shown at state time t
		internal float SampleTime(float t)
		{
			float len = length;
			WrapMode w = EffectiveWrap();
			if (w == WrapMode.Loop)
				return len > 0f ? Mathf.Repeat(t, len) : 0f;
			if (w == WrapMode.PingPong)
				return len > 0f ? Mathf.PingPong(t, len) : 0f;
			return Mathf.Clamp(t, 0f, len);
		}
	}

	// Each frame (scaled time) the playing states advance by speed, their curves are applied to the object (or the
	// child at the curve's path) and the events they pass are sent to the object's scripts. Once/Default stop at the end.
	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip m_clip;
		bool m_play_automatically = true, m_animate_physics = false;
		WrapMode m_wrap_mode = WrapMode.Default;
		List<string> m_names = new List<string>();
		List<AnimationClip> m_clips = new List<AnimationClip>();

		[NonSerialized] List<AnimationState> m_states;
		// the last frame this was updated (a gap means it was enabled or activated again), whether a script has
		// played or stopped it since then (then playAutomatically leaves it alone), whether playAutomatically was seen to
		[NonSerialized] int m_last_frame = -10;
		[NonSerialized] bool m_told, m_auto_done;

		public AnimationClip clip { get { return m_clip; } set { m_clip = value; } }
		public bool playAutomatically { get { return m_play_automatically; } set { m_play_automatically = value; } }
		public bool animatePhysics { get { return m_animate_physics; } set { m_animate_physics = value; } }

		// setting it sets every state's wrap mode
		public WrapMode wrapMode
		{
			get { return m_wrap_mode; }
			set
			{
				m_wrap_mode = value;
				foreach (AnimationState s in States())
					s.m_wrap_mode = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States())
					if (s.m_enabled)
						return true;
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in States())
					if (s.m_name == name)
						return s;
				return null;
			}
		}

		List<AnimationState> States()
		{
			if (m_states == null)
			{
				m_states = new List<AnimationState>();
				if (m_clip != null && !m_clips.Contains(m_clip))
				{
					m_names.Add(m_clip.name);
					m_clips.Add(m_clip);
				}
				for (int i = 0; i < m_names.Count; i++)
					if (m_clips[i] != null)
						m_states.Add(NewState(m_clips[i], m_names[i]));
			}
			// Unity starts playAutomatically when the object wakes up: asked before its first update, it already plays
			if (!m_auto_done && m_last_frame < 0 && m_enabled && gameObject != null && gameObject.m_active)
				AutoPlay();
			return m_states;
		}

		AnimationState NewState(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.m_animation = this;
			s.m_clip = clip;
			s.m_name = name;
			s.m_wrap_mode = clip.wrapMode;
			return s;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States()).GetEnumerator();
		}

		public int GetClipCount()
		{
			return States().Count;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.m_clip : null;
		}

		// a clip with that name is replaced
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("Animation.AddClip: the clip is null");
				return;
			}
			AnimationState old = this[newName];
			if (old != null)
			{
				old.m_clip = clip;
				m_clips[m_names.IndexOf(newName)] = clip;
				return;
			}
			m_names.Add(newName);
			m_clips.Add(clip);
			m_states.Add(NewState(clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			foreach (AnimationState s in States().ToArray())
				if (s.m_name == clipName)
					RemoveState(s);
		}

		public void RemoveClip(AnimationClip clip)
		{
			foreach (AnimationState s in States().ToArray())
				if (s.m_clip == clip)
					RemoveState(s);
		}

		void RemoveState(AnimationState s)
		{
			int ix = m_states.IndexOf(s);
			m_states.RemoveAt(ix);
			m_names.RemoveAt(ix);
			m_clips.RemoveAt(ix);
			s.m_enabled = false;
			s.m_animation = null;
		}

		// plays the default clip
		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			m_told = true;
			if (m_clip == null)
				return false;
			AnimationState found = null;
			foreach (AnimationState s in States())
				if (s.m_clip == m_clip && (found == null || s.m_name == m_clip.name))
					found = s;
			if (found == null)
			{
				AddClip(m_clip, m_clip.name);
				found = this[m_clip.name];
			}
			return PlayState(found);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		// stops the others; a state already playing goes on without rewinding
		public bool Play(string animation, PlayMode mode)
		{
			m_told = true;
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			return PlayState(s);
		}

		bool PlayState(AnimationState s)
		{
			// Every other playing state is stopped here, whatever its layer and whatever PlayMode
			// was passed in. Unity's StopSameLayer leaves states on other layers playing.
			foreach (AnimationState other in States())
				if (other != s && other.m_enabled)
					StopState(other);
			s.enabled = true;
			s.m_weight = 1f;
			return true;
		}

		/// <summary>
		/// This stub switches to the animation at once, with the other states stopped. Unity
		/// instead fades it in over a default of 0.3 seconds.
		/// </summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// The fade length is ignored: the clip starts at once at full weight. Unity blends from
		/// the playing states into it over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		// stopping rewinds
		public void Stop()
		{
			m_told = true;
			foreach (AnimationState s in States())
				StopState(s);
		}

		public void Stop(string name)
		{
			m_told = true;
			AnimationState s = this[name];
			if (s != null)
				StopState(s);
		}

		static void StopState(AnimationState s)
		{
			s.m_enabled = false;
			s.m_time = 0f;
			s.m_weight = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState s in States())
				s.m_time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.m_time = 0f;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.m_enabled;
		}

		// applies the playing states at their current time
		public void Sample()
		{
			foreach (AnimationState s in States().ToArray())
				if (s.m_enabled)
					Apply(s.m_clip, s.SampleTime(s.m_time));
		}

		internal override void EngineUpdate()
		{
			int frame = Time.frameCount;
			if (m_last_frame >= 0 && m_last_frame != frame - 1)
				m_auto_done = false;
			if (!m_auto_done)
				AutoPlay();
			m_told = false;
			m_last_frame = frame;
			// The states advance by the frame's scaled deltaTime even when animatePhysics is set.
			// Unity then steps the animation in the physics loop instead.
			float dt = Time.deltaTime;
			foreach (AnimationState s in States().ToArray())
			{
				if (!s.m_enabled || s.m_animation != this)
					continue;
				float from = s.m_time, len = s.length, to = from + dt * s.m_speed;
				bool fresh = s.m_fresh, end = false;
				s.m_fresh = false;
				WrapMode wrap = s.EffectiveWrap();
				if (wrap == WrapMode.Once && (s.m_speed >= 0f ? to >= len : to <= 0f))
				{
					to = s.m_speed >= 0f ? len : 0f;
					end = true;
				}
				s.m_time = to;
				// The curve values are written in full, whatever the state's weight. Unity blends
				// the playing states by their weights.
				Apply(s.m_clip, s.SampleTime(to));
				FireEvents(s, wrap, from, to, fresh);
				if (end && s.m_enabled && s.m_time == to)
					StopState(s);
			}
		}

		// on the first update and when enabled or activated again (from the start), unless a script has played or stopped it
		void AutoPlay()
		{
			m_auto_done = true;
			if (m_told || !m_play_automatically || m_clip == null)
				return;
			if (m_last_frame >= 0)
				Stop();
			Play();
		}

		// -------------------------------------------------------------------------------------------------------
		// events

		void FireEvents(AnimationState s, WrapMode wrap, float from, float to, bool fresh)
		{
			List<AnimationEvent> events = s.m_clip.m_events;
			if (events.Count == 0 || (from == to && !fresh))
				return;
			bool forward = to >= from;
			float lo = forward ? from : to, hi = forward ? to : from, len = s.length;
			bool lo_incl = forward ? fresh : true, hi_incl = forward ? true : fresh;
			List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
			foreach (AnimationEvent e in events)
			{
				if (wrap == WrapMode.Loop && len > 0f)
					Crossings(e, e.time, len, lo, hi, lo_incl, hi_incl, due);
				else if (wrap == WrapMode.PingPong && len > 0f)
				{
					Crossings(e, e.time, 2f * len, lo, hi, lo_incl, hi_incl, due);
					if (e.time > 0f && e.time < len)
						Crossings(e, 2f * len - e.time, 2f * len, lo, hi, lo_incl, hi_incl, due);
				}
				else
					Crossings(e, e.time, 0f, lo, hi, lo_incl, hi_incl, due);
			}
			due.Sort((a, b) => forward ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<float, AnimationEvent> pair in due)
			{
				if (!gameObject || !gameObject.m_active || m_destroyed)
					return;
				Fire(s, pair.Value);
			}
		}

		// the times phase + k * period (period 0: phase alone) between lo and hi
		static void Crossings(AnimationEvent e, float phase, float period, float lo, float hi, bool lo_incl, bool hi_incl, List<KeyValuePair<float, AnimationEvent>> res)
		{
			float t = period > 0f ? phase + (float)Math.Floor((lo - phase) / period) * period : phase;
			for (int n = 0; n < 1000; n++, t += period)
			{
				if (t > hi || (t == hi && !hi_incl))
					return;
				if (t > lo || (t == lo && lo_incl))
					res.Add(new KeyValuePair<float, AnimationEvent>(t, e));
				if (period <= 0f)
					return;
			}
		}

		// to each script of the object that has the function: the AnimationEvent when it takes one, else the parameter
		// of the type it takes (float, int, string, object reference), or nothing
		void Fire(AnimationState s, AnimationEvent e)
		{
			e.m_state = s;
			bool received = false;
			foreach (Component c in gameObject.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				object arg;
				if (mb != null && !mb.m_destroyed && EventArgument(mb.GetType(), e, out arg))
					received |= Engine.Call(mb, e.functionName, arg);
			}
			if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}

		static bool EventArgument(Type type, AnimationEvent e, out object arg)
		{
			arg = null;
			bool found = false;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != e.functionName || ps.Length > 1)
						continue;
					found = true;
					if (ps.Length == 0)
						continue;
					Type p = ps[0].ParameterType;
					if (p.IsAssignableFrom(typeof(AnimationEvent)))
					{
						arg = e;
						return true;
					}
					if (p == typeof(float))
						arg = e.floatParameter;
					else if (p == typeof(int))
						arg = e.intParameter;
					else if (p.IsEnum)
						arg = Enum.ToObject(p, e.intParameter);
					else if (p == typeof(string))
						arg = e.stringParameter;
					else if (typeof(Object).IsAssignableFrom(p))
						arg = p.IsInstanceOfType(e.objectReferenceParameter) ? e.objectReferenceParameter : null;
				}
			return found;
		}

		// -------------------------------------------------------------------------------------------------------
		// curves

		void Apply(AnimationClip clip, float t)
		{
			if (clip == null)
				return;
			Dictionary<Transform, Pose> poses = new Dictionary<Transform, Pose>();
			foreach (AnimationClip.Binding b in clip.m_bindings)
			{
				Transform target = b.path == "" ? transform : transform.Find(b.path);
				if (target == null || b.type == null)
					continue;
				float v = b.curve.Evaluate(t);
				if (b.type == typeof(Transform))
				{
					Pose pose;
					if (!poses.TryGetValue(target, out pose))
						poses[target] = pose = new Pose(target);
					if (pose.Set(b.property, v))
						continue;
				}
				if (b.type == typeof(Material))
					ApplyMaterial(target.gameObject, b.property, v);
				else
					ApplyMember(target.gameObject.GetComponent(b.type), b.property, v);
			}
			foreach (Pose pose in poses.Values)
				pose.Write();
		}

		// the animated transform values of one transform, written together (rotation normalized)
		class Pose
		{
			Transform m_t;
			Vector3 m_pos, m_scale, m_euler;
			Quaternion m_rot;
			bool m_pos_set, m_scale_set, m_rot_set, m_euler_set;

			public Pose(Transform t)
			{
				m_t = t;
				m_pos = t.localPosition;
				m_scale = t.localScale;
				m_rot = t.localRotation;
				m_euler = t.localEulerAngles;
			}

			public bool Set(string property, float v)
			{
				int dot = property.LastIndexOf('.');
				if (dot < 0)
					return false;
				string name = MemberName(property.Substring(0, dot));
				int ix = "xyzw".IndexOf(property.Substring(dot + 1));
				if (ix < 0 || property.Length - dot != 2)
					return false;
				if (name == "localPosition" && ix < 3)
				{
					m_pos[ix] = v;
					m_pos_set = true;
				}
				else if (name == "localScale" && ix < 3)
				{
					m_scale[ix] = v;
					m_scale_set = true;
				}
				else if (name == "localRotation")
				{
					m_rot[ix] = v;
					m_rot_set = true;
				}
				else if ((name == "localEulerAngles" || name == "localEulerAnglesBaked" || name == "localEulerAnglesRaw") && ix < 3)
				{
					m_euler[ix] = v;
					m_euler_set = true;
				}
				else
					return false;
				return true;
			}

			public void Write()
			{
				if (m_pos_set)
					m_t.localPosition = m_pos;
				if (m_scale_set)
					m_t.localScale = m_scale;
				if (m_euler_set)
					m_t.localEulerAngles = m_euler;
				if (m_rot_set)
				{
					float mag = Mathf.Sqrt(m_rot.x * m_rot.x + m_rot.y * m_rot.y + m_rot.z * m_rot.z + m_rot.w * m_rot.w);
					if (mag > 1e-6f)
						m_t.localRotation = new Quaternion(m_rot.x / mag, m_rot.y / mag, m_rot.z / mag, m_rot.w / mag);
				}
			}
		}

		// "m_LocalPosition" -> "localPosition"
		static string MemberName(string name)
		{
			if (name.StartsWith("m_") && name.Length > 2)
				return char.ToLowerInvariant(name[2]) + name.Substring(3);
			return name;
		}

		// "_Color.a" (r g b a or x y z w), "_MainTex.offset.x", "_MainTex.scale.y"; anything else is held as a float
		static void ApplyMaterial(GameObject go, string property, float v)
		{
			Renderer r = go.GetComponent<Renderer>();
			Material m = r != null ? r.material : null;
			if (m == null)
				return;
			int dot = property.IndexOf('.');
			string name = dot < 0 ? property : property.Substring(0, dot), rest = dot < 0 ? "" : property.Substring(dot + 1);
			int ix = rest.Length == 1 ? Math.Max("rgba".IndexOf(rest), "xyzw".IndexOf(rest)) : -1;
			if (ix >= 0)
			{
				Color c = m.GetColor(name);
				c[ix] = v;
				m.SetColor(name, c);
			}
			else if (rest == "offset.x" || rest == "offset.y")
			{
				Vector2 o = m.GetTextureOffset(name);
				o[rest == "offset.x" ? 0 : 1] = v;
				m.SetTextureOffset(name, o);
			}
			else if (rest == "scale.x" || rest == "scale.y")
			{
				Vector2 s = m.GetTextureScale(name);
				s[rest == "scale.x" ? 0 : 1] = v;
				m.SetTextureScale(name, s);
			}
			else
				m.SetFloat(property, v);
		}

		// a field or property of the component, dotting into struct members ("m_Intensity" also finds "intensity")
		static void ApplyMember(Component c, string property, float v)
		{
			if (c == null)
				return;
			try
			{
				SetPath(c, property.Split('.'), 0, v);
			}
			catch (Exception)
			{
			}
		}

		static object SetPath(object target, string[] parts, int i, float v)
		{
			MemberInfo member = FindMember(target.GetType(), parts[i]);
			if (member == null)
				return target;
			FieldInfo f = member as FieldInfo;
			PropertyInfo p = member as PropertyInfo;
			Type type = f != null ? f.FieldType : p.PropertyType;
			object value;
			if (i == parts.Length - 1)
			{
				if (type == typeof(float))
					value = v;
				else if (type == typeof(double))
					value = (double)v;
				else if (type == typeof(int))
					value = Mathf.RoundToInt(v);
				else if (type == typeof(bool))
					value = v >= 0.5f;
				else
					return target;
			}
			else
			{
				object child = f != null ? f.GetValue(target) : p.GetValue(target, null);
				if (child == null)
					return target;
				value = SetPath(child, parts, i + 1, v);
			}
			if (f != null)
				f.SetValue(target, value);
			else if (p.CanWrite)
				p.SetValue(target, value, null);
			return target;
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (string n in new string[] { name, MemberName(name) })
			{
				FieldInfo f = type.GetField(n, flags);
				if (f != null)
					return f;
				PropertyInfo p = type.GetProperty(n, flags);
				if (p != null && p.GetIndexParameters().Length == 0)
					return p;
			}
			return null;
		}
	}
}
