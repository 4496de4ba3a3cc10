// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI whose controls answer the host's click.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static Vector2? s_pendingClick, s_click;
		internal static readonly List<string> s_drawn = new List<string>();
		static readonly Stack<Vector2> s_offsets = new Stack<Vector2>();
		static readonly Stack<Rect> s_clips = new Stack<Rect>();

		internal static void BeginFrame()
		{
			s_click = s_pendingClick; s_pendingClick = null;
			s_drawn.Clear(); s_offsets.Clear(); s_clips.Clear();
		}
		static Rect Draw(Rect r, string kind, string text)
		{
			var off = s_offsets.Count > 0 ? s_offsets.Peek() : Vector2.zero;
			var abs = new Rect(r.x + off.x, r.y + off.y, r.width, r.height);
			s_drawn.Add(kind + " \"" + text + "\" " + abs);
			return abs;
		}
		static bool Hit(Rect r, string kind, string text)
		{
			var abs = Draw(r, kind, text);
			if (!s_click.HasValue || !abs.Contains(s_click.Value) || s_clips.Count > 0 && !s_clips.Peek().Contains(s_click.Value)) return false;
			s_click = null;
			return true;
		}
		public static void Label(Rect position, string text) => Draw(position, "Label", text);
		/// <summary>
		/// The style is ignored. Controls draw nothing, unlike Unity's: each only records its kind,
		/// text and absolute rect in s_drawn.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => Draw(position, "Label", text);
		public static bool Button(Rect position, string text) => Hit(position, "Button", text);
		public static bool Button(Rect position, string text, GUIStyle style) => Button(position, text);
		public static bool Toggle(Rect position, bool value, string text) => Hit(position, "Toggle", text) ? !value : value;
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			int rows = (texts.Length + xCount - 1) / xCount;
			float w = position.width / xCount, h = rows > 0 ? position.height / rows : 0;
			for (int i = 0; i < texts.Length; i++)
				if (Hit(new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h), "Grid", texts[i])) selected = i;
			return selected;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			var off = s_offsets.Count > 0 ? s_offsets.Peek() : Vector2.zero;
			s_clips.Push(new Rect(position.x + off.x, position.y + off.y, position.width, position.height));
			s_offsets.Push(new Vector2(position.x + off.x - scrollPosition.x, position.y + off.y - scrollPosition.y));
			// Returns the given position unchanged, whereas Unity returns the position after the
			// user's scrolling.
			return scrollPosition;
		}
		public static void EndScrollView() { if (s_offsets.Count > 0) { s_offsets.Pop(); s_clips.Pop(); } }
	}

	public class GUIStyle { public int fontSize; }
}
