// Stand-in for Unity's Rigidbody (velocity, gravity, drag, forces) and Joint (held values; breaks when its limits are 0).
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic = false;
		public float maxAngularVelocity = 7f;
		public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;

		// forces added since the last step, as accelerations and velocity changes
		[NonSerialized] Vector3 m_accel, m_dv, m_ang_accel, m_ang_dv;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public Vector3 worldCenterOfMass
		{
			// This stub always uses the transform's position, so AddForceAtPosition and explosions
			// act about the pivot. Unity works out the centre of mass from the attached colliders
			// unless it has been set.
			get { return transform.position; }
		}

		/// <summary>
		/// This method and MoveRotation set the transform at once here, whereas Unity moves the
		/// body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			Add(ref m_accel, ref m_dv, force, mode);
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddRelativeForce(Vector3 force)
		{
			AddForce(transform.TransformDirection(force), ForceMode.Force);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		// torque works as on a body with a unit inertia per unit of mass
		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			Add(ref m_ang_accel, ref m_ang_dv, torque, mode);
		}

		public void AddRelativeTorque(Vector3 torque)
		{
			AddTorque(transform.TransformDirection(torque), ForceMode.Force);
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			AddTorque(transform.TransformDirection(torque), mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForceAtPosition(force, position, ForceMode.Force);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
		}

		// pushes away from the explosion (moved down by upwardsModifier); falls off linearly to 0 at the radius (radius 0: no falloff)
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = worldCenterOfMass - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 0f ? d / dist : Vector3.up) * (explosionForce * scale), mode);
		}

		void Add(ref Vector3 accel, ref Vector3 dv, Vector3 v, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: accel += v / m; break;
				case ForceMode.Acceleration: accel += v; break;
				case ForceMode.Impulse: dv += v / m; break;
				default: dv += v; break;
			}
		}

		// one physics step; kinematic bodies are moved only by their transform
		internal void Step(float dt)
		{
			if (isKinematic)
			{
				m_accel = m_dv = m_ang_accel = m_ang_dv = Vector3.zero;
				return;
			}
			velocity += m_accel * dt + m_dv;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity += m_ang_accel * dt + m_ang_dv;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity)
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			m_accel = m_dv = m_ang_accel = m_ang_dv = Vector3.zero;
			Transform t = transform;
			t.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f)
				t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * t.rotation;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor = Vector3.zero;
		public Vector3 axis = Vector3.right;
		public float breakForce = Mathf.Infinity;
		public float breakTorque = Mathf.Infinity;
		[NonSerialized] bool m_broken;

		// no joint forces are simulated: a joint whose limit is 0 or less breaks at the next step (OnJointBreak, then it is removed)
		internal void CheckBreak()
		{
			if (m_broken || (breakForce > 0f && breakTorque > 0f))
				return;
			m_broken = true;
			Engine.SendTo(gameObject, "OnJointBreak", breakForce > 0f ? breakTorque : breakForce, true);
			Destroy(this);
		}
	}

	public class FixedJoint : Joint
	{
	}
}
