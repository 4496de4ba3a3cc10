// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/Object answering from values the host sets or the device's
// side keeps (setters, Register replies), and Social with a local user.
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
			Device(member, args);
			if (EngineHost.JavaAnswers.TryGetValue(m_class + "." + member, out var v)) return (T)v;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_class + "." + member);
			return default;
		}
		// What the device's side does by itself: a setter's value is what its getter answers; a Register call that hands
		// an object and a method name is answered there on the next frame (as UnitySendMessage does) with an id made from
		// its arguments, or with the answer the host set for that call, and Get<Name>ID answers that id afterwards.
		void Device(string member, object[] args)
		{
			if (member.StartsWith("Set") && args?.Length == 1) EngineHost.JavaAnswers[m_class + ".Get" + member.Substring(3)] = args[0];
			if (!member.StartsWith("Register") || args == null || args.Length < 3) return;
			string name = member.Substring("Register".Length);
			string reply = EngineHost.JavaAnswers.TryGetValue(m_class + "." + member, out var set) ? (string)set
				: name.ToLowerInvariant() + "-" + ((uint)Args(args).Aggregate(17, (h, c) => h * 31 + c)).ToString("x8");
			if (reply != "FALSE") EngineHost.JavaAnswers[m_class + ".Get" + name + "ID"] = reply;
			EngineHost.s_replies.Add((args[^2].ToString(), args[^1].ToString(), reply));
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
