// Stands in for the Unity player loop, driven by the host: frames (Start, Update, coroutines,
// LateUpdate, end of frame, delayed Destroy), Unity's message methods found by name, native
// messages (UnitySendMessage), and the registries of scenes, resources and asset bundles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class StandInPlayer
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
		internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		internal static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static bool s_InFrame, s_InEndOfFrame;

		// Every exception the scripts threw (or logged with Debug.LogException), in order.
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		// True while a coroutine is still running (the host runs frames until the scripts settle).
		public static bool Busy => s_Routines.Exists(c => !c.m_Done);

		public static void Reset()
		{
			foreach (var g in s_Objects)
			{
				g.m_Destroyed = true;
				foreach (var c in g.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_PendingDestroy.Clear();
			s_Routines.Clear();
			s_Scenes.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			Resources.s_Assets.Clear();
			AssetBundle.s_Registered.Clear();
			AssetBundle.s_Loaded.Clear();
			SceneManager.s_Loaded.Clear();
			SceneManager.s_Loaded.Add(0);
			SceneManager.s_Active = 0;
			SceneManager.s_Loading = null;
			// The random generator restarts from the fixed seed 0 on every reset, where Unity
			// seeds it differently at each start.
			Random.InitState(0);
			Time.Reset();
			Graphics.ResetState();
			Input.Reset();
			// The screen size is a fixed 1080 by 1920 until the host calls SetScreen; Unity
			// reports the real display.
			SetScreen(1080, 1920);
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			s_InFrame = true;
			Time.Advance();
			Input.BeginFrame();
			Each("Start");
			Each("Update");
			Resume(false);
			Each("LateUpdate");
			s_InEndOfFrame = true;
			Resume(true);
			s_InEndOfFrame = false;
			for (int i = 0; i < s_PendingDestroy.Count;)
			{
				var p = s_PendingDestroy[i];
				if (p.time <= Time.time) { s_PendingDestroy.RemoveAt(i); DestroyNow(p.obj); }
				else i++;
			}
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_InFrame = false;
		}

		static void Each(string message)
		{
			foreach (var g in s_Objects.ToArray())
			{
				if (g.m_Destroyed || !g.activeInHierarchy) continue;
				foreach (var c in g.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour b) || b.m_Destroyed || !b.m_Awoken || !b.isActiveAndEnabled) continue;
					if (message == "Start") { if (b.m_Started) continue; b.m_Started = true; }
					else if (!b.m_Started) continue;
					Call(b, message, null);
				}
			}
		}

		// As the native app's UnitySendMessage: the active object of that name gets the message; a null
		// argument means none.
		public static void SendMessage(string objectName, string method, string arg)
		{
			var g = GameObject.Find(objectName);
			if (g is null) Debug.LogError("SendMessage: object " + objectName + " not found!");
			else g.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
		}

		public static void RegisterScene(int buildIndex, Action build) => s_Scenes[buildIndex] = build;
		public static void RegisterResource(string path, Object asset) { Resources.s_Assets[path] = asset; MarkAsset(asset); }

		public static void RegisterAssetBundle(string name, Func<Object[]> build)
		{
			AssetBundle.s_Registered[name] = () =>
			{
				var assets = build();
				foreach (var a in assets) MarkAsset(a);
				return assets;
			};
		}

		// A registered GameObject is an asset (a prefab): out of the scene, never updated, copied by Instantiate.
		static void MarkAsset(Object o) { if (o is GameObject g) g.m_Asset = true; }

		public static void SetMouse(Vector3 pos, int button, bool down) => Input.SetMouse(pos, button, down);
		public static void SetTouches(params Vector2[] positions) => Input.SetTouches(positions);
		public static void SetScreen(int w, int h) { Screen.s_Width = w; Screen.s_Height = h; }

		// ---- messages ----
		internal static MethodInfo Pick(Type type, string name, object arg)
		{
			MethodInfo[] ms;
			lock (s_Methods)
				if (!s_Methods.TryGetValue((type, name), out ms))
				{
					var l = new List<MethodInfo>();
					for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
					s_Methods[(type, name)] = ms = l.ToArray();
				}
			MethodInfo best = null;
			foreach (var m in ms)
			{
				var p = m.GetParameters();
				bool fits = p.Length == 0 || (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg));
				if (fits && p.Length == (arg == null ? 0 : 1)) return m;
				if (fits && best == null) best = m;
			}
			return best;
		}

		// Calls the message method if the behaviour has one (a returned IEnumerator runs as a coroutine).
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			var m = Pick(b.GetType(), name, arg);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception ex) { Debug.LogException(ex, b); }
			return true;
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake", null); }
			if (!b.m_Destroyed && b.isActiveAndEnabled) Call(b, "OnEnable", null);
		}

		internal static void Activate(GameObject g, bool on)
		{
			if (g.activeInHierarchy != on) return;
			foreach (var c in g.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.m_Destroyed) continue;
				if (on) Wake(b);
				else
				{
					if (b.m_Awoken && b.enabled) Call(b, "OnDisable", null);
					StopWhere(r => r.m_Owner == (object)b);
				}
			}
			foreach (var t in g.m_Transform.m_Children.ToArray())
				if (t.m_GameObject.m_Active) Activate(t.m_GameObject, on);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.m_Destroyed) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (o is GameObject g)
			{
				foreach (var t in g.m_Transform.m_Children.ToArray()) DestroyNow(t.m_GameObject);
				foreach (var c in g.m_Components.ToArray()) Kill(c);
				g.m_Transform.m_Parent?.m_Children.Remove(g.m_Transform);
			}
			else if (o is Component c)
			{
				Kill(c);
				c.m_GameObject?.m_Components.Remove(c);
			}
			o.m_Destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed)
			{
				if (b.isActiveAndEnabled) Call(b, "OnDisable", null);
				Call(b, "OnDestroy", null);
				StopWhere(r => r.m_Owner == (object)b);
			}
			c.m_Destroyed = true;
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.m_Done)
			{
				bool more;
				try { more = c.m_Routine.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex, c.m_Owner); c.m_Done = true; return; }
				if (c.m_Done) return;
				if (!more)
				{
					c.m_Done = true;
					var w = c.m_Waiters;
					c.m_Waiters = null;
					if (w != null) foreach (var p in w) Step(p);
					return;
				}
				object y = c.m_Routine.Current;
				c.m_Frame = Time.frameCount;
				c.m_Kind = 0;
				c.m_Child = null;
				var n = y as Coroutine;
				if (y is IEnumerator e) n = c.m_Child = StartRoutine(c.m_Owner, e);
				if (n != null)
				{
					if (n.m_Done) continue;
					(n.m_Waiters ??= new List<Coroutine>()).Add(c);
					c.m_Kind = 4;
				}
				else if (y is WaitForSeconds s) { c.m_Kind = 1; c.m_Until = Time.time + s.m_Seconds; }
				else if (y is WaitForEndOfFrame) { c.m_Kind = 2; if (!s_InFrame || s_InEndOfFrame) c.m_Frame++; }
				else if (y is AsyncOperation a) { c.m_Kind = 3; c.m_Op = a; }
				return;
			}
		}

		static void Resume(bool endOfFrame)
		{
			int f = Time.frameCount;
			foreach (var c in s_Routines.ToArray())
			{
				if (c.m_Done) continue;
				if (endOfFrame ? c.m_Kind == 2 && c.m_Frame <= f
					: c.m_Frame < f && (c.m_Kind == 0 || c.m_Kind == 1 && Time.time >= c.m_Until || c.m_Kind == 3 && c.m_Op.isDone))
					Step(c);
			}
			s_Routines.RemoveAll(c => c.m_Done);
		}

		// A stopped coroutine never resumes, nor do those waiting for it; a nested IEnumerator stops with it.
		internal static void StopWhere(Predicate<Coroutine> match)
		{
			foreach (var c in s_Routines.ToArray())
				for (var r = match(c) ? c : null; r != null; r = r.m_Child) r.m_Done = true;
		}
	}
}
