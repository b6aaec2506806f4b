// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, LineRenderer and TextMesh:
// they hold their state (materials with Unity's instance-on-read rule, meshes); SkinnedMeshRenderer.BakeMesh
// really applies blend shapes and bone skinning.
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool m_Enabled = true;

		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) mats[i] = Own(mats[i]); return (Material[])mats.Clone(); }
			set => sharedMaterials = value;
		}
		public Material material
		{
			get { if (mats.Length == 0) return null; mats[0] = Own(mats[0]); return mats[0]; }
			set => sharedMaterial = value;
		}
		Material Own(Material m)
		{
			if (m == null || m.instanceOwner == this) return m;
			Material c = Instantiate(m);
			c.name = m.name + " (Instance)";
			c.instanceOwner = this;
			return c;
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = new Mesh { instanceOwner = this };
				else if (m_Mesh.instanceOwner != this) { Mesh c = Instantiate(m_Mesh); c.name = m_Mesh.name + " Instance"; c.instanceOwner = this; m_Mesh = c; }
				return m_Mesh;
			}
			set { m_Mesh = value; if (value != null) value.instanceOwner = this; }
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Mesh m_Mesh;
		Transform[] m_Bones = new Transform[0];
		float[] weights = new float[0];

		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		public Transform[] bones { get => (Transform[])m_Bones.Clone(); set => m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }

		public void SetBlendShapeWeight(int index, float value)
		{
			if (m_Mesh == null || index < 0 || index >= m_Mesh.blendShapeCount) return;
			if (weights.Length < m_Mesh.blendShapeCount) System.Array.Resize(ref weights, m_Mesh.blendShapeCount);
			weights[index] = value;
		}

		// The result is in this renderer's space without its scale (Unity 5/2017 BakeMesh keeps the scale in the vertices).
		public void BakeMesh(Mesh mesh)
		{
			if (m_Mesh == null || mesh == null) return;
			Vector3[] v = m_Mesh.vertices, n = m_Mesh.normals;
			for (int i = 0; i < weights.Length && i < m_Mesh.blendShapeCount; i++) if (weights[i] != 0f) m_Mesh.ApplyShape(i, weights[i], v, n);
			BoneWeight[] bw = m_Mesh.boneWeights; Matrix4x4[] bp = m_Mesh.bindposes;
			bool skin = m_Bones.Length > 0 && bw.Length == v.Length && bp.Length == m_Bones.Length;
			Matrix4x4 toLocal = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse, l2w = transform.localToWorldMatrix;
			Matrix4x4[] bm = skin ? m_Bones.Select((b, i) => toLocal * (b != null ? b.localToWorldMatrix : Matrix4x4.identity) * bp[i]).ToArray() : null;
			for (int i = 0; i < v.Length; i++)
			{
				Matrix4x4 m = skin ? Blend(bm, bw[i]) : toLocal * l2w;
				v[i] = m.MultiplyPoint3x4(v[i]);
				if (i < n.Length) n[i] = m.MultiplyVector(n[i]).normalized;
			}
			mesh.Clear();
			// Tangents are not carried into the baked mesh here; Unity's BakeMesh writes them as
			// well.
			mesh.vertices = v; mesh.normals = n; mesh.uv = m_Mesh.uv; mesh.uv2 = m_Mesh.uv2; mesh.colors = m_Mesh.colors;
			mesh.subMeshCount = m_Mesh.subMeshCount;
			for (int s = 0; s < m_Mesh.subMeshCount; s++) mesh.SetTriangles(m_Mesh.GetTriangles(s), s);
		}
		static Matrix4x4 Blend(Matrix4x4[] bm, BoneWeight w)
		{
			var r = new Matrix4x4();
			for (int k = 0; k < 16; k++)
				r[k] = bm[w.boneIndex0][k] * w.weight0 + bm[w.boneIndex1][k] * w.weight1 + bm[w.boneIndex2][k] * w.weight2 + bm[w.boneIndex3][k] * w.weight3;
			return r;
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "Hello World";
	}
}
