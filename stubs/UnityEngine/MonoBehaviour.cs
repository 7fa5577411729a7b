// Stand-in for UnityEngine.MonoBehaviour (Unity engine): coroutines and Invoke timers, run by EngineHost.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_live;
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, args));
		}
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_lastFrame = -1;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
