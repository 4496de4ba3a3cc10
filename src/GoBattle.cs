/*
 * Logs a start message when a Character-tagged object enters this trigger.
 */
using UnityEngine;

public class GoBattle : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Character")
		{
			Util.Log("Start Tower Game");
		}
	}
}
