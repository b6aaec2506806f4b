// Stand-in for UnityEngine.Material, Shader, ProceduralMaterial and ProceduralPropertyDescription: materials hold
// their properties by name (colours and vectors share one store, as in Unity); shaders only hold their name;
// a procedural material holds its inputs and builds its preset string from them (no substance is generated).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		static readonly List<string> s_Ids = new List<string>();

		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!s_Found.TryGetValue(name, out Shader s) || s == null) s_Found[name] = s = new Shader { name = name };
			return s;
		}
		// Ids start at 1; an id no name was given (as 0) names no property, as in Unity, and does not throw.
		public static int PropertyToID(string name) { int i = s_Ids.IndexOf(name); if (i < 0) { s_Ids.Add(name); i = s_Ids.Count - 1; } return i + 1; }
		internal static string IdName(int id) => id > 0 && id <= s_Ids.Count ? s_Ids[id - 1] : "#" + id;
		public bool isSupported => true;
	}

	public class Material : Object
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		internal object instanceOwner;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; name = source.name; }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public bool HasProperty(string name) => props.ContainsKey(name);
		public bool HasProperty(int id) => HasProperty(Shader.IdName(id));
		public void SetFloat(string name, float value) => props[name] = value;
		public void SetFloat(int id, float value) => SetFloat(Shader.IdName(id), value);
		public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public float GetFloat(int id) => GetFloat(Shader.IdName(id));
		public void SetInt(string name, int value) => SetFloat(name, value);
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetVector(string name, Vector4 value) => props[name] = value;
		public void SetVector(int id, Vector4 value) => SetVector(Shader.IdName(id), value);
		public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
		public Vector4 GetVector(int id) => GetVector(Shader.IdName(id));
		public void SetColor(string name, Color value) => SetVector(name, value);
		public void SetColor(int id, Color value) => SetVector(id, value);
		public Color GetColor(string name) => GetVector(name);
		public Color GetColor(int id) => GetVector(id);
		public void SetTexture(string name, Texture value) => props[name] = new TexRef(value);
		public void SetTexture(int id, Texture value) => SetTexture(Shader.IdName(id), value);
		public Texture GetTexture(string name) => props.TryGetValue(name, out object v) && v is TexRef t ? t.tex : null;
		public Texture GetTexture(int id) => GetTexture(Shader.IdName(id));
		public void CopyPropertiesFromMaterial(Material mat) { props = new Dictionary<string, object>(mat.props); }

		protected internal override Object CloneForInstantiate()
		{
			var m = (Material)base.CloneForInstantiate();
			m.props = new Dictionary<string, object>(props);
			m.instanceOwner = null;
			return m;
		}

		internal sealed class TexRef { public readonly Texture tex; public TexRef(Texture t) { tex = t; } }
	}

	public sealed class ProceduralPropertyDescription
	{
		public string name;
		public string label;
		public ProceduralPropertyType type;
	}

	public sealed class ProceduralMaterial : Material
	{
		internal Dictionary<string, object> inputs = new Dictionary<string, object>();

		public ProceduralMaterial(Shader shader) : base(shader) { }

		public static bool isSupported => true;
		public bool isProcessing => false;
		public bool isCachedDataAvailable => false;
		public bool isReadable { get; set; }

		public float GetProceduralFloat(string name) => inputs.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetProceduralFloat(string name, float value) => inputs[name] = value;
		public bool GetProceduralBoolean(string name) => GetProceduralFloat(name) != 0f;
		public void SetProceduralBoolean(string name, bool value) => inputs[name] = value ? 1f : 0f;
		public Vector4 GetProceduralVector(string name) => inputs.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
		public void SetProceduralVector(string name, Vector4 value) => inputs[name] = value;
		public Color GetProceduralColor(string name) => GetProceduralVector(name);
		public void SetProceduralColor(string name, Color value) => inputs[name] = (Vector4)value;
		public Texture2D GetProceduralTexture(string name) => inputs.TryGetValue(name, out object v) && v is TexRef t ? t.tex as Texture2D : null;
		public void SetProceduralTexture(string name, Texture2D value) => inputs[name] = new TexRef(value);
		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() => inputs.Select(p => new ProceduralPropertyDescription
		{
			name = p.Key, label = p.Key,
			type = p.Value is float ? ProceduralPropertyType.Float : p.Value is Vector4 ? ProceduralPropertyType.Vector4 : ProceduralPropertyType.Texture
		}).ToArray();
		public Texture[] GetGeneratedTextures() => props.Values.OfType<TexRef>().Select(t => t.tex).Where(t => t != null).ToArray();
		public void RebuildTextures() { }
		public void RebuildTexturesImmediately() { }
		public void ClearCache() { }

		// The preset is the float and vector inputs as "name=v[,v,v,v]" separated by ';'.
		public string preset
		{
			get => string.Join(";", inputs.Where(p => !(p.Value is TexRef)).Select(p => p.Key + "=" + (p.Value is Vector4 v
				? string.Join(",", new[] { v.x, v.y, v.z, v.w }.Select(f => f.ToString("R", CultureInfo.InvariantCulture)))
				: ((float)p.Value).ToString("R", CultureInfo.InvariantCulture))));
			set
			{
				foreach (string item in (value ?? "").Split(';'))
				{
					string[] kv = item.Split('=');
					float[] f = kv.Length != 2 ? new float[0] : kv[1].Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float x) ? x : float.NaN).ToArray();
					if (f.Length == 0 || f.Any(float.IsNaN)) continue;
					inputs[kv[0]] = f.Length == 1 ? (object)f[0] : new Vector4(f[0], f.Length > 1 ? f[1] : 0f, f.Length > 2 ? f[2] : 0f, f.Length > 3 ? f[3] : 0f);
				}
			}
		}

		protected internal override Object CloneForInstantiate()
		{
			var m = (ProceduralMaterial)base.CloneForInstantiate();
			m.inputs = new Dictionary<string, object>(inputs);
			return m;
		}
	}
}
