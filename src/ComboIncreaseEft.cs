/*
 * Shows a percentage label and replays its scale, alpha and position tweens from the start on
 * every nonzero value. A zero value hides it one frame-end later instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComboIncreaseEft : MonoBehaviour 
{
	public UILabel numLabel;
	
	public GameObject tweenObject;
		
	public void SetNum(int num)
	{
		numLabel.text = num.ToString() + "%";
		// A value of 0 still writes "0%" before hiding. The coroutine is started only while the
		// object is active, because an inactive object cannot run one.
		if (num == 0)
		{
			if (gameObject.activeSelf)
			{
				StartCoroutine(DisableActive(gameObject));
			}
			return;
		}
		gameObject.SetActive(true);

		TweenScale scaleTween = tweenObject.GetComponent<TweenScale>();
		scaleTween.ResetToBeginning();
		scaleTween.Play(true);
		
		TweenAlpha alphaTween = tweenObject.GetComponent<TweenAlpha>();
		alphaTween.ResetToBeginning();
		alphaTween.Play(true);
		
		TweenPosition posTween = tweenObject.GetComponent<TweenPosition>();
		posTween.ResetToBeginning();
		posTween.Play(true);
	}
	
	IEnumerator DisableActive(GameObject obj) {
		yield return new WaitForEndOfFrame();
		obj.SetActive(false);
		yield return null;
	}
	
	/// <summary>
	/// Hides through the same end-of-frame coroutine as a zero value.
	/// </summary>
	void Remove()
	{
		StartCoroutine(DisableActive(gameObject));
	}
}
