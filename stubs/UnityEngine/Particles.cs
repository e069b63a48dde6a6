// Stand-in for Unity 3's legacy particles: ParticleEmitter (and EllipsoidParticleEmitter), Particle, ParticleAnimator, ParticleRenderer, WorldParticleCollider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Simulates legacy particles without drawing them. ParticleEmitter keeps its live particles in
	/// one list and, in a parallel list, the colliders each particle is inside, so every add,
	/// removal or replacement must touch both at the same index. Each engine update calls Step with
	/// the frame's scaled time while the emitter is enabled. Simulate calls the same Step in slices
	/// of at most one engine frame, and those slices never autodestruct. Step takes force, damping,
	/// growth and colour from the ParticleAnimator on the same object, and collisions from its
	/// WorldParticleCollider. ParticleRenderer only stores its settings.
	/// </summary>
	public struct Particle
	{
		Vector3 m_position, m_velocity;
		float m_energy, m_start_energy, m_size, m_rotation, m_angular_velocity;
		Color m_color;

		public Vector3 position { get { return m_position; } set { m_position = value; } }
		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
		public float energy { get { return m_energy; } set { m_energy = value; } }
		public float startEnergy { get { return m_start_energy; } set { m_start_energy = value; } }
		public float size { get { return m_size; } set { m_size = value; } }
		public float rotation { get { return m_rotation; } set { m_rotation = value; } }
		public float angularVelocity { get { return m_angular_velocity; } set { m_angular_velocity = value; } }
		public Color color { get { return m_color; } set { m_color = value; } }
	}

	public enum ParticleRenderMode
	{
		Billboard = 0,
		Stretch = 3,
		SortedBillboard = 2,
		HorizontalBillboard = 4,
		VerticalBillboard = 5
	}

	// A plain emitter spawns at its transform's position; EllipsoidParticleEmitter spawns inside an ellipsoid.
	// Each frame (scaled time): particles age (energy -= dt, dropped at 0) and move (with the ParticleAnimator's
	// force and damping), collide (WorldParticleCollider), then the emitter emits while `emit` is on.
	public class ParticleEmitter : Component
	{
		bool m_enabled = true, m_emit = true, m_one_shot = false, m_use_world_space = true, m_rnd_rotation = false;
		float m_min_size = 0.1f, m_max_size = 0.1f, m_min_energy = 3f, m_max_energy = 3f, m_min_emission = 50f, m_max_emission = 50f;
		float m_emitter_velocity_scale = 0.05f, m_angular_velocity = 0f, m_rnd_angular_velocity = 0f;
		Vector3 m_world_velocity = Vector3.zero, m_local_velocity = Vector3.zero, m_rnd_velocity = Vector3.zero;

		// runtime state: the live particles, for each the colliders it is inside, emission bookkeeping
		[NonSerialized] List<Particle> m_particles = new List<Particle>();
		[NonSerialized] List<List<Collider>> m_inside = new List<List<Collider>>();
		[NonSerialized] float m_emit_accum;
		[NonSerialized] bool m_has_emitted, m_pos_known;
		[NonSerialized] Vector3 m_last_pos, m_emitter_velocity;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool emit { get { return m_emit; } set { m_emit = value; } }
		// inspector "One Shot": while emit is on, a whole burst (minEmission..maxEmission) whenever no particle is left
		public bool oneShot { get { return m_one_shot; } set { m_one_shot = value; } }
		public bool useWorldSpace { get { return m_use_world_space; } set { m_use_world_space = value; } }
		public bool rndRotation { get { return m_rnd_rotation; } set { m_rnd_rotation = value; } }
		public float minSize { get { return m_min_size; } set { m_min_size = value; } }
		public float maxSize { get { return m_max_size; } set { m_max_size = value; } }
		public float minEnergy { get { return m_min_energy; } set { m_min_energy = value; } }
		public float maxEnergy { get { return m_max_energy; } set { m_max_energy = value; } }
		public float minEmission { get { return m_min_emission; } set { m_min_emission = value; } }
		public float maxEmission { get { return m_max_emission; } set { m_max_emission = value; } }
		public float emitterVelocityScale { get { return m_emitter_velocity_scale; } set { m_emitter_velocity_scale = value; } }
		public float angularVelocity { get { return m_angular_velocity; } set { m_angular_velocity = value; } }
		public float rndAngularVelocity { get { return m_rnd_angular_velocity; } set { m_rnd_angular_velocity = value; } }
		public Vector3 worldVelocity { get { return m_world_velocity; } set { m_world_velocity = value; } }
		public Vector3 localVelocity { get { return m_local_velocity; } set { m_local_velocity = value; } }
		public Vector3 rndVelocity { get { return m_rnd_velocity; } set { m_rnd_velocity = value; } }
		public int particleCount { get { return m_particles.Count; } }

		// a copy; setting replaces the live particles (those with energy <= 0 are dropped)
		public Particle[] particles
		{
			get { return m_particles.ToArray(); }
			set
			{
				List<Particle> ps = new List<Particle>();
				List<List<Collider>> inside = new List<List<Collider>>();
				if (value != null)
					for (int i = 0; i < value.Length; i++)
						if (value[i].energy > 0f)
						{
							ps.Add(value[i]);
							inside.Add(i < m_inside.Count ? m_inside[i] : null);
						}
				m_particles = ps;
				m_inside = inside;
			}
		}

		public void ClearParticles()
		{
			m_particles.Clear();
			m_inside.Clear();
		}

		// a random count between minEmission and maxEmission
		public void Emit()
		{
			Emit(Mathf.RoundToInt(Random.Range(m_min_emission, m_max_emission)));
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				Add(NewParticle());
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Emit(pos, velocity, size, energy, color, 0f, 0f);
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			Particle p = new Particle();
			p.position = pos;
			p.velocity = velocity;
			p.size = size;
			p.energy = p.startEnergy = energy;
			p.color = color;
			p.rotation = rotation;
			p.angularVelocity = angularVelocity;
			Add(p);
		}

		// advances emission and ageing by `seconds`, in steps of at most one frame
		public void Simulate(float seconds)
		{
			while (seconds > 1e-6f)
			{
				float dt = Mathf.Min(seconds, Engine.c_frame_time);
				Step(dt, false);
				seconds -= dt;
			}
		}

		void Add(Particle p)
		{
			m_particles.Add(p);
			m_inside.Add(null);
			m_has_emitted = true;
		}

		// where a new particle starts, in the emitter's local space
		internal virtual Vector3 EmitOffset()
		{
			return Vector3.zero;
		}

		Particle NewParticle()
		{
			Transform t = transform;
			Vector3 rnd = new Vector3(Random.Range(-m_rnd_velocity.x, m_rnd_velocity.x), Random.Range(-m_rnd_velocity.y, m_rnd_velocity.y), Random.Range(-m_rnd_velocity.z, m_rnd_velocity.z));
			Particle p = new Particle();
			Vector3 offset = EmitOffset();
			if (m_use_world_space)
			{
				p.position = t.TransformPoint(offset);
				p.velocity = m_world_velocity + t.TransformDirection(m_local_velocity) + rnd + m_emitter_velocity * m_emitter_velocity_scale;
			}
			else
			{
				p.position = offset;
				p.velocity = t.InverseTransformDirection(m_world_velocity) + m_local_velocity + rnd;
			}
			p.size = Random.Range(m_min_size, m_max_size);
			p.energy = p.startEnergy = Random.Range(m_min_energy, m_max_energy);
			p.rotation = m_rnd_rotation ? Random.Range(0f, 360f) : 0f;
			p.angularVelocity = m_angular_velocity + Random.Range(-m_rnd_angular_velocity, m_rnd_angular_velocity);
			ParticleAnimator anim = GetComponent<ParticleAnimator>();
			p.color = anim != null && anim.doesAnimateColor && anim.colorAnimation != null && anim.colorAnimation.Length > 0 ? anim.colorAnimation[0] : Color.white;
			return p;
		}

		internal override void EngineUpdate()
		{
			if (m_enabled && Time.deltaTime > 0f)
				Step(Time.deltaTime, true);
		}

		void Step(float dt, bool frame)
		{
			Transform t = transform;
			Vector3 emitter_pos = t.position;
			m_emitter_velocity = m_pos_known ? (emitter_pos - m_last_pos) / dt : Vector3.zero;
			m_last_pos = emitter_pos;
			m_pos_known = true;
			ParticleAnimator anim = GetComponent<ParticleAnimator>();
			WorldParticleCollider wpc = GetComponent<WorldParticleCollider>();
			List<Particle> ps = new List<Particle>(m_particles.Count);
			List<List<Collider>> inside = new List<List<Collider>>(m_particles.Count);
			List<Vector3> prev = new List<Vector3>(m_particles.Count);
			for (int i = 0; i < m_particles.Count; i++)
			{
				Particle p = m_particles[i];
				p.energy -= dt;
				if (p.energy <= 0f)
					continue;
				if (anim != null)
					anim.Animate(ref p, dt, m_use_world_space ? null : t);
				prev.Add(p.position);
				p.position += p.velocity * dt;
				p.rotation += p.angularVelocity * dt;
				ps.Add(p);
				inside.Add(m_inside[i]);
			}
			m_particles = ps;
			m_inside = inside;
			if (wpc != null && ps.Count > 0)
				Collide(wpc, prev);
			if (frame && anim != null && anim.autodestruct && m_has_emitted && m_particles.Count == 0 && (!m_emit || m_one_shot))
			{
				Destroy(gameObject);
				return;
			}
			if (!m_emit)
				m_emit_accum = 0f;
			else if (m_one_shot)
			{
				if (m_particles.Count == 0)
					Emit();
			}
			else
			{
				m_emit_accum += dt * Random.Range(m_min_emission, m_max_emission);
				int n = (int)m_emit_accum;
				m_emit_accum -= n;
				Emit(n);
			}
		}

		// a particle entering an enabled collider (not on this object, layer in collidesWith): OnParticleCollision to
		// both objects' scripts once per entry; solid colliders bounce it back (reflected velocity times bounceFactor)
		void Collide(WorldParticleCollider wpc, List<Vector3> prev)
		{
			List<Collider> cols = new List<Collider>();
			foreach (Collider c in Engine.ActiveComponents<Collider>())
				if (c.enabled && c.gameObject != gameObject && ((1 << c.gameObject.layer) & wpc.collidesWith.value) != 0)
					cols.Add(c);
			if (cols.Count == 0)
			{
				for (int i = 0; i < m_inside.Count; i++)
					m_inside[i] = null;
				return;
			}
			Transform t = transform;
			List<GameObject> hits = new List<GameObject>();
			bool killed = false;
			for (int i = 0; i < m_particles.Count; i++)
			{
				Particle p = m_particles[i];
				Vector3 wp = m_use_world_space ? p.position : t.TransformPoint(p.position);
				Vector3 wprev = m_use_world_space ? prev[i] : t.TransformPoint(prev[i]);
				List<Collider> was = m_inside[i], now = null;
				foreach (Collider c in cols)
				{
					if (!c.ContainsPoint(wp))
						continue;
					if (now == null)
						now = new List<Collider>();
					now.Add(c);
					if (was != null && was.Contains(c))
						continue;
					if (wpc.sendCollisionMessage)
						hits.Add(c.gameObject);
					if (c.isTrigger || p.energy <= 0f)
						continue;
					Vector3 v = m_use_world_space ? p.velocity : t.TransformDirection(p.velocity);
					bool flipped = false;
					for (int k = 0; k < 3; k++)
					{
						Vector3 q = wp;
						q[k] = wprev[k];
						if (!c.ContainsPoint(q))
						{
							v[k] = -v[k];
							flipped = true;
						}
					}
					if (!flipped)
						v = -v;
					v *= wpc.bounceFactor;
					p.velocity = m_use_world_space ? v : t.InverseTransformDirection(v);
					p.position = prev[i];
					p.energy -= wpc.collisionEnergyLoss;
					if (v.magnitude < wpc.minKillVelocity)
						p.energy = 0f;
					killed |= p.energy <= 0f;
				}
				m_particles[i] = p;
				m_inside[i] = now;
			}
			if (killed)
				for (int i = m_particles.Count - 1; i >= 0; i--)
					if (m_particles[i].energy <= 0f)
					{
						m_particles.RemoveAt(i);
						m_inside.RemoveAt(i);
					}
			GameObject self = gameObject;
			foreach (GameObject other in hits)
			{
				if (!self || !self.m_active)
					break;
				Engine.SendTo(self, "OnParticleCollision", other, true);
				if (other)
					Engine.SendTo(other, "OnParticleCollision", self, true);
			}
		}
	}

	// spawns inside an ellipsoid of size `ellipsoid` (local space), at least minEmitterRange (0..1) from its centre
	public class EllipsoidParticleEmitter : ParticleEmitter
	{
		Vector3 m_ellipsoid = Vector3.one;
		float m_min_emitter_range = 0f;

		public Vector3 ellipsoid { get { return m_ellipsoid; } set { m_ellipsoid = value; } }
		public float minEmitterRange { get { return m_min_emitter_range; } set { m_min_emitter_range = value; } }

		internal override Vector3 EmitOffset()
		{
			float min = Mathf.Clamp01(m_min_emitter_range);
			float r = Mathf.Pow(Random.Range(min * min * min, 1f), 1f / 3f);
			Vector3 d = Random.onUnitSphere * r * 0.5f;
			return new Vector3(d.x * m_ellipsoid.x, d.y * m_ellipsoid.y, d.z * m_ellipsoid.z);
		}
	}

	// animates the emitter's particles: colours over their life, force, damping, growth; autodestruct
	public class ParticleAnimator : Component
	{
		bool m_does_animate_color = true, m_autodestruct = false;
		Color[] m_color_animation = new Color[] { Color.white, Color.white, Color.white, Color.white, Color.white };
		Vector3 m_world_rotation_axis = Vector3.zero, m_local_rotation_axis = Vector3.zero, m_rnd_force = Vector3.zero, m_force = Vector3.zero;
		float m_size_grow = 0f, m_damping = 1f;

		public bool doesAnimateColor { get { return m_does_animate_color; } set { m_does_animate_color = value; } }
		public Color[] colorAnimation { get { return m_color_animation; } set { m_color_animation = value; } }
		public Vector3 worldRotationAxis { get { return m_world_rotation_axis; } set { m_world_rotation_axis = value; } }
		public Vector3 localRotationAxis { get { return m_local_rotation_axis; } set { m_local_rotation_axis = value; } }
		public float sizeGrow { get { return m_size_grow; } set { m_size_grow = value; } }
		public Vector3 rndForce { get { return m_rnd_force; } set { m_rnd_force = value; } }
		public Vector3 force { get { return m_force; } set { m_force = value; } }
		// how much particles slow down each (1/30 s) frame: 1 = not at all
		public float damping { get { return m_damping; } set { m_damping = value; } }
		// destroys the object once its emitter has emitted, stopped emitting and has no particles left
		public bool autodestruct { get { return m_autodestruct; } set { m_autodestruct = value; } }

		// `local` is the emitter's transform when its particles are in local space (force is in world space)
		internal void Animate(ref Particle p, float dt, Transform local)
		{
			Vector3 f = m_force + new Vector3(Random.Range(-m_rnd_force.x, m_rnd_force.x), Random.Range(-m_rnd_force.y, m_rnd_force.y), Random.Range(-m_rnd_force.z, m_rnd_force.z));
			if (local != null)
				f = local.InverseTransformDirection(f);
			Vector3 v = p.velocity + f * dt;
			if (m_damping != 1f)
				v *= Mathf.Pow(Mathf.Max(m_damping, 0f), dt / Engine.c_frame_time);
			p.velocity = v;
			if (m_size_grow != 0f)
				p.size = Mathf.Max(0f, p.size * (1f + m_size_grow * dt));
			if (m_does_animate_color && m_color_animation != null && m_color_animation.Length > 0)
			{
				float age = p.startEnergy > 0f ? Mathf.Clamp01(1f - p.energy / p.startEnergy) : 0f;
				float f_ix = age * (m_color_animation.Length - 1);
				int ix = Mathf.Min((int)f_ix, m_color_animation.Length - 1);
				int next = Mathf.Min(ix + 1, m_color_animation.Length - 1);
				p.color = Color.Lerp(m_color_animation[ix], m_color_animation[next], f_ix - ix);
			}
		}
	}

	// draws nothing; holds its values
	public class ParticleRenderer : Renderer
	{
		public ParticleRenderMode particleRenderMode = ParticleRenderMode.Billboard;
		public float lengthScale = 2f;
		public float velocityScale = 0f;
		public float cameraVelocityScale = 0f;
		public float maxParticleSize = 0.25f;
		public int uvAnimationXTile = 1;
		public int uvAnimationYTile = 1;
		public float uvAnimationCycles = 1f;
		public Rect[] uvTiles = new Rect[0];

		public float maxPartileSize { get { return maxParticleSize; } set { maxParticleSize = value; } }
	}

	// collisions of the emitter's particles with the scene's colliders (see ParticleEmitter.Collide)
	public class WorldParticleCollider : Component
	{
		public float bounceFactor = 0.5f;
		public float collisionEnergyLoss = 0f;
		public LayerMask collidesWith = -1;
		public bool sendCollisionMessage = false;
		public float minKillVelocity = 0f;
	}
}
