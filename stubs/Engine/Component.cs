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
		public bool CompareTag(string t) => m_go.tag == t;
		internal virtual void Cloned() { }
		internal virtual void Tick() { }
		internal virtual void Enable() { }

		public Component GetComponent(Type t) => m_go.GetComponent(t);
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(string type) => m_go.GetComponent(type);
		public Component[] GetComponents(Type t) => m_go.GetComponents(t);
		public T[] GetComponents<T>() => m_go.GetComponents<T>();
		public Component GetComponentInChildren(Type t) => m_go.GetComponentInChildren(t);
		public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_go.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => m_go.GetComponentsInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_go.SendMessage(method, value, options);
		public void SendMessage(string method, SendMessageOptions options) => m_go.SendMessage(method, null, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_go.BroadcastMessage(method, value, options);
		public void BroadcastMessage(string method, SendMessageOptions options) => m_go.BroadcastMessage(method, null, options);

		public Animation animation => m_go.animation;
		public AudioSource audio => m_go.audio;
		public Collider collider => m_go.collider;
		public Camera camera => m_go.camera;
		public Renderer renderer => m_go.renderer;
		public Rigidbody rigidbody => m_go.rigidbody;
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
		public bool useGUILayout = true;
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void StopCoroutine(IEnumerator routine) => EngineHost.StopRoutines(this, c => c.m_root == routine);
		public void StopCoroutine(Coroutine routine) => EngineHost.StopRoutines(this, c => c == routine);
		public void StopCoroutine(string methodName) => EngineHost.StopRoutines(this, c => c.m_method == methodName);
		public void StopAllCoroutines() => EngineHost.StopRoutines(this, c => true);

		public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => EngineHost.s_invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => EngineHost.s_invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => EngineHost.s_invokes.Exists(i => i.owner == this);
		public bool IsInvoking(string methodName) => EngineHost.s_invokes.Exists(i => i.owner == this && i.method == methodName);
	}
}
