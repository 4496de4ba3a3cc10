/*
 * Shows the combo count, replays its fade tween and pops it to a size that depends on the count. A
 * zero count hides it after the frame ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComboLabel : MonoBehaviour 
{
	public UILabel count;
	public TweenScale diableTween;
	public TweenScale sizeUpTween;

	public Vector3 tenComboScale;
	public Vector3 normalComboScale;
		
	public void SetNum(int num)
	{
		// The old count text is left as it is when the label hides on zero.
		if (num == 0)
		{
			if (gameObject.activeSelf)
			{
				StartCoroutine(DisableActive(gameObject));
			}
			return;
		}
		gameObject.SetActive(true);

		diableTween.ResetToBeginning();
		diableTween.PlayForward();
		
		// For example, a count of 9 uses normalComboScale and 10 uses tenComboScale. The target is
		// set before the reset so that the replay uses it.
		if (num >= 10)
		{
			sizeUpTween.to = tenComboScale;
		}
		else
		{
			sizeUpTween.to = normalComboScale;
		}
		sizeUpTween.ResetToBeginning();
		sizeUpTween.PlayForward();
		
		count.text = num.ToString();
	}
	
	IEnumerator DisableActive(GameObject obj) {
		yield return new WaitForEndOfFrame();
		obj.SetActive(false);
		yield return null;
	}
	
	void Remove()
	{
		StartCoroutine(DisableActive(gameObject));
	}
}
