// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with persistent (inspector-wired) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

	// One inspector-wired call: the target is an Object field, so Instantiate points it at the copy.
	[Serializable]
	internal class PersistentCall
	{
		public Object m_Target;
		public string m_MethodName;
		public PersistentListenerMode m_Mode;
		public int m_IntArgument;
		public bool m_BoolArgument;
		public string m_StringArgument;

		internal void Invoke(Type[] eventTypes, object[] args)
		{
			if (m_Target == null) return;
			Type[] types = eventTypes;
			switch (m_Mode)
			{
				case PersistentListenerMode.Void: types = Type.EmptyTypes; args = new object[0]; break;
				case PersistentListenerMode.Int: types = new[] { typeof(int) }; args = new object[] { m_IntArgument }; break;
				case PersistentListenerMode.Bool: types = new[] { typeof(bool) }; args = new object[] { m_BoolArgument }; break;
				case PersistentListenerMode.String: types = new[] { typeof(string) }; args = new object[] { m_StringArgument }; break;
			}
			MethodInfo m = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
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
		internal abstract Type[] ArgumentTypes { get; }

		protected void AddCall(Delegate call) { Runtime.Add(call); }
		protected void RemoveCall(Delegate call) { Runtime.RemoveAll(d => d.Equals(call)); }
		public void RemoveAllListeners() { Runtime.Clear(); }
		public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

		internal void AddPersistentCall(Delegate call, PersistentListenerMode mode, int i, bool b, string s)
		{
			Object target = call.Target as Object;
			if ((object)target == null) throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name, m_Mode = mode, m_IntArgument = i, m_BoolArgument = b, m_StringArgument = s });
		}

		protected List<Delegate> PrepareInvoke(object[] args)
		{
			foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(ArgumentTypes, args);
			return Runtime.FindAll(d => !(d.Target is Object) || (Object)d.Target != null);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		internal override Type[] ArgumentTypes { get { return Type.EmptyTypes; } }
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke()
		{
			foreach (Delegate d in PrepareInvoke(new object[0])) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		internal override Type[] ArgumentTypes { get { return new[] { typeof(T0) }; } }
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in PrepareInvoke(new object[] { arg0 })) ((UnityAction<T0>)d)(arg0);
		}
	}
}
