// Stand-in for UnityEngine.RenderTexture, Graphics and GL: render targets keep real pixels on the CPU; GL.Clear
// fills; no geometry is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		static RenderTexture s_Active;
		internal static readonly List<RenderTexture> s_Free = new List<RenderTexture>();
		RenderTextureFormat fmt;
		RenderTextureReadWrite rw;

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			this.depth = depth; fmt = format; rw = readWrite; Alloc(width, height);
		}

		public int depth { get; set; }
		public int antiAliasing { get; set; } = 1;
		internal override bool HDR => fmt == RenderTextureFormat.ARGBHalf || fmt == RenderTextureFormat.DefaultHDR || (fmt >= RenderTextureFormat.ARGBFloat && fmt <= RenderTextureFormat.RHalf);
		internal override bool NoAlpha => fmt == RenderTextureFormat.RGB565;

		public static RenderTexture active { get => s_Active; set => s_Active = value; }
		public bool Create() => true;
		public void Release() { System.Array.Clear(px, 0, px.Length); }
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
		/// <summary>
		/// Pooled textures stay until Graphics.ResetState clears the pool; Unity instead destroys
		/// temporaries left unused for a few frames.
		/// </summary>
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !s_Free.Contains(temp)) s_Free.Add(temp); }
	}

	public class Graphics
	{
		// For StandInPlayer.Reset: the engine-wide graphics state back to Unity's start values.
		internal static void ResetState()
		{
			RenderTexture.active = null; RenderTexture.s_Free.Clear();
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); RenderSettings.ambientIntensity = 1f; RenderSettings.reflectionIntensity = 1f;
			RenderSettings.customReflection = null; RenderSettings.skybox = null;
			QualitySettings.pixelLightCount = 4; QualitySettings.antiAliasing = 0;
			Physics.queriesHitBackfaces = false; Physics.queriesHitTriggers = true;
		}
	}

	public sealed class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) => Clear(clearDepth, clearColor, backgroundColor, 1f);
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth)
		{
			// Only colour in an active render texture is cleared: the depth flag and depth value
			// are ignored, and with no active texture, where Unity clears the screen, nothing
			// happens.
			if (clearColor && RenderTexture.active != null) RenderTexture.active.Fill(backgroundColor);
		}
	}
}
