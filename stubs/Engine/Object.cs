// Stand-in for the Unity engine (UnityEngine): Object with destroyed-is-null semantics, Instantiate (deep copy), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_ids;
		internal bool m_destroyed;
		readonly int m_id = ++s_ids;
		string m_name = "";
		public virtual string name { get => m_name; set => m_name = value; }
		public int GetInstanceID() => m_id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
		public override int GetHashCode() => m_id;
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.m_destroyed, bn = ReferenceEquals(b, null) || b.m_destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Clone(original, null, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation, null);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, null, null, parent);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation, null);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj) EngineHost.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) => Destroy(obj, 0);
		public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
		public static void DestroyImmediate(Object obj) { if (obj) EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go) go.transform.root.gameObject.m_keep = true;
		}
		public static Object FindObjectOfType(Type t) => EngineHost.SceneComponents(t, false).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type t) => EngineHost.SceneComponents(t, false).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.SceneComponents(typeof(T), false).Cast<T>().ToArray();

		static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// Objects other than game objects and components get a shallow copy here, so they
				// share arrays, lists and other references with the original. MemberwiseClone also
				// skips field initializers, so the copy keeps the original's instance ID and hash
				// code. Unity instead copies such an asset through its serialized fields and gives
				// every new object its own ID.
				var copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<(Component src, Component dst)>();
			GameObject root;
			using (EngineHost.Building())
				root = CopyTree(srcGo, map, made);
			foreach (var (src, dst) in made) if (!(src is Transform)) CopyFields(src, dst, map);
			foreach (var (_, dst) in made) dst.Cloned();
			root.name = srcGo.name + "(Clone)";
			if (parent) root.transform.SetParent(parent, false);
			else if (srcGo.transform.parent) { root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation; }
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			EngineHost.Enter(root);
			return original is Component c ? (Object)map[c] : root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> made)
		{
			var go = new GameObject(src.name) { m_active = src.m_active, layer = src.layer, tag = src.tag };
			map[src] = go;
			foreach (var c in src.m_comps)
			{
				var d = c is Transform ? go.transform : go.AddBare(c.GetType());
				map[c] = d;
				made.Add((c, d));
			}
			var t = src.transform;
			go.transform.localPosition = t.localPosition; go.transform.localRotation = t.localRotation; go.transform.localScale = t.localScale;
			foreach (var ch in t.m_children) CopyTree(ch.gameObject, map, made).transform.SetParent(go.transform, false);
			return go;
		}

		static readonly object Skip = new object();
		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || Serialized(f))
						if (CopyValue(f.GetValue(src), map, engine, 0) is var v && v != Skip) f.SetValue(dst, v);
		}

		static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

		static object CopyValue(object v, Dictionary<object, object> map, bool engine, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType) return v;
			if (depth > 7 || v is Delegate) return engine ? v : Skip;
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, engine, depth + 1) is var e && e != Skip) r.SetValue(e, i);
				return r;
			}
			if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var x in l) if (CopyValue(x, map, engine, depth + 1) is var e && e != Skip) r.Add(e);
				return r;
			}
			if (engine) return v;
			if (!t.IsSerializable || t.GetConstructor(Type.EmptyTypes) == null || v is IEnumerable) return Skip;
			var copy = Activator.CreateInstance(t);
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && CopyValue(f.GetValue(v), map, false, depth + 1) is var e && e != Skip) f.SetValue(copy, e);
			return copy;
		}
	}
}
