/*
 * Destroys its own object when FinishTweenScale is called.
 */
using UnityEngine;

public class DropNotify : MonoBehaviour
{
	public void FinishTweenScale()
	{
		DestroyObject(gameObject);
	}
}
