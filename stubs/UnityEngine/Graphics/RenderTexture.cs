// Stand-in for UnityEngine.RenderTexture, Graphics and GL: render targets keep real pixels on the CPU; Blit copies
// (scaled, the material's shader is not run) and GL.Clear fills; no geometry is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		static RenderTexture s_Active;
		internal static readonly List<RenderTexture> s_Free = new List<RenderTexture>();
		RenderTextureFormat fmt;
		RenderTextureReadWrite rw;
		bool created;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			this.depth = depth; fmt = format; rw = readWrite; Alloc(width, height);
		}

		public int depth { get; set; }
		public int antiAliasing { get; set; } = 1;
		public RenderTextureFormat format { get => fmt; set => fmt = value; }
		public bool sRGB => rw == RenderTextureReadWrite.sRGB;
		internal override bool HDR => fmt == RenderTextureFormat.ARGBHalf || fmt == RenderTextureFormat.DefaultHDR || (fmt >= RenderTextureFormat.ARGBFloat && fmt <= RenderTextureFormat.RHalf);
		internal override bool NoAlpha => fmt == RenderTextureFormat.RGB565;

		public static RenderTexture active { get => s_Active; set => s_Active = value; }
		public bool Create() { created = true; return true; }
		public bool IsCreated() => created;
		public void Release() { created = false; System.Array.Clear(px, 0, px.Length); }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
		{
			for (int i = 0; i < s_Free.Count; i++)
			{
				RenderTexture t = s_Free[i];
				if (t != null && t.w == width && t.h == height && t.depth == depthBuffer && t.fmt == format && t.rw == readWrite && t.antiAliasing == antiAliasing)
				{
					s_Free.RemoveAt(i);
					return t;
				}
			}
			s_Free.RemoveAll(t => t == null);
			return new RenderTexture(width, height, depthBuffer, format, readWrite) { antiAliasing = antiAliasing, name = "TempBuffer " + width + "x" + height };
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !s_Free.Contains(temp)) s_Free.Add(temp); }
	}

	public class Graphics
	{
		// For StandInPlayer.Reset: the engine-wide graphics state back to Unity's start values.
		internal static void ResetState()
		{
			RenderTexture.active = null; RenderTexture.s_Free.Clear();
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); RenderSettings.ambientIntensity = 1f; RenderSettings.reflectionIntensity = 1f;
			RenderSettings.customReflection = null; RenderSettings.skybox = null; RenderSettings.fog = false;
			QualitySettings.pixelLightCount = 4; QualitySettings.antiAliasing = 0;
			Physics.queriesHitBackfaces = false; Physics.queriesHitTriggers = true;
		}

		public static void Blit(Texture source, RenderTexture dest)
		{
			if (dest != null && source != null && source.w > 0 && source.h > 0)
			{
				for (int y = 0; y < dest.h; y++)
					for (int x = 0; x < dest.w; x++)
						dest.px[y * dest.w + x] = dest.Q(source.Sample((x + 0.5f) / dest.w, (y + 0.5f) / dest.h));
			}
			RenderTexture.active = dest;
		}
		public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest);
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) => Blit(source, dest);
		public static void Blit(Texture source, Material mat) => Blit(source, (RenderTexture)null);
	}

	public sealed class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) => Clear(clearDepth, clearColor, backgroundColor, 1f);
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
		{
			if (clearColor && RenderTexture.active != null) RenderTexture.active.Fill(backgroundColor);
		}
	}
}
