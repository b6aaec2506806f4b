// Stand-in for UnityEngine.Light, Projector, Animator, RenderSettings and QualitySettings: they only hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public LightShadows shadows { get; set; }
		public LightRenderMode renderMode { get; set; }
		public int cullingMask { get; set; } = -1;
	}

	public class Projector : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float aspectRatio { get; set; } = 1f;
	}

	public class Animator : Behaviour
	{
		List<string> triggers = new List<string>();

		/// <summary>
		/// Unlike Unity, the trigger is only recorded by name: no animator controller runs, so
		/// nothing consumes or resets it.
		/// </summary>
		public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static Cubemap customReflection { get; set; }
		public static float reflectionIntensity { get; set; } = 1f;
		public static Material skybox { get; set; }
	}

	public sealed class QualitySettings
	{
		public static int pixelLightCount { get; set; } = 4;
		public static int antiAliasing { get; set; }
	}
}
