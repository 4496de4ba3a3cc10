/*
 * Each frame, eases this object toward a point above and behind target, and uses itself as target
 * when none is assigned.
 */
using UnityEngine;

public class heroCamera : MonoBehaviour 
{	
	public Transform target;

	public float relativeHeight = 10f;
	public float zDistance = 5f;
	public float xDistance = 5f;

	public float dampSpeed = 2f;
	public float smoothRot = 2f;

	void Start () 
	{
		// Falls back to this transform so LateUpdate has a position to read.
		if (target == null)
			target = transform;	
	}
	
	void LateUpdate() 
	{
		Vector3 pos = target.position + new Vector3(0, relativeHeight, -zDistance);

		transform.position = Vector3.Lerp(transform.position, 
				pos,
				Time.deltaTime * dampSpeed);
	}
}
