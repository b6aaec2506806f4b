// Stands in for UnityEngine.Transform and RectTransform: the hierarchy with local and world
// position, rotation and scale, and the anchored layout of UI rectangles.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		protected Transform() { }

		internal virtual Vector3 LP { get => m_LocalPosition; set => m_LocalPosition = value; }
		static float Inv(float x) => Mathf.Abs(x) < 1e-5f ? 0f : 1f / x;
		static Vector3 InvScale(Vector3 v, Vector3 s) => new Vector3(v.x * Inv(s.x), v.y * Inv(s.y), v.z * Inv(s.z));

		public Vector3 localPosition { get => LP; set => LP = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
		public Vector3 position { get => m_Parent is null ? LP : m_Parent.TransformPoint(LP); set => LP = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		public Quaternion rotation { get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Matrix4x4 localToWorldMatrix => m_Parent is null ? Matrix4x4.TRS(LP, m_LocalRotation, m_LocalScale) : m_Parent.localToWorldMatrix * Matrix4x4.TRS(LP, m_LocalRotation, m_LocalScale);
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public int childCount => m_Children.Count;
		public int GetChildCount() => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];
		public bool IsChildOf(Transform parent) => this == parent || m_Parent is object && m_Parent.IsChildOf(parent);
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.m_Children.Find(c => c.m_GameObject.m_Name == part);
				if (t is null) return null;
			}
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p is object && p.IsChildOf(this)) { Debug.LogError("Cannot make '" + name + "' a child of itself or of its children."); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = p;
			if (p is object) { p.m_Children.Add(this); m_GameObject.m_Scene = p.m_GameObject.m_Scene; }
			if (!worldPositionStays) return;
			position = wp;
			rotation = wr;
			m_LocalScale = p is null ? ws : InvScale(ws, p.lossyScale);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = LP + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent is null ? v : m_Parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = m_Parent is null ? p : m_Parent.InverseTransformPoint(p);
			return InvScale(Quaternion.Inverse(m_LocalRotation) * (v - LP), m_LocalScale);
		}

		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public Vector3 InverseTransformVector(Vector3 v)
		{
			var r = m_Parent is null ? v : m_Parent.InverseTransformVector(v);
			return InvScale(Quaternion.Inverse(m_LocalRotation) * r, m_LocalScale);
		}

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}


		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// Adding a RectTransform to a GameObject replaces its Transform in place, as the engine does.
		internal RectTransform ToRect()
		{
			var rt = (RectTransform)System.Activator.CreateInstance(typeof(RectTransform), true);
			rt.m_GameObject = m_GameObject;
			rt.m_LocalRotation = m_LocalRotation;
			rt.m_LocalScale = m_LocalScale;
			rt.m_Children = m_Children;
			foreach (var c in m_Children) c.m_Parent = rt;
			rt.m_Parent = m_Parent;
			if (m_Parent is object) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rt;
			rt.LP = LP;
			m_GameObject.m_Components[m_GameObject.m_Components.IndexOf(this)] = rt;
			m_GameObject.m_Transform = rt;
			m_Destroyed = true;
			return rt;
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Only internal code can change these anchors and this pivot, so they stay at the centre;
		/// Unity's RectTransform exposes anchorMin, anchorMax and pivot as settable properties.
		/// </summary>
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100f, 100f);

		// The pivot sits at the anchor reference point plus anchoredPosition, inside the parent's rect.
		Vector2 AnchorReference()
		{
			if (!(m_Parent is RectTransform p)) return Vector2.zero;
			var r = p.rect;
			return new Vector2(r.x + r.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x), r.y + r.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
		}

		internal override Vector3 LP
		{
			get { var a = AnchorReference(); return new Vector3(m_AnchoredPosition.x + a.x, m_AnchoredPosition.y + a.y, m_LocalPosition.z); }
			set { var a = AnchorReference(); m_AnchoredPosition = new Vector2(value.x - a.x, value.y - a.y); m_LocalPosition.z = value.z; }
		}

		public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
		public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

		public Rect rect
		{
			get
			{
				var ps = m_Parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : Vector2.zero;
				float w = ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x, h = ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
				return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
			set { var o = value - offsetMin; m_SizeDelta -= o; m_AnchoredPosition += Vector2.Scale(o, Vector2.one - m_Pivot); }
		}

		public Vector2 offsetMax
		{
			get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
			set { var o = value - offsetMax; m_SizeDelta += o; m_AnchoredPosition += Vector2.Scale(o, m_Pivot); }
		}
	}
}
