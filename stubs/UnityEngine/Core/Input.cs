// Stands in for Unity's Input (mouse, touches, gyroscope), Touch and Gyroscope; the host
// sets the state through StandInPlayer.SetMouse and SetTouches.
namespace UnityEngine
{
	public struct Touch
	{
		/// <summary>
		/// Only position exists on this Touch; Unity's Touch also carries fingerId, phase and
		/// deltaPosition.
		/// </summary>
		public Vector2 position { get; internal set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		/// <summary>
		/// The attitude stays at identity whether or not the gyroscope is enabled; Unity reports
		/// the device's orientation while it is enabled.
		/// </summary>
		public Quaternion attitude { get; } = Quaternion.identity;
	}

	public sealed class Input
	{
		static Vector3 s_Mouse;
		static bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3], s_NextDown = new bool[3], s_NextUp = new bool[3];
		static Touch[] s_Touches = new Touch[0];
		static readonly Gyroscope s_Gyro = new Gyroscope();

		public static Vector3 mousePosition => s_Mouse;
		public static bool GetMouseButton(int button) => s_Held[button];
		public static bool GetMouseButtonDown(int button) => s_Down[button] || s_NextDown[button];
		public static bool GetMouseButtonUp(int button) => s_Up[button] || s_NextUp[button];
		public static int touchCount => s_Touches.Length;
		public static Touch GetTouch(int index) => s_Touches[index];
		public static Gyroscope gyro => s_Gyro;

		// A press or release set between frames shows as Down/Up for the next frame.
		internal static void BeginFrame()
		{
			for (int b = 0; b < 3; b++)
			{
				s_Down[b] = s_NextDown[b];
				s_Up[b] = s_NextUp[b];
				s_NextDown[b] = s_NextUp[b] = false;
			}
		}

		internal static void SetMouse(Vector3 pos, int button, bool down)
		{
			s_Mouse = pos;
			if (button < 0 || button > 2) return;
			if (down && !s_Held[button]) s_NextDown[button] = true;
			if (!down && s_Held[button]) s_NextUp[button] = true;
			s_Held[button] = down;
		}

		internal static void SetTouches(Vector2[] positions)
		{
			s_Touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++) s_Touches[i] = new Touch { position = positions[i] };
		}

		internal static void Reset()
		{
			s_Mouse = Vector3.zero;
			s_Held = new bool[3]; s_Down = new bool[3]; s_Up = new bool[3]; s_NextDown = new bool[3]; s_NextUp = new bool[3];
			s_Touches = new Touch[0];
			s_Gyro.enabled = false;
		}
	}
}
