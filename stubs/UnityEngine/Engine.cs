// Stand-in for the Unity player loop: the scene's objects, lifecycle messages, SendMessage, coroutines, Invoke,
// Destroy at the end of the frame and level loading. The host program (host/) builds the levels and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float rate;
		}

		static List<GameObject> s_objects = new List<GameObject>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> s_destroy_queue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static bool s_loading = false;
		static List<Transform> s_pending = new List<Transform>();
		static int s_level_to_load = -1;

		// the host's level builder: creates the objects of level N
		public static Action<int> s_level_builder;
		// where Debug.Log and print lines go
		public static Action<string> s_log = Console.WriteLine;

		/// <summary>
		/// Each call to Frame advances time by this fixed step rather than by the real time that
		/// passed, as it would in Unity.
		/// </summary>
		public const float c_frame_time = 1f / 30f;

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static List<GameObject> Objects()
		{
			List<GameObject> res = new List<GameObject>(s_objects.Count);
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed)
					res.Add(go);
			return res;
		}

		// turns an object built by the host into a prefab asset: out of the scene, its scripts asleep, ready to be
		// instantiated (as the objects that scenes hand to scripts as prefabs)
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				t.gameObject.m_prefab = true;
				s_objects.Remove(t.gameObject);
			}
			return go;
		}

		// every live object of the scene, active or not, in creation order
		public static GameObject[] AllObjects()
		{
			return Objects().ToArray();
		}

		internal static List<T> ActiveComponents<T>() where T : Component
		{
			List<T> res = new List<T>();
			foreach (GameObject go in s_objects)
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components)
						if (c is T && !c.m_destroyed)
							res.Add((T)c);
			return res;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (s_types.TryGetValue(name, out t))
				return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					break;
				t = null;
			}
			s_types[name] = t;
			return t;
		}

		// -------------------------------------------------------------------------------------------------------
		// lifecycle

		internal static void Activate(IEnumerable<Transform> transforms)
		{
			if (s_loading)
			{
				s_pending.AddRange(transforms);
				return;
			}
			foreach (Transform t in new List<Transform>(transforms))
				AwakeAndEnable(t.gameObject);
		}

		static void AwakeAndEnable(GameObject go)
		{
			if (go.m_prefab)
				return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.m_active || go.m_destroyed)
					return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed)
					continue;
				if (!mb.m_awoken)
				{
					mb.m_awoken = true;
					Call(mb, "Awake", null);
				}
				if (mb.m_enabled && !mb.m_enable_called && go.m_active && !mb.m_destroyed)
				{
					mb.m_enable_called = true;
					Call(mb, "OnEnable", null);
				}
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null)
					continue;
				StopCoroutines(mb, null);
				if (mb.m_enable_called)
				{
					mb.m_enable_called = false;
					Call(mb, "OnDisable", null);
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!s_loading && c.gameObject.m_active && c is MonoBehaviour)
				AwakeAndEnable(c.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_awoken || !mb.gameObject.m_active || mb.m_destroyed)
				return;
			if (mb.m_enabled && !mb.m_enable_called)
			{
				mb.m_enable_called = true;
				Call(mb, "OnEnable", null);
			}
			else if (!mb.m_enabled && mb.m_enable_called)
			{
				mb.m_enable_called = false;
				Call(mb, "OnDisable", null);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_destroy_queue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<Transform> all = go.transform.SelfAndDescendants();
				all.Reverse();
				foreach (Transform t in all)
				{
					foreach (Component c in t.gameObject.m_components.ToArray())
						DestroyComponent(c);
					t.gameObject.m_destroyed = true;
				}
				go.transform.SetParent(null, false);
				s_objects.RemoveAll(o => o.m_destroyed);
				return;
			}
			Component comp = (Component)obj;
			DestroyComponent(comp);
			comp.gameObject.m_components.Remove(comp);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
				if (mb.m_enable_called)
				{
					mb.m_enable_called = false;
					Call(mb, "OnDisable", null);
				}
				if (mb.m_awoken)
					Call(mb, "OnDestroy", null);
			}
			c.m_destroyed = true;
		}

		// -------------------------------------------------------------------------------------------------------
		// messages

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] res;
			if (!s_methods.TryGetValue(key, out res))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && list.Find(o => o.GetBaseDefinition() == m.GetBaseDefinition()) == null)
							list.Add(m);
				res = list.ToArray();
				s_methods[key] = res;
			}
			return res;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name)
		{
			return Methods(mb.GetType(), name).Length > 0;
		}

		// calls the message method `name` on one behaviour; returns false when it has none
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo[] methods = Methods(mb.GetType(), name);
			if (methods.Length == 0)
				return false;
			MethodInfo method = null;
			object[] args = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					method = m;
					args = new object[] { arg };
					break;
				}
				if (ps.Length == 0 && method == null)
					method = m;
			}
			if (method == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with " + (arg == null ? "no parameters" : "1 parameter") + " but the function requires 1.");
				return true;
			}
			object result = null;
			try
			{
				result = method.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			if (result is IEnumerator)
				StartCoroutine(mb, (IEnumerator)result, null);
			return true;
		}

		internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object arg)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
				if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
					try
					{
						return (IEnumerator)m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
					}
					catch (TargetInvocationException e)
					{
						LogException(e.InnerException);
					}
			return null;
		}

		internal static bool SendTo(GameObject go, string name, object arg, bool requireActive)
		{
			if (go.m_destroyed || (requireActive && !go.m_active))
				return false;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed)
					received |= Call(mb, name, arg);
			}
			return received;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// -------------------------------------------------------------------------------------------------------
		// coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			co.m_name = name;
			// On an inactive object this quietly hands back a coroutine that is already finished,
			// whereas Unity refuses the start and logs an error.
			if (routine == null || !owner.gameObject.m_active)
			{
				co.m_done = true;
				return co;
			}
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_done)
			{
				co.m_wait_frame = -1;
				co.m_wait_until = -1f;
				co.m_wait_for = null;
				bool more = false;
				try
				{
					more = co.m_routine.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
				}
				if (!more)
				{
					Finish(co);
					return;
				}
				if (co.m_done)
					return;
				object current = co.m_routine.Current;
				Coroutine nested = current as Coroutine;
				if (current is IEnumerator)
					nested = StartCoroutine(co.m_owner, (IEnumerator)current, null);
				// Any other yielded value resumes on the next frame. Unity instead resumes
				// WaitForFixedUpdate at the next fixed step and WaitForEndOfFrame later in the
				// same frame.
				if (nested != null)
				{
					if (nested.m_done)
						continue;
					co.m_wait_for = nested;
					nested.m_waiters.Add(co);
				}
				else if (current is WaitForSeconds)
					co.m_wait_until = Time.time + ((WaitForSeconds)current).m_seconds;
				else
					co.m_wait_frame = Time.frameCount + 1;
				return;
			}
		}

		// a coroutine that ran to its end resumes the ones waiting for it, even when it stopped itself on the way
		static void Finish(Coroutine co)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
			foreach (Coroutine waiter in co.m_waiters.ToArray())
				if (!waiter.m_done && waiter.m_wait_for == co)
					Step(waiter);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner && (name == null || co.m_name == name))
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_wait_for != null)
					continue;
				if (co.m_owner.m_destroyed || !co.m_owner.gameObject.m_active)
					continue;
				if ((co.m_wait_frame >= 0 && Time.frameCount >= co.m_wait_frame) || (co.m_wait_until >= 0f && Time.time >= co.m_wait_until))
					Step(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.time = Time.time + time;
			e.rate = rate;
			s_invokes.Add(e);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Exists(e => e.owner == (object)owner && e.method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.owner.m_destroyed)
				{
					s_invokes.Remove(e);
					continue;
				}
				if (!e.owner.gameObject.m_active || Time.time < e.time || !s_invokes.Contains(e))
					continue;
				if (e.rate < 0f)
					s_invokes.Remove(e);
				else
					e.time = e.rate > 0f ? e.time + e.rate : Time.time + c_frame_time;
				if (!Call(e.owner, e.method, null))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		// -------------------------------------------------------------------------------------------------------
		// the frame

		static List<MonoBehaviour> Behaviours(string method, bool started)
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components)
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_started == started && HasMethod(mb, method))
							res.Add(mb);
					}
			return res;
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour mb in Behaviours(method, true))
				if (!mb.m_destroyed && mb.m_enabled && mb.gameObject.m_active)
					Call(mb, method, null);
		}

		static void RunStarts()
		{
			List<MonoBehaviour> to_start = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.m_active && !go.m_destroyed)
					foreach (Component c in go.m_components)
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && !mb.m_destroyed && mb.m_enabled && mb.m_awoken && !mb.m_started)
							to_start.Add(mb);
					}
			foreach (MonoBehaviour mb in to_start)
				if (!mb.m_started && !mb.m_destroyed && mb.m_enabled && mb.gameObject.m_active)
				{
					mb.m_started = true;
					Call(mb, "Start", null);
				}
		}

		static void RunGUI()
		{
			foreach (Event e in Event.BuildFrameEvents())
			{
				GUI.BeginEvent(e);
				foreach (MonoBehaviour mb in Behaviours("OnGUI", true))
					if (!mb.m_destroyed && mb.m_enabled && mb.gameObject.m_active)
					{
						GUI.BeginOnGUI();
						Call(mb, "OnGUI", null);
						GUI.EndOnGUI();
					}
				GUI.EndEvent();
			}
		}

		// runs one frame of 1/30 s (times Time.timeScale)
		public static void Frame()
		{
			Time.Advance(c_frame_time);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate and the physics step run exactly once per frame here, over the frame's
			// deltaTime, whereas Unity runs them zero or more times per frame on its own fixed
			// timestep.
			if (Time.timeScale > 0f)
			{
				CallAll("FixedUpdate");
				Physics.Simulate(Time.deltaTime);
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines();
			foreach (Component c in ActiveComponents<Component>())
				if (!c.m_destroyed && c.gameObject.m_active && (!(c is Behaviour) || ((Behaviour)c).m_enabled))
					c.EngineUpdate();
			CallAll("LateUpdate");
			RunGUI();
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> pair in s_destroy_queue.ToArray())
				if (pair.Value <= Time.time)
				{
					s_destroy_queue.Remove(pair);
					if (!pair.Key.m_destroyed)
						DestroyNow(pair.Key);
				}
			if (s_level_to_load >= 0)
			{
				int level = s_level_to_load;
				s_level_to_load = -1;
				LoadLevelNow(level, true);
			}
		}

		internal static void RequestLevel(int level)
		{
			s_level_to_load = level;
		}

		// loads level N now: the old objects go (but those kept by DontDestroyOnLoad), the host builds the new ones,
		// then Awake/OnEnable of the new objects, then OnLevelWasLoaded (not for the first level), Start before the first Update
		public static void LoadLevelNow(int level, bool sendLevelWasLoaded)
		{
			foreach (GameObject go in Objects())
				if (!go.m_keep_on_load && !go.m_destroyed && go.transform.m_parent == null)
					DestroyNow(go);
			s_destroy_queue.RemoveAll(p => p.Key.m_destroyed);
			Application.s_loaded_level = level;
			Time.OnLevelLoaded();
			s_loading = true;
			try
			{
				if (s_level_builder != null)
					s_level_builder(level);
			}
			finally
			{
				s_loading = false;
			}
			List<Transform> pending = new List<Transform>(s_pending);
			s_pending.Clear();
			foreach (Transform t in pending)
				if (!t.gameObject.m_destroyed && t.gameObject.m_active)
					AwakeAndEnable(t.gameObject);
			if (sendLevelWasLoaded)
				foreach (GameObject go in Objects())
					SendTo(go, "OnLevelWasLoaded", level, true);
		}

		// forgets the whole scene and the timers (tests start from a clean engine)
		public static void Reset()
		{
			foreach (GameObject go in Objects())
				go.m_destroyed = true;
			s_objects.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroy_queue.Clear();
			s_pending.Clear();
			s_level_to_load = -1;
			s_loading = false;
			Time.Reset();
		}
	}
}
