// Stand-in for Unity's AudioSource, AudioClip and AudioListener: nothing is heard, but play state and time run as Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// a blank named clip; the host gives it a length
	public class AudioClip : Object
	{
		float m_length;

		public AudioClip()
		{
		}

		public AudioClip(string name, float length)
		{
			this.name = name;
			m_length = length;
		}

		public float length { get { return m_length; } }
		public int frequency { get { return 44100; } }
		public int samples { get { return (int)(m_length * 44100f); } }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause = false;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop = false;
		public bool mute = false;
		public bool playOnAwake = true;
		public bool ignoreListenerVolume = false;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		[NonSerialized] bool m_playing;
		[NonSerialized] bool m_paused;
		[NonSerialized] float m_time;
		[NonSerialized] List<float> m_one_shots = new List<float>();
		// the last frame this source was seen enabled on an active object (-1: never)
		[NonSerialized] int m_seen_frame = -1;

		bool Live()
		{
			return !m_destroyed && m_enabled && gameObject.m_active;
		}

		// playOnAwake: the source plays whenever it becomes enabled on an active object; disabling stops it
		void CheckEnabled()
		{
			if (!Live())
				return;
			int frame = Time.frameCount;
			if (m_seen_frame < 0 || m_seen_frame < frame - 1)
			{
				m_playing = m_paused = false;
				m_one_shots.Clear();
				m_time = 0f;
				m_seen_frame = frame;
				if (playOnAwake)
					Play();
			}
			m_seen_frame = frame;
		}

		public bool isPlaying
		{
			get
			{
				CheckEnabled();
				return Live() && ((m_playing && !m_paused) || m_one_shots.Count > 0);
			}
		}

		public float time
		{
			get
			{
				CheckEnabled();
				return m_time;
			}
			set { m_time = Mathf.Max(0f, value); }
		}

		public void Play()
		{
			CheckEnabled();
			if (clip == null || !Live())
				return;
			if (!m_paused)
				m_time = 0f;
			m_playing = true;
			m_paused = false;
		}

		public void Stop()
		{
			CheckEnabled();
			m_playing = m_paused = false;
			m_time = 0f;
		}

		public void Pause()
		{
			CheckEnabled();
			if (m_playing)
				m_paused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			CheckEnabled();
			if (clip != null && Live())
				m_one_shots.Add(clip.length);
		}

		// sound time runs in real time (not scaled), at the pitch's rate; a clip that is not looped ends after its length
		internal override void EngineUpdate()
		{
			CheckEnabled();
			if (AudioListener.pause)
				return;
			float dt = Engine.c_frame_time * Mathf.Abs(pitch);
			for (int i = m_one_shots.Count - 1; i >= 0; i--)
			{
				m_one_shots[i] -= dt;
				if (m_one_shots[i] <= 0f)
					m_one_shots.RemoveAt(i);
			}
			if (!m_playing || m_paused)
				return;
			m_time += dt;
			float length = clip != null ? clip.length : 0f;
			if (m_time >= length)
			{
				if (loop && length > 0f)
					m_time %= length;
				else
					Stop();
			}
		}
	}
}
