// Stand-in for UnityEngine.Light, Projector, Animator, RenderSettings and QualitySettings: they only hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightShadows shadows { get; set; }
		public float shadowStrength { get; set; } = 1f;
		public LightRenderMode renderMode { get; set; }
		public int cullingMask { get; set; } = -1;
		public Texture cookie { get; set; }
	}

	public class Projector : Behaviour
	{
		public float nearClipPlane { get; set; } = 0.1f;
		public float farClipPlane { get; set; } = 100f;
		public float fieldOfView { get; set; } = 60f;
		public float aspectRatio { get; set; } = 1f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 10f;
		public int ignoreLayers { get; set; }
		public Material material { get; set; }
	}

	public class Animator : Behaviour
	{
		List<string> triggers = new List<string>();

		public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
		public void ResetTrigger(string name) => triggers.Remove(name);
		public bool GetBool(string name) => triggers.Contains(name);
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static Cubemap customReflection { get; set; }
		public static float reflectionIntensity { get; set; } = 1f;
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
	}

	public sealed class QualitySettings
	{
		public static int pixelLightCount { get; set; } = 4;
		public static int antiAliasing { get; set; }
	}
}
