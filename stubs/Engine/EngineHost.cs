// Stand-in for the Unity engine (UnityEngine): the player loop, driven by the host (frames, input, dump).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 1f / 30f;
		public static readonly List<string> Logs = new List<string>();
		public static string LoadedLevel { get; internal set; } = "";
		public static bool QuitRequested;
		public static Exception LastException;
		public static readonly Dictionary<string, object> JavaAnswers = new Dictionary<string, object>();
		public static readonly List<string> JavaCalls = new List<string>();
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_routines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<(string obj, string method, string message)> s_replies = new List<(string, string, string)>();
		static readonly List<(Object obj, float at)> s_destroys = new List<(Object, float)>();
		internal static string s_pendingLevel;
		internal static AsyncOperation s_pendingOp;
		static int s_building;
		internal static bool IsBuilding => s_building > 0;

		public static void Reset()
		{
			for (int i = 0; i < 5 && Roots().Any(); i++) foreach (var go in Roots().ToList()) DestroyNow(go);
			foreach (var go in s_objects) go.m_destroyed = true;
			s_objects.Clear(); s_routines.Clear(); s_invokes.Clear(); s_replies.Clear(); s_destroys.Clear();
			s_pendingLevel = null; s_pendingOp = null; LoadedLevel = ""; QuitRequested = false; Application.s_levels.Clear();
			Time.Reset(); Input.Clear(); GUI.s_click = GUI.s_pendingClick = null; Screen.width = 1280; Screen.height = 720; AudioListener.volume = 1;
			Physics.s_contacts.Clear(); PlayerPrefs.s_data = null; Resources.s_cache.Clear(); Logs.Clear(); JavaCalls.Clear(); JavaAnswers.Clear();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Seconds(float s) => Frames(Math.Max(1, (int)Math.Ceiling(s / FrameTime - 1e-4)));
		public static void PressKey(KeyCode k) => Input.s_pendingKeys.Add(k);
		public static void Touch(Vector2 pos) => Input.s_pendingClick = pos;
		public static void Click(float x, float y, int button = 0) { Input.s_pendingButton = button; GUI.s_pendingClick = new Vector2(x, y); Input.s_pendingClick = new Vector2(x, Screen.height - y); }
		public static void Tap(GameObject go) => go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

		public static void Frame()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (var r in s_replies.ToList()) { s_replies.Remove(r); GameObject.Find(r.obj)?.SendMessage(r.method, r.message, SendMessageOptions.DontRequireReceiver); }
			var list = Behaviours();
			foreach (var mb in list) if (Live(mb) && !mb.m_started) { mb.m_started = true; Call(mb, "Start"); }
			// Unity runs FixedUpdate on its own fixed timestep, which can be zero or several times
			// in one frame. Here it is called exactly once per Frame for each live behaviour
			// whenever scaled time advanced, so a timeScale of 0 skips it.
			if (Time.deltaTime > 0) foreach (var mb in list) if (Live(mb)) Call(mb, "FixedUpdate");
			Physics.Step();
			// A mouse press over a collider seen by the main camera sends it OnMouseDown.
			if (Input.GetMouseButtonDown(0) && Camera.main is Camera cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit))
				hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			foreach (var mb in list) if (Live(mb)) Call(mb, "Update");
			foreach (var inv in s_invokes.ToList())
			{
				if (!s_invokes.Contains(inv) || Time.time < inv.at) continue;
				s_invokes.Remove(inv);
				if (inv.owner && !Call(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			RunRoutines(false);
			foreach (var go in s_objects.ToList()) if (go.activeInHierarchy) foreach (var c in go.m_comps.ToList()) c.Tick();
			foreach (var mb in list) if (Live(mb)) Call(mb, "LateUpdate");
			GUI.BeginFrame();
			// Unity calls OnGUI once for each GUI event, usually several times a frame. Here it
			// runs once per Frame, only for behaviours whose Start has run, after GUI.BeginFrame
			// has taken the host's pending click.
			foreach (var mb in Behaviours()) if (Live(mb) && mb.m_started) Call(mb, "OnGUI");
			RunRoutines(true);
			foreach (var d in s_destroys.ToList()) if (d.at <= Time.time) { s_destroys.Remove(d); if (d.obj) DestroyNow(d.obj); }
			if (s_pendingLevel != null) LoadPending();
		}

		public static GameObject Find(string path)
		{
			var parts = path.Split('/', 2);
			foreach (var go in Roots().Where(g => g.name == parts[0]).ToList())
				if ((parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform) is Transform t) return t.gameObject;
			return null;
		}

		public static string Dump(GameObject root = null)
		{
			var sb = new StringBuilder();
			foreach (var go in root != null ? new[] { root } : Roots().ToArray()) DumpTree(go, 0, sb);
			if (root == null) foreach (var g in GUI.s_drawn) sb.Append("GUI ").AppendLine(g);
			return sb.ToString();
		}
		static void DumpTree(GameObject go, int depth, StringBuilder sb)
		{
			var p = go.transform.localPosition;
			sb.Append(' ', depth * 2).Append(go.name).Append(go.activeSelf ? "" : " [inactive]").Append(" pos=").Append(p.ToString()).AppendLine();
			foreach (var c in go.m_comps)
			{
				if (c is Transform) continue;
				sb.Append(' ', depth * 2 + 2).Append("- ").Append(c.GetType().Name);
				if (c is Behaviour b && !b.enabled) sb.Append(" (disabled)");
				foreach (var m in new[] { "text", "spriteName", "fillAmount", "alpha", "value" })
				{
					object v = null;
					try
					{
						var f = c.GetType().GetField(m, BindingFlags.Public | BindingFlags.Instance);
						var pr = f == null ? c.GetType().GetProperty(m, BindingFlags.Public | BindingFlags.Instance) : null;
						if (f == null && (pr == null || !pr.CanRead || pr.GetIndexParameters().Length > 0)) continue;
						v = f != null ? f.GetValue(c) : pr.GetValue(c);
					}
					catch { continue; }
					sb.Append(' ').Append(m).Append('=').Append(v is string s ? "\"" + s + "\"" : v is float fl ? fl.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) : v?.ToString() ?? "null");
				}
				sb.AppendLine();
			}
			foreach (var ch in go.transform.m_children) DumpTree(ch.gameObject, depth + 1, sb);
		}

		internal static IEnumerable<GameObject> Roots() => s_objects.Where(g => !g.m_destroyed && g.transform.m_parent == null);
		internal static IEnumerable<Object> SceneComponents(Type t, bool inactive)
		{
			foreach (var go in s_objects.ToList())
			{
				if (go.m_destroyed || (!inactive && !go.activeInHierarchy)) continue;
				if (t.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.m_comps.ToList()) if (t.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
			}
		}
		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in s_objects) if (!go.m_destroyed && go.activeInHierarchy) foreach (var c in go.m_comps) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}
		static bool Live(MonoBehaviour mb) => !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_go.m_inScene && mb.m_go.activeInHierarchy;

		internal static IDisposable Building() { s_building++; return new Done(() => s_building--); }
		sealed class Done : IDisposable { readonly Action a; public Done(Action a) { this.a = a; } public void Dispose() => a(); }

		internal static void Enter(GameObject root)
		{
			foreach (var t in root.transform.Walk())
				if (!t.gameObject.m_inScene) { t.gameObject.m_inScene = true; s_objects.Add(t.gameObject); }
			if (root.activeInHierarchy) Activation(root, true);
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour mb)) { if (!c.m_destroyed) c.Enable(); return; }
			if (mb.m_destroyed) return;
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
			if (mb.m_enabled && !mb.m_destroyed && mb.m_go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void Activation(GameObject go, bool on)
		{
			if (on)
			{
				if (!go.activeInHierarchy) return;
				foreach (var c in go.m_comps.ToList()) Wake(c);
				foreach (var ch in go.transform.m_children.ToList()) if (ch.gameObject.m_active) Activation(ch.gameObject, true);
			}
			else
			{
				foreach (var c in go.m_comps.ToList())
					if (c is MonoBehaviour mb && mb.m_awoken && mb.m_enabled) { Call(mb, "OnDisable"); StopRoutines(mb); }
				foreach (var ch in go.transform.m_children.ToList()) if (ch.gameObject.m_active) Activation(ch.gameObject, false);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj is GameObject g && !g.m_inScene) return;
			s_destroys.Add((obj, t > 0 ? Time.time + t : float.NegativeInfinity));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy && go.m_inScene) Activation(go, false);
				foreach (var t in go.transform.Walk().ToList())
					foreach (var c in t.gameObject.m_comps.ToList())
						if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnDestroy");
				foreach (var t in go.transform.Walk().ToList())
				{
					t.gameObject.m_destroyed = true;
					foreach (var c in t.gameObject.m_comps) { c.m_destroyed = true; Forget(c); }
					s_objects.Remove(t.gameObject);
				}
				go.transform.m_parent?.m_children.Remove(go.transform);
				go.transform.m_parent = null;
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (c is MonoBehaviour mb && mb.m_awoken)
				{
					if (mb.m_enabled && mb.m_go.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.m_destroyed = true;
				c.m_go.m_comps.Remove(c);
				Forget(c);
			}
			else obj.m_destroyed = true;
		}
		static void Forget(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			StopRoutines(mb);
			s_invokes.RemoveAll(i => i.owner == mb);
		}

		static void LoadPending()
		{
			string level = s_pendingLevel; var op = s_pendingOp;
			s_pendingLevel = null; s_pendingOp = null;
			foreach (var go in Roots().ToList()) if (!go.m_keep) DestroyNow(go);
			LoadedLevel = level;
			int index = Application.loadedLevel;
			foreach (var mb in Behaviours()) if (!mb.m_destroyed) Call(mb, "OnLevelWasLoaded", index, true);
			if (op != null) op.m_done = true;
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			int n = withArg ? 1 : 0;
			if (s_methods.TryGetValue((type, name, n), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == n && !x.IsGenericMethodDefinition);
			return s_methods[(type, name, n)] = m;
		}

		internal static bool Call(Component c, string method, object arg = null, bool hasArg = false)
		{
			var m = FindMethod(c.GetType(), method, hasArg) ?? (hasArg ? FindMethod(c.GetType(), method, false) : null);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				var pt = m.GetParameters()[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt); } catch { return false; }
				}
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				var r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			return true;
		}

		internal static bool Send(GameObject go, string method, object value)
		{
			if (go.m_destroyed || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.m_comps.ToList()) if (!c.m_destroyed) any |= Call(c, method, value, value != null);
			return any;
		}

		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		public static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out var hit)) return hit;
			if (s_types.Count == 0)
				foreach (var f in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { Assembly.Load(System.IO.Path.GetFileNameWithoutExtension(f)); } catch { }
			return s_types[name] = AppDomain.CurrentDomain.GetAssemblies().OrderBy(a => a.GetName().Name.StartsWith("System") ? 1 : 0).SelectMany(a =>
			{
				try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
			}).FirstOrDefault(t => t.FullName == name || t.Name == name && t.IsPublic);
		}

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (mb.m_go == null || !mb.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = mb };
			c.m_stack.Push(routine);
			Step(c);
			if (!c.m_done) s_routines.Add(c);
			return c;
		}
		static void StopRoutines(MonoBehaviour mb)
		{
			foreach (var c in s_routines.ToList()) if (c.m_owner == mb) { c.m_done = true; s_routines.Remove(c); }
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (var c in s_routines.ToList())
			{
				if (c.m_done || !c.m_owner || !c.m_owner.m_go.activeInHierarchy) { c.m_done = true; s_routines.Remove(c); continue; }
				if (!Ready(c, endOfFrame)) continue;
				Step(c);
				if (c.m_done) s_routines.Remove(c);
			}
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.m_wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= c.m_until;
				case Coroutine co: return co.m_done;
				case WWW w: return w.isDone;
				case AsyncOperation op: return op.isDone;
				default: return !endOfFrame;
			}
		}
		static void Step(Coroutine c)
		{
			while (!c.m_done)
			{
				var top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
				if (!more) { c.m_stack.Pop(); if (c.m_stack.Count == 0) c.m_done = true; continue; }
				var y = top.Current;
				if (y is IEnumerator inner) { c.m_stack.Push(inner); continue; }
				c.m_wait = y;
				if (y is WaitForSeconds ws) c.m_until = Time.time + ws.m_seconds;
				return;
			}
		}

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float at; }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal bool m_done;
	}
	public sealed class WaitForSeconds { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForEndOfFrame { }
	public class AsyncOperation
	{
		internal bool m_done;
		public bool isDone => m_done;
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Unity smooths this value over recent frames. Here it is simply deltaTime, which stays
		/// constant as long as FrameTime and timeScale do.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Unity reads a real clock. Here every Frame adds exactly EngineHost.FrameTime (1/30 s
		/// unless changed) to the unscaled clock, and that amount times timeScale to time and
		/// deltaTime. So 30 frames at scale 1 give about 1 second, and at scale 0.5 each deltaTime
		/// is 1/60.
		/// </summary>
		internal static void Advance(float frame)
		{
			unscaledDeltaTime = frame; unscaledTime += frame;
			deltaTime = frame * timeScale; time += deltaTime; frameCount++;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			var s = kind + message;
			EngineHost.Logs.Add(s);
			// Unity writes to its own player log. Here each message, prefixed by its kind, is kept
			// in EngineHost.Logs and also printed to the console unless GAME_LOG is set to 0.
			if (Environment.GetEnvironmentVariable("GAME_LOG") != "0") Console.WriteLine(s);
		}
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		/// <summary>
		/// Unlike Unity, this also keeps the exception in EngineHost.LastException for the host to
		/// read.
		/// </summary>
		public static void LogException(Exception e) { EngineHost.LastException = e; Write("Exception: ", e); }
		/// <summary>
		/// Empty body: nothing is drawn, while Unity shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
