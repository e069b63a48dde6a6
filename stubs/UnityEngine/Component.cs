// Stand-in for Unity's Component and Behaviour: the owner object, GetComponent, messages, shortcuts, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_game_object;

		public GameObject gameObject
		{
			get { return m_game_object; }
		}

		public Transform transform
		{
			get { return m_game_object.transform; }
		}

		public override string name
		{
			get { return m_game_object.name; }
			set { m_game_object.name = value; }
		}

		public string tag
		{
			get { return m_game_object.tag; }
			set { m_game_object.tag = value; }
		}

		/// <summary>
		/// The tag is compared as a plain string, so an unknown tag simply gives false here,
		/// whereas Unity reports an error for a tag that is not defined in its tag manager.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return m_game_object.tag == tag;
		}

		// called once a frame for engine components on active objects (animation, particles)
		internal virtual void EngineUpdate()
		{
		}

		public Component GetComponent(Type type) { return m_game_object.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_game_object.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_game_object.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_game_object.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return m_game_object.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return m_game_object.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_game_object.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { m_game_object.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_game_object.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_game_object.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_game_object.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_game_object.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_game_object.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_game_object.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_game_object.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_game_object.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_game_object.BroadcastMessage(methodName, parameter, options); }

		public Renderer renderer { get { return m_game_object.renderer; } }
		public Rigidbody rigidbody { get { return m_game_object.rigidbody; } }
		public Collider collider { get { return m_game_object.collider; } }
		public Animation animation { get { return m_game_object.animation; } }
		public ParticleEmitter particleEmitter { get { return m_game_object.particleEmitter; } }
		public Camera camera { get { return m_game_object.camera; } }
		public AudioSource audio { get { return m_game_object.audio; } }
		public GUIText guiText { get { return m_game_object.guiText; } }
		public GUITexture guiTexture { get { return m_game_object.guiTexture; } }
		public Light light { get { return m_game_object.light; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
