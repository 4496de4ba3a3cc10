/*
 * On a mouse click, plays the target's attack animation with idle queued after it, then 0.4
 * seconds later spawns an effect that removes itself.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {
	
	public Transform effectToPlay;
	public Transform objectToAnimate;
	
	void OnMouseDown(){
		StartCoroutine(PlayEffect());
	}
	
	IEnumerator PlayEffect(){
		objectToAnimate.animation.Play("attack");
		objectToAnimate.animation.PlayQueued("idle");
		
		yield return new WaitForSeconds(0.4f);
		float distance = -10f;
		// With a distance of -10, the effect starts 10 units behind the object before the height
		// and sideways shifts.
		Vector3 effectPos = objectToAnimate.position + objectToAnimate.forward * distance;
		effectPos.y = effectPos.y + 1.2f;
		effectPos.x = effectPos.x - 1.5f;
		Transform effect = Instantiate(effectToPlay,effectPos,Quaternion.identity) as Transform;
		effect.gameObject.AddComponent<EffectSelfDestruct>();
	}
}
