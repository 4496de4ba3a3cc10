// Stand-in for NGUI (Tasharen's UI library): EventDelegate, a callback or a target+method name kept in lists.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	void Execute()
	{
		if (mCallback != null) { mCallback(); return; }
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		// Only parameterless methods are found here; NGUI's EventDelegate can also call methods
		// that take parameters.
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null) { Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name); return; }
		m.Invoke(target, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate { mCallback = callback });
	}
}
