// One instance of T: the one found in the scene, or a new GameObject holding it on first use.
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	// True when an instance exists (found in the scene if not yet known); never creates one.
	public static bool IsState
	{
		get
		{
			if (instance == null)
				instance = (T)FindObjectOfType(typeof(T));
			return instance != null;
		}
	}

	public static T Instance
	{
		get
		{
			if (!IsState)
			{
				GameObject go = new GameObject(typeof(T).Name);
				T added = go.AddComponent<T>();
				if (instance == null)
					instance = added;
			}
			return instance;
		}
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
}
