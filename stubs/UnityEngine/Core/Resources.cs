// Stands in for Unity's Resources, AssetBundle (+ requests) and WWW: assets are what the host registered
// by name (Unity's binary formats are not read), and web requests read local files only (there is no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path) => Load(path, typeof(Object));

		// A texture nobody registered loads as a blank placeholder, kept under its path.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (s_Assets.TryGetValue(path, out var o) && o && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (!systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) || systemTypeInstance == typeof(Object)) return null;
			var t = new Texture2D(2, 2) { name = Path.GetFileName(path) };
			s_Assets.TryAdd(path, t);
			return t;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class AssetBundle : Object
	{
		internal static readonly Dictionary<string, Func<Object[]>> s_Registered = new Dictionary<string, Func<Object[]>>();
		internal static readonly HashSet<string> s_Loaded = new HashSet<string>();
		Object[] m_Assets;

		// The bundle's bytes are the UTF-8 text of the name it was registered under; each load builds its own assets.
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			var n = Encoding.UTF8.GetString(binary ?? new byte[0]).Trim();
			if (!s_Registered.TryGetValue(n, out var build)) { Debug.LogError("Failed to decompress data for the AssetBundle 'Memory'."); return null; }
			if (!s_Loaded.Add(n)) { Debug.LogError("The AssetBundle 'Memory' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
			return new AssetBundle { m_Name = n, m_Assets = build() };
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) };

		public string[] GetAllAssetNames() => Array.ConvertAll(m_Assets, a => a.name.ToLowerInvariant());
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public Object LoadAsset(string name, Type type) => Array.Find(m_Assets, a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(a));
		public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { asset = LoadAsset(name) };

		public void Unload(bool unloadAllLoadedObjects)
		{
			s_Loaded.Remove(m_Name);
			if (unloadAllLoadedObjects) foreach (var a in m_Assets) a.m_Destroyed = true;
			m_Destroyed = true;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class WWW : CustomYieldInstruction
	{
		readonly byte[] m_Bytes = new byte[0];

		// file:// URLs and plain paths are read at once; any other URL fails as with no network.
		public WWW(string url)
		{
			if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { error = "Cannot resolve destination host"; return; }
			var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			try { m_Bytes = File.ReadAllBytes(path); }
			catch (Exception) { error = "Couldn't open file " + path; }
		}

		public string error { get; }
		public byte[] bytes => m_Bytes;
		public string text => new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true).ReadToEnd();
		public bool isDone => true;
		public float progress => 1f;
		public override bool keepWaiting => false;

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(m_Bytes);
				return t;
			}
		}
	}
}

namespace UnityEngine.Networking
{
	// The scripts name this namespace in a using directive; nothing in it is called.
	public class UnityWebRequest { }
}
