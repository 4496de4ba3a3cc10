/*
 * Shows a combo counter. A zero count hides the counter and its damage-bonus readout. A positive
 * count restarts the count tweens and, when a bonus is given, shows it as a percentage with its
 * own scale, fade and move tweens.
 */
using UnityEngine;

public class ComboCountHandler : MonoBehaviour {

	public GameObject comboCountObj;
	public GameObject increaseDamageObj;

	public UILabel countLabel;
	public UILabel increaseLabel;

	public TweenScale diableTween;
	public TweenScale sizeUpTween;
	public TweenScale increaseScale;
	public TweenAlpha increaseAlpha;
	public TweenPosition increasePos;

	public Vector3 tenComboScale;
	public Vector3 normalComboScale;

	public void SetNum(int num, int increaseDamage)
	{
		// A zero count returns early, so no tween is restarted.
		if (num == 0) {
			gameObject.SetActive(false);
			increaseDamageObj.SetActive(false);
			return;
		}
		else
			gameObject.SetActive(true);

		comboCountObj.SetActive(true);
		diableTween.ResetToBeginning();
		diableTween.PlayForward();

		// Counts of 10 or more grow to tenComboScale, so 12 uses tenComboScale and 9 uses
		// normalComboScale.
		if (num >= 10)
			sizeUpTween.to = tenComboScale;
		else
			sizeUpTween.to = normalComboScale;

		sizeUpTween.ResetToBeginning();
		sizeUpTween.PlayForward();

		countLabel.text = num.ToString();

		if (increaseDamage > 0) {
			increaseDamageObj.SetActive(true);
			increaseLabel.text = increaseDamage.ToString() + "%";

			increaseScale.ResetToBeginning();
			increaseScale.PlayForward();

			increaseAlpha.ResetToBeginning();
			increaseAlpha.PlayForward();

			increasePos.ResetToBeginning();
			increasePos.PlayForward();
		}
	}
}
