// Stand-in for UnityEngine.Physics, RaycastHit, Collider, MeshCollider, BoxCollider and SphereCollider: real ray
// casts against mesh triangles (front faces only, as Unity's default), boxes and spheres, in world space.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 m_Point, m_Normal;
		internal float m_Distance;
		internal Vector2 m_UV;
		internal Collider m_Collider;

		public Vector3 point { get => m_Point; set => m_Point = value; }
		public Vector3 normal { get => m_Normal; set => m_Normal = value; }
		public float distance { get => m_Distance; set => m_Distance = value; }
		public Vector2 textureCoord => m_UV;
		public Transform transform => m_Collider != null ? m_Collider.transform : null;
	}

	public class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool queriesHitBackfaces { get; set; }
		public static bool queriesHitTriggers { get; set; } = true;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
			if (all.Length == 0) return false;
			hitInfo = all.OrderBy(h => h.distance).First();
			return true;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (((1 << c.gameObject.layer) & layerMask) != 0 && (queriesHitTriggers || !c.isTrigger) && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
			return hits.ToArray();
		}
	}

	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get; set; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			if (!m_Enabled || !gameObject.activeInHierarchy || !Cast(ray, ref hitInfo) || hitInfo.m_Distance > maxDistance) return false;
			hitInfo.m_Collider = this;
			return true;
		}
		internal virtual bool Cast(Ray ray, ref RaycastHit hit) => false;

		// Casts against a shape given in local space: the ray goes into local space and the hit comes back to world space.
		internal bool CastLocal(Ray ray, ref RaycastHit hit, System.Func<Vector3, Vector3, (float t, Vector3 n)?> local)
		{
			Matrix4x4 w2l = transform.worldToLocalMatrix, l2w = transform.localToWorldMatrix;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			var r = local(o, d);
			if (r == null) return false;
			hit.m_Point = l2w.MultiplyPoint3x4(o + d * r.Value.t);
			hit.m_Normal = w2l.transpose.MultiplyVector(r.Value.n).normalized;
			hit.m_Distance = Vector3.Distance(ray.origin, hit.m_Point);
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		Mesh m_Mesh;
		bool meshTaken;

		public Mesh sharedMesh
		{
			// The mesh is taken from the MeshFilter on the first read, not when the collider is
			// added as in Unity, so a filter mesh set before that read is picked up; if there is
			// none then, it stays null until assigned.
			get { if (!meshTaken) { meshTaken = true; m_Mesh = GetComponent<MeshFilter>()?.sharedMesh; } return m_Mesh; }
			set { meshTaken = true; m_Mesh = value; }
		}

		internal override bool Cast(Ray ray, ref RaycastHit hit)
		{
			Mesh mesh = sharedMesh;
			if (mesh == null) return false;
			Matrix4x4 l2w = transform.localToWorldMatrix;
			bool flip = l2w.determinant < 0f;
			Vector3[] v = mesh.vertices.Select(p => l2w.MultiplyPoint3x4(p)).ToArray();
			Vector2[] uv = mesh.uv;
			int[] t = mesh.triangles;
			bool found = false;
			for (int i = 0; i + 2 < t.Length; i += 3)
			{
				Vector3 a = v[t[i]], b = v[flip ? t[i + 2] : t[i + 1]], c = v[flip ? t[i + 1] : t[i + 2]];
				Vector3 e1 = b - a, e2 = c - a, n = Vector3.Cross(e1, e2), p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (det == 0f || (!Physics.queriesHitBackfaces && Vector3.Dot(ray.direction, n) >= 0f)) continue;
				Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
				float bu = Vector3.Dot(s, p) / det, bv = Vector3.Dot(ray.direction, q) / det, dist = Vector3.Dot(e2, q) / det;
				if (bu < 0f || bv < 0f || bu + bv > 1f || dist < 0f || (found && dist >= hit.m_Distance)) continue;
				found = true;
				float w1 = flip ? bv : bu, w2 = flip ? bu : bv;
				hit.m_Distance = dist; hit.m_Point = ray.GetPoint(dist); hit.m_Normal = n.normalized;
				hit.m_UV = uv.Length == v.Length ? uv[t[i]] * (1f - bu - bv) + uv[t[i + 1]] * w1 + uv[t[i + 2]] * w2 : Vector2.zero;
			}
			return found;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Cast(Ray ray, ref RaycastHit hit) => CastLocal(ray, ref hit, (o, d) =>
		{
			if (!new Bounds(center, size).IntersectRay(new Ray(o, d), out float t) || new Bounds(center, size).Contains(o)) return null;
			Vector3 p = o + d.normalized * t - center, n = Vector3.zero; int ax = 0;
			for (int i = 1; i < 3; i++) if (Mathf.Abs(p[i]) / size[i] > Mathf.Abs(p[ax]) / size[ax]) ax = i;
			n[ax] = Mathf.Sign(p[ax]);
			return (t / d.magnitude, n);
		});
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		/// <summary>
		/// Unlike Unity, which scales a sphere collider uniformly by the largest axis of the
		/// transform's scale, the ray goes through the full inverse transform, so a non-uniform
		/// scale casts against an ellipsoid.
		/// </summary>
		internal override bool Cast(Ray ray, ref RaycastHit hit) => CastLocal(ray, ref hit, (o, d) =>
		{
			Vector3 m = o - center;
			float a = Vector3.Dot(d, d), b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - radius * radius, disc = b * b - a * c;
			if (c <= 0f || b > 0f || disc < 0f) return null;
			float t = (-b - Mathf.Sqrt(disc)) / a;
			return (t, (m + d * t).normalized);
		});
	}
}
