// Stand-in for the Unity engine (UnityEngine): Input fed by the host for the next frame (keys, mouse, touches).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
		internal static Vector2? s_pendingTouch, s_pendingClick;
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static Vector2? s_touchAt;
		static Touch[] s_touches = new Touch[0];
		static bool s_mDown, s_mHeld, s_mUp;
		internal static int s_pendingButton, s_button;
		static Vector3 s_mouse;

		internal static void BeginFrame()
		{
			s_up = s_held;
			s_down = new HashSet<KeyCode>(s_pendingKeys);
			s_held = new HashSet<KeyCode>(s_pendingKeys);
			s_up.ExceptWith(s_held);
			s_pendingKeys.Clear();
			var at = s_pendingTouch ?? s_pendingClick;
			if (s_pendingTouch.HasValue) s_touches = new[] { new Touch { position = at.Value, phase = TouchPhase.Began } };
			else if (s_touchAt.HasValue) s_touches = new[] { new Touch { position = s_touchAt.Value, phase = TouchPhase.Ended } };
			else s_touches = new Touch[0];
			s_touchAt = s_pendingTouch;
			s_mUp = s_mHeld && !at.HasValue;
			s_mDown = s_mHeld = at.HasValue;
			if (at.HasValue) { s_mouse = at.Value; s_button = s_pendingButton; }
			s_pendingButton = 0;
			s_pendingTouch = s_pendingClick = null;
		}
		internal static void Clear()
		{
			s_pendingKeys.Clear(); s_pendingTouch = s_pendingClick = null; s_touchAt = null;
			s_down.Clear(); s_held.Clear(); s_up.Clear(); s_touches = new Touch[0];
			s_mDown = s_mHeld = s_mUp = false; s_mouse = Vector3.zero;
		}

		public static bool GetKey(KeyCode k) => s_held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => s_down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => s_up.Contains(k);
		public static bool GetMouseButton(int button) => button == s_button && s_mHeld;
		public static bool GetMouseButtonDown(int button) => button == s_button && s_mDown;
		public static bool GetMouseButtonUp(int button) => button == s_button && s_mUp;
		public static Vector3 mousePosition => s_mouse;
		public static int touchCount => s_touches.Length;
		public static Touch[] touches => (Touch[])s_touches.Clone();
		public static Touch GetTouch(int index) => s_touches[index];
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5,
		LeftShift = 304, LeftControl = 306, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
}
