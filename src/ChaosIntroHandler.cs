/*
 * Starts the chaos intro banner by showing the object, resetting and replaying its alpha tween and
 * filling in the user name; OnFadeFinish hides it again.
 */
using UnityEngine;

using Client;

public class ChaosIntroHandler : MonoBehaviour
{
    public UILabel chaosNameLabel;
    public TweenAlpha tween;
    public UISprite andchorSprite;

    public void Init(string userName)
    {
		gameObject.SetActive(true);
		andchorSprite.alpha = 1;
		tween.enabled = true;
		tween.ResetToBeginning();
		tween.PlayForward();
        chaosNameLabel.text = string.Format(Util.GetString("6101"), userName);
    }
	
	public void OnFadeFinish()
	{
		gameObject.SetActive(false);
	}
}
