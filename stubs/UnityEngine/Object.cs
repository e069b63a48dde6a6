// Stand-in for Unity's UnityEngine.Object: names, destroyed objects that compare equal to null, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_next_id = 0;
		internal bool m_destroyed = false;
		internal bool m_keep_on_load = false;
		string m_name = string.Empty;
		int m_id = ++s_next_id;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public int GetInstanceID()
		{
			return m_id;
		}

		/// <summary>
		/// This stub uses the short type name, giving "Cube (GameObject)". Unity prints the
		/// namespace-qualified name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = IsNull(a), b_null = IsNull(b);
			if (a_null || b_null)
				return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// A null argument always gives false in this stub, even when this object is destroyed.
		/// Unity's Equals compares the way == does, so for a destroyed object Equals(null) is true.
		/// </summary>
		public override bool Equals(object o)
		{
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj)
				Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj)
				Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go)
				foreach (Transform t in go.transform.SelfAndDescendants())
					t.gameObject.m_keep_on_load = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> res = new List<Object>();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.active)
					continue;
				if (type.IsAssignableFrom(typeof(GameObject)))
					res.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c))
						res.Add(c);
			}
			return res.ToArray();
		}

		/// <summary>
		/// In this stub, a null original throws NullReferenceException when .gameObject is read,
		/// and an Object that is neither a GameObject nor a Component throws InvalidCastException.
		/// Unity throws ArgumentException for null and can clone other Objects, such as a material.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject src_go = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, src_go.transform.position, src_go.transform.rotation);
		}

		// Deep copy of a GameObject hierarchy with its components' serialized fields; references inside the copied
		// hierarchy point at the copies. Awake/OnEnable of the copies run at once, Start before their first Update.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src_go = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneHierarchy(src_go.transform, null, map);
			copy.name = src_go.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Activate(copy.transform.SelfAndDescendants());
			if (original is GameObject)
				return copy;
			return map[original];
		}

		static GameObject CloneHierarchy(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject src_go = src.gameObject;
			GameObject go = new GameObject(src_go.name, false);
			go.tag = src_go.tag;
			go.layer = src_go.layer;
			go.m_active = src_go.m_active;
			map[src_go] = go;
			map[src] = go.transform;
			go.transform.m_parent = parent;
			if (parent != null)
				parent.m_children.Add(go.transform);
			go.transform.m_local_position = src.m_local_position;
			go.transform.m_local_rotation = src.m_local_rotation;
			go.transform.m_local_scale = src.m_local_scale;
			foreach (Component c in src_go.m_components)
			{
				if (c is Transform)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_game_object = go;
				go.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.m_children.ToArray())
				CloneHierarchy(child, go.transform, map);
			return go;
		}

		internal static bool IsSerialized(FieldInfo f, bool engine_component)
		{
			if (f.IsStatic || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
				return false;
			if (engine_component || f.IsPublic)
				return true;
			return f.GetCustomAttributes(typeof(SerializeField), true).Length > 0;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engine_component = !(src is MonoBehaviour) || src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f, engine_component) && IsSerializedType(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
			if (src is Behaviour)
				((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
		}

		// as Unity's serializer leaves them: no serialized string, array, list or serializable class is null
		internal static void InitSerializedFields(object obj, int depth)
		{
			if (depth > 7)
				return;
			for (Type t = obj.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f, false) || f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(f.FieldType) || !IsSerializedType(f.FieldType))
						continue;
					if (f.FieldType == typeof(string))
						f.SetValue(obj, string.Empty);
					else if (f.FieldType.IsArray)
						f.SetValue(obj, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsClass && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
					{
						object value = Activator.CreateInstance(f.FieldType);
						if (!f.FieldType.IsGenericType)
							InitSerializedFields(value, depth + 1);
						f.SetValue(obj, value);
					}
				}
		}

		/// <summary>
		/// Every interface, struct, enum or primitive type, and any array or List&lt;&gt; including
		/// multidimensional arrays and lists of lists, counts as serialized here. Unity skips
		/// interface fields, structs that are not [Serializable] and such nested or
		/// multidimensional collections, so Instantiate in this stub copies fields that Unity
		/// leaves at their constructed values.
		/// </summary>
		static bool IsSerializedType(Type type)
		{
			if (!type.IsClass || type == typeof(string) || type.IsArray || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return true;
			return type.GetCustomAttributes(typeof(SerializableAttribute), false).Length > 0 && !typeof(Delegate).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(CopyValue(src.GetValue(i), map), i);
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object item in src)
					dst.Add(CopyValue(item, map));
				return dst;
			}
			if (type.IsClass && type != typeof(string) && type.GetCustomAttributes(typeof(SerializableAttribute), false).Length > 0)
			{
				object dst = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f, false) && IsSerializedType(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(value), map));
				return dst;
			}
			return value;
		}
	}
}
