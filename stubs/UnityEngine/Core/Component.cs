// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour: the link to the GameObject,
// enabled with OnEnable/OnDisable, coroutines and print.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Gives each component its GameObject; changing enabled calls OnEnable/OnDisable only once
	/// awoken on an active object, and coroutines run through StandInPlayer.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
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
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_GameObject is null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return StandInPlayer.StartRoutine(this, routine);
		}

		public static void print(object message) => Debug.Log(message);
	}
}
