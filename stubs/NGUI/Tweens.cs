// Stand-in for NGUI (Tasharen's UI library): the tweens (scale, alpha, position, rotation, color, fill amount, transform, letter box).
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	UIRect mRect;

	/// <summary>
	/// With no UIRect found, alpha reads as 1 and writes are dropped; NGUI's TweenAlpha can fall
	/// back to a sprite renderer or a material.
	/// </summary>
	UIRect rect { get { if (mRect == null) { mRect = GetComponent<UIRect>(); if (mRect == null) mRect = GetComponentInChildren<UIRect>(); } return mRect; } }
	public float value { get { return rect != null ? rect.alpha : 1f; } set { if (rect != null) rect.alpha = value; } }
	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f) { value = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f)
	{
		value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	UIWidget mWidget;

	public Color value
	{
		// Only a UIWidget on this object is coloured; NGUI's TweenColor also falls back to a
		// material, a light or a sprite renderer.
		get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget != null ? mWidget.color : Color.white; }
		set { if (mWidget == null) mWidget = GetComponent<UIWidget>(); if (mWidget != null) mWidget.color = value; }
	}
	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }
}

public class TweenFillAmount : UITweener
{
	public float from = 0f;
	public float to = 1f;
	UISprite mSprite;

	public float value
	{
		get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite != null ? mSprite.fillAmount : 0f; }
		set { if (mSprite == null) mSprite = GetComponent<UISprite>(); if (mSprite != null) mSprite.fillAmount = value; }
	}
	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
}

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	protected override void OnUpdate(float f)
	{
		if (to == null) return;
		if (from == null)
		{
			from = new GameObject(name + " From").transform;
			from.position = transform.position;
			from.rotation = transform.rotation;
			from.localScale = transform.localScale;
		}
		transform.position = from.position * (1f - f) + to.position * f;
		transform.localScale = from.localScale * (1f - f) + to.localScale * f;
		transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, f);
	}
}

public class TweenLetterBox : UITweener
{
	public float from = 0f;
	public float to = 1f;
	public float value;

	protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
}
