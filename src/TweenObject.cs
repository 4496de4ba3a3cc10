/*
 * Moves target from a start point toward an end point each frame after Play. The movement uses
 * world or local coordinates depending on isLocal.
 */
using UnityEngine;

public class TweenObject : MonoBehaviour {

	public bool isLocal = true;
	public Vector3 from;
	public Vector3 to;
	/// <summary>
	/// This is a per-frame Lerp fraction, not a duration. With 0.2, each frame covers a fifth of
	/// the remaining distance, so the speed depends on the frame rate.
	/// </summary>
	public float dur;
	public GameObject target;

	private bool tweening = false;

	void Awake()
	{
		if (target == null)
			target = this.gameObject;
		tweening = false;
	}
	
	void Update ()
	{
		if (tweening)
		{
			if (isLocal)
				target.transform.localPosition = Vector3.Lerp(target.transform.localPosition, to, dur);
			else
				target.transform.position = Vector3.Lerp(target.transform.position, to, dur);
			
			if (isLocal)
			{
				// Unity's Vector3 equality is approximate, so the repeated Lerp eventually counts
				// as arrived and stops.
				if (target.transform.localPosition == to)
				{
					tweening = false;
				}
			}
			else
			{
				if (target.transform.position == to)
				{
					tweening = false;
				}
			}
		}

	}

	public void Play()
	{
		if (isLocal)
		{
			target.transform.localPosition = from;
		}
		else
		{
			target.transform.position = from;
		}

		tweening = true;
	}
}
