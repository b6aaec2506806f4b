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

		/// <summary>
		/// Unlike Unity, which returns null for a shader name it does not know, this stub makes and
		/// caches a shader for any non-null name.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!s_Found.TryGetValue(name, out Shader s) || s == null) s_Found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal Dictionary<string, object> props = new Dictionary<string, object>();
		internal object instanceOwner;

		public Material(Shader shader) { this.shader = shader; }

		public Shader shader { get; set; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		/// <summary>
		/// True only for names already set on this material, whereas Unity answers from the
		/// shader's properties, so a fresh material reports none here.
		/// </summary>
		public bool HasProperty(string name) => props.ContainsKey(name);
		public void SetFloat(string name, float value) => props[name] = value;
		public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetVector(string name, Vector4 value) => props[name] = value;
		public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
		public void SetColor(string name, Color value) => SetVector(name, value);
		public Color GetColor(string name) => GetVector(name);
		public void SetTexture(string name, Texture value) => props[name] = new TexRef(value);
		// No property name is given an id here, so an id (as 0 in Unity) names no property; it does not throw.
		public void SetTexture(int id, Texture value) => SetTexture("#" + id, value);
		public Texture GetTexture(string name) => props.TryGetValue(name, out object v) && v is TexRef t ? t.tex : null;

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

		public float GetProceduralFloat(string name) => inputs.TryGetValue(name, out object v) && v is float f ? f : 0f;
		public void SetProceduralFloat(string name, float value) => inputs[name] = value;
		public Vector4 GetProceduralVector(string name) => inputs.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
		public void SetProceduralVector(string name, Vector4 value) => inputs[name] = value;
		public void SetProceduralTexture(string name, Texture2D value) => inputs[name] = new TexRef(value);
		/// <summary>
		/// Lists only the inputs set so far, typed as Float, Vector4 or Texture; Unity lists every
		/// input the substance declares, with its own labels.
		/// </summary>
		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() => inputs.Select(p => new ProceduralPropertyDescription
		{
			name = p.Key, label = p.Key,
			type = p.Value is float ? ProceduralPropertyType.Float : p.Value is Vector4 ? ProceduralPropertyType.Vector4 : ProceduralPropertyType.Texture
		}).ToArray();
		public Texture[] GetGeneratedTextures() => props.Values.OfType<TexRef>().Select(t => t.tex).Where(t => t != null).ToArray();
		public void RebuildTextures() { }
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
