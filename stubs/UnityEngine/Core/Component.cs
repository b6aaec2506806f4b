// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the link to the GameObject,
// enabled with OnEnable/OnDisable, coroutines and print.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.tag == tag;
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour b && m_Awoken && m_GameObject is object && m_GameObject.activeInHierarchy)
					StandInPlayer.Call(b, value ? "OnEnable" : "OnDisable", null);
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_GameObject is object && m_GameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Run(routine, null);

		Coroutine Run(IEnumerator routine, string method)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject is null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return StandInPlayer.StartRoutine(this, routine, method);
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = StandInPlayer.Pick(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Run((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
		}

		public void StopCoroutine(string methodName) => StandInPlayer.StopWhere(c => c.m_Owner == (object)this && c.m_Method == methodName);
		public void StopCoroutine(IEnumerator routine) => StandInPlayer.StopWhere(c => c.m_Routine == routine);
		public void StopCoroutine(Coroutine routine) => StandInPlayer.StopWhere(c => c == (object)routine);
		public void StopAllCoroutines() => StandInPlayer.StopWhere(c => c.m_Owner == (object)this);

		public static void print(object message) => Debug.Log(message);
	}
}
