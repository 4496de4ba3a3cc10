/*
 * Reports itself as the player, reads HP from the user info singleton's live character, and on
 * Start builds the same kinematic body model as a child before placing itself.
 */
using UnityEngine;

public class TestPlayerAction : CharAction, ICharacterInfo {
	public override bool IsPlayer { get { return true; } }
	public int GetHP () { return Singleton<UserInfo>.Instance.LiveChar.CurrentHP; }
	/// <summary>
	/// Casting both values to float makes 30 of 120 HP give 0.25 rather than the integer result 0.
	/// </summary>
	public float GetHPRate () { return (float)Singleton<UserInfo>.Instance.LiveChar.CurrentHP / (float)Singleton<UserInfo>.Instance.LiveChar.MaxHP; }
	// Use this for initialization
	void Start () {
		EffectSound = GetComponentInChildren<EffectSoundChange>();
		GameObject obj = Instantiate(Resource.Data.Load("Eq_Body/Babarian")) as GameObject;
		Util.InitShader(obj);
		obj.transform.parent = transform;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;
		Destroy(obj.GetComponent<HeroControl>());
		EffectSound = GetComponentInChildren<EffectSoundChange>();
		Rigidbody rigit = obj.GetComponent<Rigidbody>();
		rigit.isKinematic = true;
		ani = obj.GetComponentInChildren<Animation>();
		// The y offset works out to -10.8 - 4.6 = -15.4.
		Vector3 ePos = new Vector3(0, (float)-10.8-(float)4.6, 0);
		transform.localPosition = ePos;
		Vector3 eDir = new Vector3 (0, 6.7f, 0);
		transform.localEulerAngles = eDir;
	}
}
