// Stand-in for Unity's Transform: the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_local_position = Vector3.zero;
		internal Quaternion m_local_rotation = Quaternion.identity;
		internal Vector3 m_local_scale = Vector3.one;

		internal List<Transform> SelfAndDescendants()
		{
			List<Transform> res = new List<Transform>();
			res.Add(this);
			for (int i = 0; i < res.Count; i++)
				res.AddRange(res[i].m_children);
			return res;
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform value, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = value;
			if (value != null)
				value.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				m_local_scale = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index outside 0..childCount-1 throws the list's ArgumentOutOfRangeException here,
			// whereas Unity throws a UnityException for a child index that is out of bounds.
			return m_children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (c.name == part)
					{
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_parent)
				if (t == parent)
					return true;
			return false;
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_children.ToArray())
				c.parent = null;
		}

		public Vector3 localPosition
		{
			get { return m_local_position; }
			set { m_local_position = value; }
		}

		public Quaternion localRotation
		{
			get { return m_local_rotation; }
			set { m_local_rotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_local_scale; }
			set { m_local_scale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_local_rotation.eulerAngles; }
			set { m_local_rotation = Quaternion.Euler(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_local_position, m_local_rotation, m_local_scale);
				return m_parent != null ? m_parent.localToWorldMatrix * local : local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_local_position) : m_local_position; }
			set { m_local_position = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_local_rotation : m_local_rotation; }
			set { m_local_rotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_local_scale) : m_local_scale; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return localToWorldMatrix.MultiplyPoint3x4(p);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(p);
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public Vector3 TransformDirection(float x, float y, float z)
		{
			return TransformDirection(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 d)
		{
			return Quaternion.Inverse(rotation) * d;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				m_local_rotation = m_local_rotation * q;
			else
				rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				m_local_rotation = m_local_rotation * Quaternion.AngleAxis(angle, axis);
			else
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}
}
