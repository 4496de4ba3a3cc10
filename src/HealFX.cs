/*
 * Shows a heal as "+N" on the label and restarts the position and alpha tweens from their
 * beginning.
 */
using UnityEngine;

public class HealFX : MonoBehaviour {

	public void Play(int heal)
	{
		gameObject.GetComponent<UILabel>().text = "+"+heal;

		TweenPosition _pos = gameObject.GetComponent<TweenPosition>();
		TweenAlpha _alp = gameObject.GetComponent<TweenAlpha>();

		_pos.ResetToBeginning();
		_pos.PlayForward();

		_alp.ResetToBeginning();
		_alp.PlayForward();

	}
}
