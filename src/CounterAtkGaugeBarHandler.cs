/*
 * Writes the given value straight to the gauge sprite's fill amount, without clamping.
 */
using UnityEngine;

public class CounterAtkGaugeBarHandler : MonoBehaviour {

	public UISprite guageBar;
	public void SetGauge(float fill)
	{
		guageBar.fillAmount = fill;
	}
}
