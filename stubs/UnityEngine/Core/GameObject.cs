// Stands in for UnityEngine.GameObject: its components, activation (Awake/OnEnable/OnDisable), Find
// and SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true, m_Asset;
		internal int m_Scene;

		/// <summary>
		/// Any int is stored here, while Unity logs an error and keeps the old layer for a value
		/// outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			m_Transform = (Transform)Attach(typeof(Transform));
			foreach (var t in components) AddComponent(t);
		}

		internal GameObject(string name, bool bare)
		{
			m_Name = name;
			m_Scene = SceneManager.s_Loading ?? SceneManager.s_Active;
			StandInPlayer.s_Objects.Add(this);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && !m_Asset && (m_Transform.m_Parent is null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy) StandInPlayer.Activate(this, value);
		}

		Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
				return componentType == typeof(RectTransform) && !(m_Transform is RectTransform) ? m_Transform.ToRect() : null;
			var c = Attach(componentType);
			if (c is MonoBehaviour b && activeInHierarchy) StandInPlayer.Wake(b);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => m_Components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (c is T t) l.Add(t); return l.ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}

		static void Collect<T>(GameObject g, bool all, List<T> l)
		{
			if (!all && !g.activeInHierarchy) return;
			foreach (var c in g.m_Components) if (c is T t) l.Add(t);
			foreach (var ch in g.m_Transform.m_Children) Collect(ch.m_GameObject, all, l);
		}

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in m_Components.ToArray())
				if (c is MonoBehaviour b && StandInPlayer.Call(b, methodName, value)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (var g in StandInPlayer.s_Objects.ToArray())
			{
				if (g.m_Destroyed || g.m_Name != path[first] || rooted && g.m_Transform.m_Parent is object || !g.activeInHierarchy) continue;
				var t = g.m_Transform;
				for (int i = first + 1; i < path.Length && t is object; i++) t = t.Find(path[i]);
				if (t is object && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}
	}
}
