// Stand-in for the Unity engine (UnityEngine): GameObject with components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_comps = new List<Component>();
		internal bool m_active = true, m_inScene, m_keep;
		readonly Transform m_transform;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			m_inScene = !EngineHost.IsBuilding;
			if (m_inScene) EngineHost.s_objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			if (m_inScene && was != activeInHierarchy) EngineHost.Activation(this, !was);
		}

		void Attach(Component c) { c.m_go = this; m_comps.Add(c); }
		internal Component AddBare(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			return c;
		}
		public Component AddComponent(Type t)
		{
			var c = AddBare(t);
			if (m_inScene && activeInHierarchy) EngineHost.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type t) => m_comps.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.m_destroyed);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) => m_comps.FirstOrDefault(c => c.GetType().Name == type && !c.m_destroyed);
		public Component[] GetComponents(Type t) => m_comps.Where(c => t.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
		public Component GetComponentInChildren(Type t, bool includeInactive) => GetComponentsInChildren(t, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
		{
			var list = new List<Component>();
			Collect(t, includeInactive, list);
			return list.ToArray();
		}
		void Collect(Type t, bool inactive, List<Component> list)
		{
			if (!inactive && !activeInHierarchy) return;
			list.AddRange(GetComponents(t));
			foreach (var ch in m_transform.m_children) ch.gameObject.Collect(t, inactive, list);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren(typeof(T), false).Cast<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!EngineHost.Send(this, method, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/').Split('/', 2);
				foreach (var go in EngineHost.Roots())
					if (go.name == parts[0] && go.activeInHierarchy)
					{
						var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return EngineHost.s_objects.FirstOrDefault(g => g.name == name && !g.m_destroyed && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => EngineHost.s_objects.FirstOrDefault(g => g.tag == tag && !g.m_destroyed && g.activeInHierarchy);

		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
	}
}
