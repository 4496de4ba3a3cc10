/*
 * After each frame's updates, eases this object toward a point above and behind target.
 */
using UnityEngine;

public class MarbleCamera : MonoBehaviour 
{	
	public Transform target;
	public float relativeHeight = 10f;
	public float zDistance = 5f;
	public float xDistance = 5f;
	public float dampSpeed = 2f;
	public float smoothRot = 2f;
	
	void LateUpdate() 
	{
		Vector3 pos = target.position + new Vector3(0, relativeHeight, -zDistance);
		// A factor of 0.02s times 2 gives 0.04, closing 4% of the remaining gap each frame.
		transform.position = Vector3.Lerp(transform.position, 
				pos,
				Time.deltaTime * dampSpeed);
	}
	
	void Reposition()
	{
	}
}
