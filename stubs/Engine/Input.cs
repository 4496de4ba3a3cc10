// Stand-in for the Unity engine (UnityEngine): Input fed by the host for the next frame (keys, mouse, touches).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
		internal static Vector2? s_pendingClick;
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>();
		static bool s_mDown, s_mHeld;
		internal static int s_pendingButton, s_button;
		static Vector3 s_mouse;

		internal static void BeginFrame()
		{
			s_down = new HashSet<KeyCode>(s_pendingKeys);
			// A fed key counts as held only in the frame it is fed, so GetKey gives the same
			// answer as GetKeyDown, unlike Unity, where GetKey stays true for as long as the key
			// is held down.
			s_held = new HashSet<KeyCode>(s_pendingKeys);
			s_pendingKeys.Clear();
			var at = s_pendingClick;
			s_mDown = s_mHeld = at.HasValue;
			if (at.HasValue) { s_mouse = at.Value; s_button = s_pendingButton; }
			s_pendingButton = 0;
			s_pendingClick = null;
		}
		internal static void Clear()
		{
			s_pendingKeys.Clear(); s_pendingClick = null;
			s_down.Clear(); s_held.Clear();
			s_mDown = s_mHeld = false; s_mouse = Vector3.zero;
		}

		public static bool GetKey(KeyCode k) => s_held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => s_down.Contains(k);
		public static bool GetMouseButton(int button) => button == s_button && s_mHeld;
		public static bool GetMouseButtonDown(int button) => button == s_button && s_mDown;
		public static Vector3 mousePosition => s_mouse;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5,
		LeftShift = 304, LeftControl = 306, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
}
