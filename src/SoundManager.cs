/*
 * Scene-surviving owner of the background music AudioSource, reached through static helpers that
 * skip the call while the singleton's IsState is false.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {
	public AudioSource bg;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	public static bool IsBgmPlaying() {
		if( Singleton<SoundManager>.IsState ) {
			return Singleton<SoundManager>.Instance.bg.isPlaying;
		}
		// With no usable instance, music is reported as playing, so SoundPack does not try to
		// restart it.
		return true;
	}
	
	public static void PlayBgm( string name, bool isLoop = true ) {
		if( Singleton<SoundManager>.IsState ) {
			Singleton<SoundManager>.Instance.PlayBackGroundSound( name, isLoop );
		}
	}
	
	public static void StopBgm() {
		if( Singleton<SoundManager>.IsState ) {
			Singleton<SoundManager>.Instance.bg.Stop();
		}
	}
	
	void PlayBackGroundSound( string name, bool isLoop ) {
		AudioClip clip = Resource.Data.Load( "Sound/BGM/" + name ) as AudioClip;
		// A missing clip is logged and the current track keeps playing.
		if( clip == null ) {
			Util.LogError( "Load Fail - " + name );
			return;
		}
		if( bg.isPlaying ) {
			bg.Stop();
		}
		bg.clip = clip;
		bg.loop = isLoop;
		bg.Play();
	}
}
