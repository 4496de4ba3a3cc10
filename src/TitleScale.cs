/*
 * Fades the icon background in, then starts this object's own alpha tween through the finish
 * callback; DestroyMaster removes MyMaster.
 */
using UnityEngine;

public class TitleScale : MonoBehaviour
{
	public GameObject MyMaster;
	public TweenAlpha IconBGTwwenAlpha;
	
	void AlphaStart()
	{
		IconBGTwwenAlpha.delay = 0.9f;
		IconBGTwwenAlpha.duration = 0.4f;
		IconBGTwwenAlpha.callWhenFinished = "StartAlphaRemove";
		// Swaps the values so the tween runs from 0 up to the old starting alpha.
		IconBGTwwenAlpha.to = IconBGTwwenAlpha.from;
		IconBGTwwenAlpha.from = 0f;
		IconBGTwwenAlpha.ResetToBeginning();
		IconBGTwwenAlpha.Play( true );
	}
	
	void StartAlphaRemove()
	{
		TweenAlpha tweenAlpha = GetComponent<TweenAlpha>();
		tweenAlpha.Play( true );
	}
	
	void DestroyMaster()
	{
		DestroyObject( MyMaster );
	}
}
