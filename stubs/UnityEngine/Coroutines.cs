// Stand-in for Unity 4's yield instructions (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation): what a coroutine waits on in the Engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_methodName;
		internal IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		// What it waits on before its next step.
		internal int m_readyFrame;
		internal double m_resumeTime = double.NegativeInfinity;
		internal bool m_endOfFrame;
		internal object m_waitFor;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : 0f; } }
		public int priority;
		public bool allowSceneActivation = true;
	}
}
