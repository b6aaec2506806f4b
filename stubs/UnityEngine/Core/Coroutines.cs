// Stands in for Unity's yield instructions: YieldInstruction, Coroutine, WaitForEndOfFrame,
// WaitForSeconds, WaitForFixedUpdate, AsyncOperation and CustomYieldInstruction (run by StandInPlayer).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_Kind, m_Frame;   // m_Kind: 0 next frame, 1 seconds, 2 end of frame, 3 operation, 4 nested coroutine
		internal float m_Until;
		internal AsyncOperation m_Op;
		internal Coroutine m_Child;
		internal List<Coroutine> m_Waiters;
		internal Coroutine() { }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done = true;
		public bool isDone => m_Done;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() => throw new NotSupportedException();
	}
}
