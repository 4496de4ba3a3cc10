using System.Collections;
using UnityEngine;

// Screen fade: alpha rises to 1 over half the time, the callback runs, then it falls back to 0.
public class FadeInFadeOut : Singleton<FadeInFadeOut>
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	public float alpha;

	public void PlayFadeInOut(VoidDelegate onBlack, float duration)
	{
		StartCoroutine(Fade(onBlack, duration * 0.5f));
	}

	IEnumerator Fade(VoidDelegate onBlack, float half)
	{
		for (float t = 0; t < half; t += Time.deltaTime) { alpha = t / half; yield return null; }
		alpha = 1f;
		if (onBlack != null) onBlack();
		for (float t = 0; t < half; t += Time.deltaTime) { alpha = 1f - t / half; yield return null; }
		alpha = 0f;
	}
}
