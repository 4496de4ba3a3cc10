/*
 * On Start, instantiates a body prefab as a child at zero local position and rotation, removes its
 * HeroControl, makes its rigidbody kinematic and takes its Animation.
 */
using UnityEngine;

public class TestOpeningPlayerAction : CharAction {
	// Use this for initialization
	void Start () {
		EffectSound = GetComponentInChildren<EffectSoundChange>();
		GameObject obj = Instantiate(Resource.Data.Load("Eq_Body/Babarian")) as GameObject;
		Util.InitShader(obj);
		obj.transform.parent = transform;
		obj.transform.localEulerAngles = Vector3.zero;
		obj.transform.localPosition = Vector3.zero;
		Destroy(obj.GetComponent<HeroControl>());
		// Repeated after parenting so the search can also find components inside the newly
		// attached model.
		EffectSound = GetComponentInChildren<EffectSoundChange>();
		Rigidbody rigit = obj.GetComponent<Rigidbody>();
		rigit.isKinematic = true;
		ani = obj.GetComponentInChildren<Animation>();
		string animName = TestOpeningBattleManager.Instance().playerAni.name;
	}
}
