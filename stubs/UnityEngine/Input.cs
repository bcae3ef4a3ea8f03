// Stand-in for the engine: Input (keys, mouse, axes and touches that the host sets), KeyCode, Touch, Cursor.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The keys the game's code and its key binds name.</summary>
	public enum KeyCode
	{
		None,
		A, C, D, E, F, G, I, N, Q, R, S, V, W, Z,
		Alpha8,
		Escape,
		LeftShift,
		Space,
		Tab,
		Mouse0,
		Mouse1
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public float pressure { get; set; }
	}

	public enum CursorLockMode
	{
		None,
		Locked
	}

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] m_touches = new Touch[0];
		static int resetFrame = -1;

		public static Vector3 mousePosition { get; set; }
		public static Vector2 mouseScrollDelta { get; set; }
		public static bool touchPressureSupported { get { return false; } }
		public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }
		public static int touchCount { get { return m_touches.Length; } }

		// ---- set by the host ----

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (!pressed)
			{
				held.Remove(key);
			}
			else if (held.Add(key))
			{
				down.Add(key);
			}
		}

		public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		public static void SetTouches(params Touch[] touches) { m_touches = touches; }

		/// <summary>End of frame: the key changes are no longer new.</summary>
		internal static void NextFrame()
		{
			down.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			NextFrame();
			axes.Clear();
			m_touches = new Touch[0];
			mousePosition = Vector3.zero;
			mouseScrollDelta = Vector2.zero;
			resetFrame = -1;
		}

		// ---- read by the game ----

		static bool Live { get { return resetFrame != Time.frameCount; } }

		public static bool GetKey(KeyCode key) { return Live && held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Live && down.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		public static float GetAxisRaw(string axisName)
		{
			float v;
			return Live && axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		/// <summary>No joystick is attached.</summary>
		public static string[] GetJoystickNames() { return new string[0]; }

		/// <summary>Keys and axes read as released for the rest of this frame.</summary>
		public static void ResetInputAxes() { resetFrame = Time.frameCount; }
	}
}
