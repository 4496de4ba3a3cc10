// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		public GameObject gameObject => m_go;
		public Transform transform => m_go?.transform;
		public override string name { get => m_go?.name; set { if (m_go != null) m_go.name = value; } }
		public string tag { get => m_go.tag; set => m_go.tag = value; }
		internal virtual void Cloned() { }
		internal virtual void Tick() { }
		internal virtual void Enable() { }

		public Component GetComponent(Type t) => m_go.GetComponent(t);
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(string type) => m_go.GetComponent(type);
		public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_go.SendMessage(method, value, options);
		public void SendMessage(string method, SendMessageOptions options) => m_go.SendMessage(method, null, options);

		public Animation animation => m_go.animation;
		public AudioSource audio => m_go.audio;
		public Collider collider => m_go.collider;
		public Camera camera => m_go.camera;
		public Renderer renderer => m_go.renderer;
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && mb.m_awoken && m_go != null && m_go.m_inScene && m_go.activeInHierarchy)
					EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}

		public void Invoke(string methodName, float time) => EngineHost.s_invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, at = Time.time + Math.Max(0, time) });
		public void CancelInvoke(string methodName) => EngineHost.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}
}
