/*
 * Plays walkSound once through the object's audio source whenever footSound runs.
 */
using UnityEngine;

public class FootSound : MonoBehaviour {
	public AudioClip walkSound;
	
	void footSound(){
		audio.PlayOneShot(walkSound);
	}
}
