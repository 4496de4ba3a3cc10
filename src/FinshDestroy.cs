/*
 * Destroys its own object once it has no child objects left.
 */
using UnityEngine;

public class FinshDestroy : MonoBehaviour {
	void Update () {
		if(transform.childCount==0)
		{
			Destroy(gameObject);
		}
	}
}
