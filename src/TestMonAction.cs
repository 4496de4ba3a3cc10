using UnityEngine;

public class TestMonAction : CharAction {
	/// <summary>
	/// Never assigned here, so it stays 0.
	/// </summary>
	int monindex  = 0;
	// Use this for initialization
	void Start () {
		// Uses the first EffectSoundChange on this object or its children.
		EffectSound = GetComponentInChildren<EffectSoundChange>();
	}
}
