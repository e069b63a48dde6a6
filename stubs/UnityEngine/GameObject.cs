// Stand-in for Unity 3.x's GameObject: components, tag, layer, the per-object active flag, Find, messages and shortcuts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_prefab = false;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer = 0;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool activate)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_game_object = this;
			m_components.Add(m_transform);
			Engine.Register(this);
			if (activate)
				Engine.Activate(new Transform[] { m_transform });
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		// Unity 3.x: each object has its own active flag; SetActiveRecursively sets the whole hierarchy.
		public bool active
		{
			get { return m_active; }
			set { SetActive(value); }
		}

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool activeInHierarchy
		{
			// Only this object's own flag is returned, so a child under an inactive parent still
			// reads true here, while Unity's activeInHierarchy is false whenever any ancestor is
			// inactive.
			get { return m_active; }
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_active == value)
				return;
			m_active = value;
			if (value)
				Engine.Activate(new Transform[] { m_transform });
			else
				Engine.Deactivate(this);
		}

		public void SetActiveRecursively(bool value)
		{
			List<Transform> all = m_transform.SelfAndDescendants();
			List<Transform> changed = new List<Transform>();
			foreach (Transform t in all)
				if (t.gameObject.m_active != value)
				{
					t.gameObject.m_active = value;
					changed.Add(t);
				}
			if (value)
				Engine.Activate(changed);
			else
				foreach (Transform t in changed)
					Engine.Deactivate(t.gameObject);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour)
				InitSerializedFields(c, 0);
			c.m_game_object = this;
			m_components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			return AddComponent(Engine.FindType(className));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			Type t = Engine.FindType(type);
			return t == null ? null : GetComponent(t);
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> res = new List<Component>();
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					res.Add(c);
			return res.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (Transform t in m_transform.SelfAndDescendants())
				if (t.gameObject.m_active)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c)
						return c;
				}
			return null;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> res = new List<Component>();
			foreach (Transform t in m_transform.SelfAndDescendants())
				if (includeInactive || t.gameObject.m_active)
					res.AddRange(t.gameObject.GetComponents(type));
			return res.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendTo(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = m_transform; t != null; t = t.m_parent)
				received |= Engine.SendTo(t.gameObject, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in m_transform.SelfAndDescendants())
				received |= Engine.SendTo(t.gameObject, methodName, parameter, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Engine.Objects())
					if (go.m_active && go.name == parts[0] && go.m_transform.m_parent == null)
					{
						Transform t = go.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1));
						if (t != null && t.gameObject.m_active)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.Objects())
				if (go.m_active && go.name == name)
					return go;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Any tag string is matched as it stands in this stub, so an undefined tag just finds
		/// nothing, whereas Unity throws an exception when the tag is not defined in the project's
		/// tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> res = new List<GameObject>();
			foreach (GameObject go in Engine.Objects())
				if (go.m_active && go.tag == tag)
					res.Add(go);
			return res.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Light light { get { return GetComponent<Light>(); } }
	}
}
