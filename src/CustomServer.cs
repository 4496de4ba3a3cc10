/*
 * Keeps a serialized server string on a singleton that survives scene loads.
 */
using UnityEngine;

public class CustomServer : Singleton<CustomServer> {
	[SerializeField]
	public string server = string.Empty;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
