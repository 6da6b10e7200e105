// Stand-in for Unity 4's UnityEngine.Input and KeyCode: no key or button is down unless the host sets it through Engine.SetKey/SetMouseButton.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Key state lives in two frame-stamped dictionaries that Set fills one frame ahead, so
	/// GetKeyDown and GetKeyUp compare the stamp with Time.s_frameCount, and string key names go
	/// through ToKeyCode.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		// Per key: frame it went down (held while present), frame it went up.
		internal static readonly Dictionary<KeyCode, int> s_down = new Dictionary<KeyCode, int>();
		internal static readonly Dictionary<KeyCode, int> s_up = new Dictionary<KeyCode, int>();
		internal static Vector3 s_mousePosition;

		internal static void Set(KeyCode key, bool down)
		{
			// The change shows in the next frame the engine runs.
			int frame = Time.s_frameCount + 1;
			if (down) { if (!s_down.ContainsKey(key)) s_down[key] = frame; }
			else if (s_down.Remove(key)) s_up[key] = frame;
		}

		internal static void Clear() { s_down.Clear(); s_up.Clear(); s_mousePosition = Vector3.zero; }

		public static bool GetKey(KeyCode key) { return s_down.ContainsKey(key); }
		public static bool GetKeyDown(KeyCode key) { int f; return s_down.TryGetValue(key, out f) && f == Time.s_frameCount; }
		public static bool GetKeyUp(KeyCode key) { int f; return s_up.TryGetValue(key, out f) && f == Time.s_frameCount; }
		public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool anyKey { get { return s_down.Count > 0; } }
		public static bool anyKeyDown { get { foreach (int f in s_down.Values) if (f == Time.s_frameCount) return true; return false; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool multiTouchEnabled = true;
		public static string inputString { get { return ""; } }
		/// <summary>
		/// Any axis name gives 0, and the button calls below always give false, where Unity reads
		/// the Input Manager and throws for a name that is not set up there.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }

		// Unity's key names ("a", "1", "up", "[+]", "space", ...).
		internal static KeyCode ToKeyCode(string name)
		{
			// Names outside this short table, such as "f1" or "left shift", throw here although
			// Unity accepts them.
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			string n = name.ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return (KeyCode)n[0];
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return (KeyCode)n[0];
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "[+]": return KeyCode.KeypadPlus;
				case "[-]": return KeyCode.KeypadMinus;
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
			}
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
