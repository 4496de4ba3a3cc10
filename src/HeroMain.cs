using UnityEngine;

public class HeroMain : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Awake runs before Start, so persistence is set before anything else runs.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
