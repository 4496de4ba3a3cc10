using UnityEngine;

public class DonDestory : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Keeps this object across scene loads; it must be a root object.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
