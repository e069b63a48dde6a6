// Stand-in for Unity's Renderer, MeshRenderer, Material, Shader, Mesh, MeshFilter, Light and Gizmos: values held, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		// one named shader per name
		public static Shader Find(string name)
		{
			// Any name yields a shader here, made and cached on first request, whereas Unity's
			// Shader.Find returns null for a name that no shader has.
			Shader s;
			if (!s_shaders.TryGetValue(name, out s) || !s)
			{
				s = new Shader();
				s.name = name;
				s_shaders[name] = s;
			}
			return s;
		}
	}

	// properties by name, kept so that what is set reads back
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			CopyPropertiesFromMaterial(source);
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_colors = new Dictionary<string, Color>(mat.m_colors);
			m_floats = new Dictionary<string, float>(mat.m_floats);
			m_textures = new Dictionary<string, Texture>(mat.m_textures);
			m_offsets = new Dictionary<string, Vector2>(mat.m_offsets);
			m_scales = new Dictionary<string, Vector2>(mat.m_scales);
		}

		static T Get<T>(Dictionary<string, T> d, string key, T fallback)
		{
			T v;
			return d.TryGetValue(key, out v) ? v : fallback;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(m_colors, propertyName, Color.white); }
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(m_floats, propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get(m_textures, propertyName, null); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(m_offsets, propertyName, Vector2.zero); }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return Get(m_scales, propertyName, Vector2.one); }

		// no shader source here: a property exists once it is set, plus the common _Color and _MainTex
		public bool HasProperty(string propertyName)
		{
			return propertyName == "_Color" || propertyName == "_MainTex" || m_colors.ContainsKey(propertyName)
				|| m_floats.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName)
				|| m_offsets.ContainsKey(propertyName) || m_scales.ContainsKey(propertyName);
		}
	}

	public class Renderer : Component
	{
		internal bool m_enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		Material[] m_materials = new Material[0];
		// which slots hold this renderer's own instance (made by the first `material` access)
		[NonSerialized] bool[] m_instanced;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public bool isVisible
		{
			// Here this is true whenever the renderer is enabled and gameObject.m_active is set,
			// whereas Unity's isVisible reports whether any camera sees the renderer.
			get { return m_enabled && gameObject.m_active; }
		}

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				if (m_materials.Length == 0)
					m_materials = new Material[1];
				m_materials[0] = value;
				Instanced(0, false);
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set
			{
				m_materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_instanced = null;
			}
		}

		// Unity: the first access copies the shared material into an instance that only this renderer uses
		public Material material
		{
			get { return m_materials.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] res = new Material[m_materials.Length];
				for (int i = 0; i < res.Length; i++)
					res[i] = Instance(i);
				return res;
			}
			set { sharedMaterials = value; }
		}

		void Instanced(int i, bool value)
		{
			if (m_instanced == null || m_instanced.Length != m_materials.Length)
				m_instanced = new bool[m_materials.Length];
			m_instanced[i] = value;
		}

		Material Instance(int i)
		{
			if (m_instanced == null || m_instanced.Length != m_materials.Length)
				m_instanced = new bool[m_materials.Length];
			if (!m_instanced[i] && m_materials[i] != null)
			{
				Material copy = new Material(m_materials[i]);
				copy.name = m_materials[i].name + " (Instance)";
				m_materials[i] = copy;
				m_instanced[i] = true;
			}
			return m_materials[i];
		}

		// the MeshFilter's mesh bounds in world space, else the object's unit box
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Mesh mesh = mf != null ? mf.sharedMesh : null;
				Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = m.MultiplyPoint3x4(local.center), e = local.extents;
				Vector3 ext = Vector3.zero;
				for (int i = 0; i < 3; i++)
				{
					Vector3 axis = m.MultiplyVector(new Vector3(i == 0 ? e.x : 0f, i == 1 ? e.y : 0f, i == 2 ? e.z : 0f));
					ext += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
				}
				return new Bounds(c, ext * 2f);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Vector2[] m_uv2 = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];
		Bounds m_bounds;

		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			m_vertices = (Vector3[])source.m_vertices.Clone();
			m_normals = (Vector3[])source.m_normals.Clone();
			m_uv = (Vector2[])source.m_uv.Clone();
			m_uv2 = (Vector2[])source.m_uv2.Clone();
			m_colors = (Color[])source.m_colors.Clone();
			m_triangles = (int[])source.m_triangles.Clone();
			m_bounds = source.m_bounds;
			name = source.name;
		}

		static T[] Copy<T>(T[] a)
		{
			return a != null ? (T[])a.Clone() : new T[0];
		}

		// the getters return copies, as Unity's
		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); } }
		public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_uv2); } set { m_uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_colors); } set { m_colors = Copy(value); } }
		public int vertexCount { get { return m_vertices.Length; } }
		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

		// assigning triangles recalculates the bounds, as Unity
		public int[] triangles
		{
			get { return Copy(m_triangles); }
			set
			{
				m_triangles = Copy(value);
				RecalculateBounds();
			}
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_normals = new Vector3[0];
			m_uv = new Vector2[0];
			m_uv2 = new Vector2[0];
			m_colors = new Color[0];
			m_triangles = new int[0];
			m_bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0)
			{
				m_bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices)
				b.Encapsulate(v);
			m_bounds = b;
		}

		// area-weighted face normals summed at each vertex of the triangles
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_vertices.Length];
			for (int i = 0; i + 2 < m_triangles.Length; i += 3)
			{
				int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length)
					continue;
				Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++)
				n[i] = n[i].normalized;
			m_normals = n;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;
		[NonSerialized] bool m_instanced;

		public Mesh sharedMesh
		{
			get { return m_mesh; }
			set
			{
				m_mesh = value;
				m_instanced = false;
			}
		}

		// the first access copies the shared mesh into this filter's own instance
		public Mesh mesh
		{
			get
			{
				if (!m_instanced)
				{
					Mesh copy = m_mesh != null ? new Mesh(m_mesh) : new Mesh();
					copy.name = (m_mesh != null ? m_mesh.name : string.Empty) + " Instance";
					m_mesh = copy;
					m_instanced = true;
				}
				return m_mesh;
			}
			set { sharedMesh = value; }
		}
	}

	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
	}

	// editor drawing: values are held, nothing is drawn
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
