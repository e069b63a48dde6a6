// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Coroutine and Invoke calls are passed on to Engine together with this behaviour, which
	/// schedules and runs them. Coroutine here is a plain object holding that schedule's state
	/// (routine, wait target, waiters), where Unity's wraps native engine state.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal bool m_done;
		internal int m_wait_frame = -1;
		internal float m_wait_until = -1f;
		internal Coroutine m_wait_for;
		internal List<Coroutine> m_waiters = new List<Coroutine>();
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_enable_called;

		public bool useGUILayout = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallForCoroutine(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}
	}
}
