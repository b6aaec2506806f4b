// Stand-in for UnityEngine.Camera: real projection math (perspective, orthographic or a set projection matrix,
// view from the transform's position and rotation); no geometry is drawn.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0.0196078438f);
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		bool customProjection;
		Matrix4x4 m_Projection;

		public Rect pixelRect
		{
			get
			{
				float tw = targetTexture != null ? targetTexture.width : Screen.width, th = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin) * tw, y0 = Mathf.Clamp01(r.yMin) * th;
				return new Rect(x0, y0, Mathf.Clamp01(r.xMax) * tw - x0, Mathf.Clamp01(r.yMax) * th - y0);
			}
		}
		/// <summary>
		/// Read-only in this stub: Unity also lets aspect be assigned, overriding the ratio until
		/// ResetAspect is called, so here it always follows pixelRect and gives 1 for a zero-height
		/// rect.
		/// </summary>
		public float aspect => pixelRect.height > 0f ? pixelRect.width / pixelRect.height : 1f;

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection) return m_Projection;
				if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
				float hw = orthographicSize * aspect;
				return Matrix4x4.Ortho(-hw, hw, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
			}
			set { m_Projection = value; customProjection = true; }
		}
		public void ResetProjectionMatrix() => customProjection = false;
		public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * cameraToWorldRaw.inverse;
		public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;
		Matrix4x4 cameraToWorldRaw => Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 c = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			return new Vector3((c.x / c.w + 1f) * 0.5f, (c.y / c.w + 1f) * 0.5f, -v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }

		// Points on the view line through a viewport point at the near (-1) and far (+1) clip depths, in view space.
		void ViewLine(Vector3 vp, out Vector3 near, out Vector3 far)
		{
			Matrix4x4 inv = projectionMatrix.inverse;
			float nx = vp.x * 2f - 1f, ny = vp.y * 2f - 1f;
			Vector4 a = inv * new Vector4(nx, ny, -1f, 1f), b = inv * new Vector4(nx, ny, 1f, 1f);
			near = new Vector3(a.x, a.y, a.z) / a.w; far = new Vector3(b.x, b.y, b.z) / b.w;
		}
		public Vector3 ViewportToWorldPoint(Vector3 vp)
		{
			ViewLine(vp, out Vector3 a, out Vector3 b);
			Vector3 p = Vector3.LerpUnclamped(a, b, (-vp.z - a.z) / (b.z - a.z));
			return cameraToWorldMatrix.MultiplyPoint3x4(p);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Ray ViewportPointToRay(Vector3 vp)
		{
			ViewLine(vp, out Vector3 a, out Vector3 b);
			Matrix4x4 c2w = cameraToWorldMatrix;
			Vector3 o = c2w.MultiplyPoint3x4(a);
			return new Ray(o, c2w.MultiplyPoint3x4(b) - o);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));
	}
}
