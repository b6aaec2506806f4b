// Stand-in for UnityEngine.Mesh and BoneWeight: real vertex data (arrays are copied in and out, as in Unity),
// sub-meshes, bounds, normals, bone weights and blend shapes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
		public float weight0, weight1, weight2, weight3;
	}

	public sealed class Mesh : Object
	{
		internal sealed class Shape { public string name; public List<float> weights = new List<float>(); public List<Vector3[]> dv = new List<Vector3[]>(), dn = new List<Vector3[]>(); }

		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] uv0 = new Vector2[0], uv1 = new Vector2[0];
		Color[] col = new Color[0];
		int[][] subs = { new int[0] };
		BoneWeight[] bw = new BoneWeight[0];
		Matrix4x4[] bp = new Matrix4x4[0];
		internal List<Shape> shapes = new List<Shape>();
		internal object instanceOwner;

		public Mesh() { }

		static T[] C<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
		// As the engine: fewer vertices than the triangles reference are refused with an error.
		public Vector3[] vertices
		{
			get => C(v);
			set
			{
				if (subs.Any(t => t.Any(i => i >= value.Length))) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
				v = C(value);
				RecalculateBounds();
			}
		}
		public Vector3[] normals { get => C(n); set => n = C(value); }
		public Vector2[] uv { get => C(uv0); set => uv0 = C(value); }
		public Vector2[] uv2 { get => C(uv1); set => uv1 = C(value); }
		public Color[] colors { get => C(col); set => col = C(value); }
		public BoneWeight[] boneWeights { get => C(bw); set => bw = C(value); }
		public Matrix4x4[] bindposes { get => C(bp); set => bp = C(value); }
		public Bounds bounds { get; set; }
		public int subMeshCount { get => subs.Length; set { var s = new int[Math.Max(1, value)][]; for (int i = 0; i < s.Length; i++) s[i] = i < subs.Length ? subs[i] : new int[0]; subs = s; } }
		public int[] triangles { get => subs.SelectMany(t => t).ToArray(); set { subs = new int[1][]; subs[0] = new int[0]; SetTriangles(value, 0); } }
		public int[] GetTriangles(int submesh) => C(subs[submesh]);
		/// <summary>
		/// A submesh index at or beyond subMeshCount throws here, where Unity logs an error
		/// instead.
		/// </summary>
		public void SetTriangles(int[] tris, int submesh)
		{
			if (tris.Length % 3 != 0 || tris.Any(i => i < 0 || i >= v.Length)) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
			subs[submesh] = C(tris);
			RecalculateBounds();
		}
		public void Clear() { v = new Vector3[0]; n = new Vector3[0]; uv0 = new Vector2[0]; uv1 = new Vector2[0]; col = new Color[0]; subs = new[] { new int[0] }; bw = new BoneWeight[0]; shapes = new List<Shape>(); bounds = default; }
		public void RecalculateBounds()
		{
			if (v.Length == 0) { bounds = default; return; }
			var b = new Bounds(v[0], Vector3.zero);
			foreach (var p in v) b.Encapsulate(p);
			bounds = b;
		}
		public void RecalculateNormals()
		{
			var r = new Vector3[v.Length];
			foreach (int[] t in subs)
				for (int i = 0; i + 2 < t.Length; i += 3)
				{
					Vector3 f = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
					r[t[i]] += f; r[t[i + 1]] += f; r[t[i + 2]] += f;
				}
			for (int i = 0; i < r.Length; i++) r[i] = r[i].normalized;
			n = r;
		}

		public int blendShapeCount => shapes.Count;
		/// <summary>
		/// Unity refuses a frame whose weight is not above the shape's last one or whose delta
		/// arrays differ from the vertex count; this stub adds any frame, and null normal deltas
		/// become zeros sized to the current vertex count.
		/// </summary>
		public void AddBlendShapeFrame(string name, float weight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
		{
			Shape s = shapes.Find(x => x.name == name);
			if (s == null) shapes.Add(s = new Shape { name = name });
			s.weights.Add(weight); s.dv.Add(C(deltaVertices)); s.dn.Add(deltaNormals == null ? new Vector3[v.Length] : C(deltaNormals));
		}

		// Adds blend shape `index` at `weight` to pos/nor, interpolating between its frames as Unity does.
		internal void ApplyShape(int index, float weight, Vector3[] pos, Vector3[] nor)
		{
			Shape s = shapes[index];
			int k = 0;
			while (k < s.weights.Count - 1 && weight > s.weights[k]) k++;
			float w0 = k == 0 ? 0f : s.weights[k - 1], w1 = s.weights[k], t = w1 == w0 ? 1f : (weight - w0) / (w1 - w0);
			for (int i = 0; i < pos.Length; i++)
			{
				Vector3 a = k == 0 ? Vector3.zero : s.dv[k - 1][i], an = k == 0 ? Vector3.zero : s.dn[k - 1][i];
				pos[i] += Vector3.LerpUnclamped(a, s.dv[k][i], t);
				if (i < nor.Length) nor[i] += Vector3.LerpUnclamped(an, s.dn[k][i], t);
			}
		}

		protected internal override Object CloneForInstantiate()
		{
			var m = (Mesh)base.CloneForInstantiate();
			m.subs = subs.Select(t => C(t)).ToArray();
			m.shapes = shapes.Select(s => new Shape { name = s.name, weights = new List<float>(s.weights), dv = new List<Vector3[]>(s.dv), dn = new List<Vector3[]>(s.dn) }).ToList();
			m.instanceOwner = null;
			return m;
		}
	}
}
