/*
 * Animates a popup text: Play pops it from 0.8 to 1.2 scale, and NormalString settles it back to
 * 1. The tween's finish callback then runs PlayAlpha, which starts the alpha tween. Objects
 * without isMain destroy themselves two seconds after each enable.
 */
using UnityEngine;
using System.Collections;

public class StringManager : MonoBehaviour
{
	public UILabel str;
	
	TweenScale tweenScale;
	TweenAlpha tweenAlpha;
	
	public bool isMain = false;
	
	IEnumerator EndDestroy()
	{
		yield return new WaitForSeconds( 2.0f );
		
		if( gameObject != null )
			DestroyObject( gameObject );
	}
	
	void OnEnable()
	{
		str = GetComponentInChildren<UILabel>();
		
		tweenScale = GetComponent<TweenScale>();
		tweenAlpha = GetComponent<TweenAlpha>();
		
		// isMain must be set before the object is enabled, because it is read only here.
		if( !isMain )
			StartCoroutine( EndDestroy() );
	}
	
	public void Play()
	{
		tweenScale.from = new Vector3(0.8f,0.8f,0.8f);
		tweenScale.to = new Vector3(1.2f,1.2f,1.2f);
		GetComponent<UIPanel>().alpha = 1f;
		
		tweenScale.ResetToBeginning();
		tweenScale.Play( true );
	}
	
	void NormalString()
	{
		if( gameObject != null )
		{
			if( tweenScale == null )
			{
				// Without a scale tween, the text is removed instead of settling.
				EndString();
				return;
			}
			
			tweenScale.from = tweenScale.to;
			tweenScale.to = new Vector3(1f,1f,1f);
			tweenScale.callWhenFinished = "PlayAlpha";
			
			tweenScale.ResetToBeginning();
			tweenScale.Play( true );
		}
		else
			DestroyObject( gameObject );
	}
	
	void PlayAlpha()
	{
		if( gameObject != null )
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.Play( true );
		}
		else
			DestroyObject( gameObject );
	}
	
	void EndString()
	{
		if( gameObject != null )
			DestroyObject( gameObject );
	}
}
