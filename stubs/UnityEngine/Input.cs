// Stand-in for the Unity engine: the device's input, which the host sets. Down and Up flags last
// exactly one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's TouchPhase also has Stationary, between Moved and Ended, which is missing here.
	/// </summary>
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>
	/// Only some of Unity's key codes exist here, so Enum.Parse in Program's key command fails on
	/// names such as Return or F1.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Touch> touchList = new List<Touch>();

		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }

		// What the host calls.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			if (!pressed && mouseHeld[button]) mouseUp[button] = true;
			mouseHeld[button] = pressed;
		}
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		/// <summary>The touches of the next frame; none after it.</summary>
		public static void SetTouches(params Touch[] touches) { touchList = new List<Touch>(touches); }

		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			mouseDown = new bool[3]; mouseUp = new bool[3];
			touchList.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			held.Clear(); axes.Clear(); mouseHeld = new bool[3];
			acceleration = Vector3.zero; mousePosition = Vector3.zero;
		}
	}
}
