// Stands in for Unity's Input (mouse, touches, gyroscope), Touch, TouchPhase and Gyroscope; the host
// sets the state through StandInPlayer.SetMouse and SetTouches.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; internal set; } = Quaternion.identity;
	}

	public sealed class Input
	{
		static Vector3 s_Mouse;
		static bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3], s_NextDown = new bool[3], s_NextUp = new bool[3];
		static Touch[] s_Touches = new Touch[0];
		static bool s_TouchesSet;
		static readonly Gyroscope s_Gyro = new Gyroscope();

		public static Vector3 mousePosition => s_Mouse;
		public static bool GetMouseButton(int button) => s_Held[button];
		public static bool GetMouseButtonDown(int button) => s_Down[button] || s_NextDown[button];
		public static bool GetMouseButtonUp(int button) => s_Up[button] || s_NextUp[button];
		public static int touchCount => s_Touches.Length;
		public static Touch GetTouch(int index) => s_Touches[index];
		public static Touch[] touches => (Touch[])s_Touches.Clone();
		public static Gyroscope gyro => s_Gyro;
		public static bool multiTouchEnabled { get; set; } = true;

		// A press or release set between frames shows as Down/Up for the next frame.
		internal static void BeginFrame()
		{
			for (int b = 0; b < 3; b++)
			{
				s_Down[b] = s_NextDown[b];
				s_Up[b] = s_NextUp[b];
				s_NextDown[b] = s_NextUp[b] = false;
			}
			if (!s_TouchesSet)
				for (int i = 0; i < s_Touches.Length; i++) { s_Touches[i].phase = TouchPhase.Stationary; s_Touches[i].deltaPosition = Vector2.zero; }
			s_TouchesSet = false;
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
			var old = s_Touches;
			s_Touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++)
			{
				bool had = i < old.Length;
				var d = had ? positions[i] - old[i].position : Vector2.zero;
				s_Touches[i] = new Touch { fingerId = i, position = positions[i], deltaPosition = d, deltaTime = Time.deltaTime, tapCount = 1, phase = !had ? TouchPhase.Began : d == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved };
			}
			s_TouchesSet = true;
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
