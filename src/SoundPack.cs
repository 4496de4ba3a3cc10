/*
 * Alternates between two BGM tracks: each plays once without looping, and Update starts the other
 * as soon as playback stops.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SoundPack : MonoBehaviour {
	
	List<string> soundList = new List<string>();
	
	string lastSound;
	
	void Start () {
		soundList.Clear();
		soundList.Add( "BGM_Main_A" );
		soundList.Add( "BGM_Main_B" );
		lastSound = string.Empty;
		Play();
	}
	
	void Update() {
		// 재생중이 아니라면 다시 재생
		if( !SoundManager.IsBgmPlaying() ) {
			Play();
		}
	}
	
	void OnDestroy() {
		Stop();
	}
	
	public void Play() {		
		// 중복 방지
		List<string> list = soundList.ToList<string>();
		// Removing the last track leaves the other as the only choice, so after A comes B; the
		// first call may pick either.
		for( int i = list.Count-1; i >= 0; --i ) {
			if( list[i].Equals( lastSound ) ) {
				list.RemoveAt(i);
			}
		}
		lastSound = list[Random.Range( 0, list.Count )];
		SoundManager.PlayBgm( lastSound, false );
	}
	
	public void Stop() {
		SoundManager.StopBgm();
	}
}
