// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/Object answering from values the host sets, and Social with a local user.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_class;
		public AndroidJavaObject(string className, params object[] args) { m_class = className; EngineHost.JavaCalls.Add(className + ".<init>(" + Args(args) + ")"); }
		static string Args(object[] a) => string.Join(",", (a ?? new object[0]).Select(x => x is AndroidJavaObject j ? j.m_class : x?.ToString() ?? "null"));
		T Answer<T>(string member, object[] args)
		{
			EngineHost.JavaCalls.Add(m_class + "." + member + "(" + Args(args) + ")");
			if (EngineHost.JavaAnswers.TryGetValue(m_class + "." + member, out var v)) return (T)v;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_class + "." + member);
			return default;
		}
		public void CallStatic(string methodName, params object[] args) => Answer<object>(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
		public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new LocalPlatform();
		public static ILocalUser localUser => Active.localUser;
		sealed class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public void Authenticate(ILocalUser user, Action<bool> callback) => callback?.Invoke(false);
			public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
			public bool authenticated => false;
			public string userName => "";
			public string id => "0";
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
	}
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}
}
