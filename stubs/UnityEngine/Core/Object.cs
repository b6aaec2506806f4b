// Stands in for UnityEngine.Object: identity, name, "destroyed equals null", Destroy and Instantiate
// (a hierarchy copy with serialized fields, as the engine does), plus SendMessageOptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int s_NextId = 1;
		int m_InstanceID = s_NextId++;
		internal string m_Name;
		internal bool m_Destroyed;

		public string name
		{
			get { var g = (this as Component)?.m_GameObject; return g is null ? m_Name : g.m_Name; }
			set { var g = (this as Component)?.m_GameObject; if (g is null) m_Name = value; else g.m_Name = value; }
		}

		internal void NewId() => m_InstanceID = s_NextId++;

		protected internal virtual Object CloneForInstantiate()
		{
			var o = (Object)MemberwiseClone();
			o.NewId();
			o.m_Destroyed = false;
			return o;
		}

		static bool Same(Object a, Object b)
		{
			if (a is null) return b is null || b.m_Destroyed;
			if (b is null) return a.m_Destroyed;
			return a.m_InstanceID == b.m_InstanceID;
		}

		public static bool operator ==(Object x, Object y) => Same(x, y);
		public static bool operator !=(Object x, Object y) => !Same(x, y);
		public static implicit operator bool(Object exists) => !Same(exists, null);
		public override bool Equals(object other) => other is Object o ? Same(this, o) : other is null && m_Destroyed;
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Clone(original, null, default);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.m_GameObject;
			if (src is null)
			{
				var c = original.CloneForInstantiate();
				c.m_Name = original.name + "(Clone)";
				return c;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			var root = CopyTree(src, map, pairs);
			for (int i = 0; i < pairs.Count; i++)
				CopyFields(pairs[i], (Component)map[pairs[i]], map);
			root.m_Name = src.m_Name + "(Clone)";
			var t = root.m_Transform;
			t.m_Parent = null;
			if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
			StandInPlayer.Activate(root, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			var g = new GameObject(src.m_Name, false) { layer = src.layer, tag = src.tag, m_Active = src.m_Active };
			map[src] = g;
			foreach (var c in src.m_Components)
			{
				var n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				n.NewId();
				n.m_GameObject = g;
				g.m_Components.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			g.m_Transform = (Transform)map[src.m_Transform];
			foreach (var ch in src.m_Transform.m_Children) CopyTree(ch.m_GameObject, map, pairs);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] Fields(Type type, Type stop)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var f)) return f;
				var l = new List<FieldInfo>();
				for (var t = type; t != null && t != stop; t = t.BaseType)
					l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				return s_Fields[type] = l.ToArray();
			}
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			// Every instance field declared below Component is copied here, private and
			// NonSerialized ones included; Unity copies only the fields it serializes.
			foreach (var f in Fields(src.GetType(), src is Component ? typeof(Component) : typeof(object)))
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v is null || v is string || v.GetType().IsValueType) return v;
			if (v is Object || map.ContainsKey(v)) return map.TryGetValue(v, out var m) ? m : v;
			var type = v.GetType();
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				map[v] = r;
				if (type.GetElementType().IsValueType || type.GetElementType() == typeof(string)) return r;
				var ix = new int[r.Rank];
				for (int n = 0; n < r.Length; n++)
				{
					for (int d = r.Rank - 1, k = n; d >= 0; d--) { ix[d] = k % r.GetLength(d) + r.GetLowerBound(d); k /= r.GetLength(d); }
					r.SetValue(CopyValue(r.GetValue(ix), map), ix);
				}
				return r;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(type);
				map[v] = l;
				foreach (var e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(v is Delegate))
			{
				var o = RuntimeHelpers.GetUninitializedObject(type);
				map[v] = o;
				CopyFields(v, o, map);
				return o;
			}
			// Any other reference, such as a Dictionary or a class without the Serializable
			// attribute, ends up shared by the original and the copy; Unity does not serialize
			// such fields, so its copies never share them.
			return v;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);

		public static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			StandInPlayer.s_PendingDestroy.Add((obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
		/// <summary>
		/// The allowDestroyingAssets flag is ignored, so assets are destroyed too; Unity refuses to
		/// destroy an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => StandInPlayer.DestroyNow(obj);

		// ---- Find ----
		public static Object[] FindObjectsOfType(Type type)
		{
			var l = new List<Object>();
			foreach (var g in StandInPlayer.s_Objects.ToArray())
			{
				if (g.m_Destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) l.Add(g);
				foreach (var c in g.m_Components) if (type.IsInstanceOfType(c)) l.Add(c);
			}
			return l.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
	}
}
