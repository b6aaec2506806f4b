// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with persistent (inspector-wired) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// One inspector-wired call: the target is an Object field, so Instantiate points it at the copy.
	[Serializable]
	internal class PersistentCall
	{
		public Object m_Target;
		public string m_MethodName;

		/// <summary>
		/// Only an instance method taking exactly the event's argument types is found; Unity's
		/// persistent calls can also pass a fixed argument set in the inspector, which this stub
		/// has no field for.
		/// </summary>
		internal void Invoke(Type[] eventTypes, object[] args)
		{
			if (m_Target == null) return;
			MethodInfo m = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, eventTypes, null);
			if (m != null) m.Invoke(m_Target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		// Runtime listeners are kept outside the instance fields, so (as in Unity) Instantiate does not copy them.
		private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

		private List<Delegate> Runtime { get { return runtimeCalls.GetOrCreateValue(this); } }

		protected void AddCall(Delegate call) { Runtime.Add(call); }
		public void RemoveAllListeners() { Runtime.Clear(); }

		internal void AddPersistentCall(Delegate call)
		{
			Object target = call.Target as Object;
			if ((object)target == null) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name });
		}

		protected List<Delegate> PrepareInvoke(Type[] types, object[] args)
		{
			foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(types, args);
			return Runtime.FindAll(d => !(d.Target is Object) || (Object)d.Target != null);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void Invoke()
		{
			foreach (Delegate d in PrepareInvoke(new Type[0], new object[0])) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in PrepareInvoke(new[] { typeof(T0) }, new object[] { arg0 })) ((UnityAction<T0>)d)(arg0);
		}
	}
}
