// Stand-in for Unity's Camera: held settings plus a real perspective or orthographic projection for the point conversions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic = false;
		/// <summary>
		/// A camera added in Unity starts with an orthographic size of 5; this stub starts it at
		/// 100, so a camera whose size the scene never sets frames a much larger orthographic view
		/// here than in Unity.
		/// </summary>
		public float orthographicSize = 100f;
		public float depth = 0f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float m_aspect = 0f;
		bool m_aspect_set = false;

		// the first enabled camera on an active object tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.ActiveComponents<Camera>())
					if (c.m_enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> res = new List<Camera>();
				foreach (Camera c in Engine.ActiveComponents<Camera>())
					if (c.m_enabled)
						res.Add(c);
				return res.ToArray();
			}
		}

		// pixels of the screen, y from the bottom
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		// width / height of the pixel rect unless set
		public float aspect
		{
			get
			{
				if (m_aspect_set)
					return m_aspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set
			{
				m_aspect = value;
				m_aspect_set = true;
			}
		}

		public void ResetAspect()
		{
			m_aspect_set = false;
		}

		// half the view's size at distance z along the forward axis
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		// viewport: (0,0) bottom left, (1,1) top right; z = distance along the camera's forward
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfSize(local.z);
			if (half.x == 0f || half.y == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		// from the near plane through the point (z ignored)
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
