/*
 * On Start, caches a child sound component and copies the battle manager's monster index.
 */
using UnityEngine;

public class TestOpeningMonAction : CharAction {
	int monindex  = 0;
	// Use this for initialization
	void Start () {
		EffectSound = GetComponentInChildren<EffectSoundChange>();
		monindex = TestOpeningBattleManager.Instance().monindex;
	}
}
