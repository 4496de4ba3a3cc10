/*
 * Destroys the effect object once it finishes, checked every frame against only the first kind
 * found on it or its children: audio, then animation, then particles, else no children.
 */
using UnityEngine;

/// <summary>
/// Effect가 끝나면 지우는 스크립트
/// </summary>

public class DestroyEffect : MonoBehaviour
{
	void Update()
	{
		if( GetComponentInChildren<AudioSource>() != null )
		{
			if( !GetComponentInChildren<AudioSource>().isPlaying )
				DestroyObject( gameObject );
		}
		else if( GetComponentInChildren<Animation>() != null )
		{
			
			if( !GetComponentInChildren<Animation>().isPlaying )
				DestroyObject( gameObject );
		}
		else if( GetComponentInChildren<ParticleSystem>() != null )
		{
			if( !GetComponentInChildren<ParticleSystem>().isPlaying )
				DestroyObject( gameObject );
		}
		else if( transform.childCount == 0 )
			DestroyObject( gameObject );
	}
}
