/*
 * Checks that TitleScale's AlphaStart runs the background TweenAlpha first and that its end event
 * starts the title's own fade.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
	[Fact]
	public void TitleScaleFadesTheBackgroundInThenItsCallbackFadesTheTitleOut()
	{
		EngineHost.Reset();
		GameObject title = new GameObject("Title");
		UILabel label = title.AddComponent<UILabel>();
		TweenAlpha own = title.AddComponent<TweenAlpha>();
		TitleScale scale = title.AddComponent<TitleScale>();
		GameObject bg = new GameObject("IconBG");
		bg.transform.parent = title.transform;
		UISprite sprite = bg.AddComponent<UISprite>();
		TweenAlpha bgTween = bg.AddComponent<TweenAlpha>();
		own.enabled = false; own.from = 1f; own.to = 0f; own.duration = 0.5f;
		// eventReceiver is the title, so the background tween's finish message reaches TitleScale.
		bgTween.enabled = false; bgTween.from = 0.8f; bgTween.eventReceiver = title;
		scale.IconBGTwwenAlpha = bgTween;

		title.SendMessage("AlphaStart");
		// 0.8 s after AlphaStart the background is still fully transparent and the title still
		// opaque.
		EngineHost.Seconds(0.8f);
		Assert.Equal(0f, sprite.alpha);
		Assert.Equal(1f, label.alpha);

		EngineHost.Seconds(0.3f);
		Assert.InRange(sprite.alpha, 0.1f, 0.7f);
		Assert.False(own.enabled);

		// Once the background reaches 0.8 its tween is off and the title fade starts; 0.6 s later
		// the label is at 0 and that tween is off too.
		EngineHost.Seconds(0.2f);
		Assert.Equal(0.8f, sprite.alpha, 3);
		Assert.False(bgTween.enabled);
		Assert.True(own.enabled);

		EngineHost.Seconds(0.6f);
		Assert.Equal(0f, label.alpha);
		Assert.False(own.enabled);
	}
}
