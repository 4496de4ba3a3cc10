/*
 * Reverses BackAlpha over one second after clearing its finish callback.
 */
using UnityEngine;

public class RageEffect : MonoBehaviour
{	
	public TweenAlpha BackAlpha ;
	
	void ReturnBackAlpha()
	{
		BackAlpha.duration = 1.0f ;
		BackAlpha.callWhenFinished = null;
		BackAlpha.Play(false) ;
	}
}
