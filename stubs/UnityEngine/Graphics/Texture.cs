// Stand-in for UnityEngine.Texture, Texture2D, Cubemap, Sprite and TextAsset: textures keep real pixels on the CPU
// (y = 0 is the bottom row, as in Unity); PNG/JPG through StbImageSharp/StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int w, h;
		internal Color[] px = new Color[0];

		public int width => w;
		public int height => h;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }

		internal virtual bool HDR => false;
		internal virtual bool NoAlpha => false;
		internal void Alloc(int nw, int nh) { w = nw; h = nh; px = new Color[Math.Max(0, nw * nh)]; }
		internal Color Q(Color c) { if (!HDR) c = Color32.Round(c); if (NoAlpha) c.a = 1f; return c; }
		internal Color Get(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); }
			else { x = (x % w + w) % w; y = (y % h + h) % h; }
			return px[y * w + x];
		}
		internal void Fill(Color c) { c = Q(c); for (int i = 0; i < px.Length; i++) px[i] = c; }
		protected internal override Object CloneForInstantiate()
		{
			var t = (Texture)base.CloneForInstantiate();
			t.px = (Color[])px.Clone();
			return t;
		}
	}

	public class Texture2D : Texture
	{
		TextureFormat fmt;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		/// <summary>
		/// The mipmap and linear arguments are ignored in this stub, so the texture has no mip
		/// chain and no colour-space setting, unlike Unity, which builds mip levels when mipmap is
		/// true and samples linearly when linear is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) { fmt = format; Alloc(width, height); }

		internal override bool HDR => fmt >= TextureFormat.RHalf && fmt <= TextureFormat.RGBAFloat;
		internal override bool NoAlpha => fmt == TextureFormat.RGB24 || fmt == TextureFormat.RGB565 || fmt == TextureFormat.DXT1 || fmt == TextureFormat.ETC_RGB4;

		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "UnityBlack" }; t.Fill(new Color(0f, 0f, 0f, 0f)); return t; } }

		public Color GetPixel(int x, int y) => Get(x, y);
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = Q(c); }
		public Color[] GetPixels() => (Color[])px.Clone();
		public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture2D.SetPixels: array size does not match the block size");
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public Color32[] GetPixels32() { var r = new Color32[px.Length]; for (int i = 0; i < r.Length; i++) r[i] = Color32.Round(px[i]); return r; }
		public void SetPixels32(Color32[] colors) => SetPixels32(0, 0, w, h, colors);
		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
		{
			var c = new Color[colors.Length];
			for (int i = 0; i < c.Length; i++) c[i] = colors[i];
			SetPixels(x, y, blockWidth, blockHeight, c);
		}
		// The CPU pixels are the only copy: there is no GPU copy to upload to.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture src = RenderTexture.active;
			int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
			int rw = src != null ? src.width : Screen.width, rh = src != null ? src.height : Screen.height;
			for (int j = 0; j < sh; j++)
				for (int i = 0; i < sw; i++)
				{
					int x = sx + i, y = sy + j;
					if (x < 0 || y < 0 || x >= rw || y >= rh) continue;
					// With no active RenderTexture, this stub writes black into the in-range
					// pixels, unlike Unity, which reads them from the screen.
					SetPixel(destX + i, destY + j, src != null ? src.px[y * rw + x] : Color.black);
				}
		}

		public bool LoadImage(byte[] data) => LoadImage(data, false);
		/// <summary>
		/// markNonReadable is ignored in this stub, and the pixels stay readable, unlike Unity,
		/// which frees the CPU copy when it is true.
		/// </summary>
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			bool png = data != null && data.Length > 8 && data[0] == 0x89 && data[1] == 0x50, jpg = data != null && data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
			if (!png && !jpg) return false;
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			fmt = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
			Alloc(img.Width, img.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int s = ((h - 1 - y) * w + x) * 4;
					px[y * w + x] = Q(new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]));
				}
			return true;
		}
		byte[] Raw(int comps)
		{
			var d = new byte[w * h * comps];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color32 c = Color32.Round(px[y * w + x]); int s = ((h - 1 - y) * w + x) * comps;
					d[s] = c.r; d[s + 1] = c.g; d[s + 2] = c.b; if (comps == 4) d[s + 3] = c.a;
				}
			return d;
		}
		public byte[] EncodeToPNG()
		{
			int comps = NoAlpha ? 3 : 4; var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(Raw(comps), w, h, comps == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
		public byte[] EncodeToJPG() => EncodeToJPG(75);
		public byte[] EncodeToJPG(int quality)
		{
			var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(Raw(3), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, Mathf.Clamp(quality, 1, 100));
			return ms.ToArray();
		}
	}

	/// <summary>
	/// This stub holds no face data, unlike Unity's Cubemap, which stores six faces.
	/// </summary>
	public class Cubemap : Texture
	{
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Always false in this stub, unlike Unity, which reports true for a sprite packed into an
		/// atlas.
		/// </summary>
		public bool packed => false;
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
		public string text => System.Text.Encoding.UTF8.GetString(data);
		public override string ToString() => text;
	}
}
