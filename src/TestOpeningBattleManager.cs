/*
 * Publishes the most recently awoken instance through a static accessor and holds the opening
 * scene's player and monster actions, letterbox tween, animation clips and monster index for other
 * scripts.
 */
using UnityEngine;

public class TestOpeningBattleManager : MonoBehaviour {
	GameObject BattleCam;
	static TestOpeningBattleManager _intance = null;
	
	public TestOpeningPlayerAction testPlayerAction;
	public TestOpeningMonAction testMonAction;
	public TweenLetterBox tweenLetterBox;
	public AnimationClip playerAni;
	public AnimationClip monAni;
	int monobj;
	public int monindex = 2021;

	public static TestOpeningBattleManager Instance() 
	{
		// Returns null until some instance's Awake has set it.
		return _intance;
	}
	// Use this for initialization
	void Awake () {
		_intance = this;
	}
	// Use this for initialization
	void Start () {
		// Needs a parent object, since the camera is searched under it.
		BattleCam = ObjectUtil.FindChildObject(transform.parent.gameObject, "Battle_Cam");
	}
	
	void OnGUI()
	{

	}
}
