using System.Collections.Generic;
using UnityEngine;

// Keeps the colliders that can take a touch now; refreshed whenever colliders turn on or off.
public class InputManager : Singleton<InputManager>
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	public List<Collider> Touchable = new List<Collider>();

	public void Refresh()
	{
		Touchable.Clear();
		foreach (Collider c in FindObjectsOfType<Collider>())
			if (c.enabled && c.gameObject.activeInHierarchy)
				Touchable.Add(c);
	}
}
