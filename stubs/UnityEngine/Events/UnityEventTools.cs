// Stand-in for UnityEditor.Events.UnityEventTools: how the host wires listeners as the inspector would (persistent calls).
using UnityEngine.Events;

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.AddPersistentCall(call, PersistentListenerMode.EventDefined, 0, false, null); }
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.AddPersistentCall(call, PersistentListenerMode.EventDefined, 0, false, null); }
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { unityEvent.AddPersistentCall(call, PersistentListenerMode.Void, 0, false, null); }
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { unityEvent.AddPersistentCall(call, PersistentListenerMode.Int, argument, false, null); }
		public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) { unityEvent.AddPersistentCall(call, PersistentListenerMode.Bool, 0, argument, null); }
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) { unityEvent.AddPersistentCall(call, PersistentListenerMode.String, 0, false, argument); }
	}
}
