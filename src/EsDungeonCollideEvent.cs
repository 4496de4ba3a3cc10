/*
 * Forwards Player-tagged trigger entries to the assigned sector info, passing this collider's type
 * and GameObject.
 */
using UnityEngine;

public class EsDungeonCollideEvent : MonoBehaviour {

public enum eColliderType
{
	NONE = 0,
	BOSS,
	MONSTER_BATTALE,
	WAY_POINT,
}

	eColliderType m_eCollideType;
	public eColliderType CollideType
	{
		get { return m_eCollideType; }
		set { m_eCollideType = value; }
	}

	public EsSectorInfo m_kSctSectorInfo;

	void OnTriggerEnter(Collider other)
	{	
		// When no state is set, this check passes and the event still fires.
		if (StateManager.IsState && StateManager.Instance.CurrentState.ID != StateID.DUNGEON) return;
		
		if (other.tag != "Player") return;		
		if (m_kSctSectorInfo == null) return;
		m_kSctSectorInfo.StartColideEvent(m_eCollideType, gameObject);
	}

	void OnTriggerExit(Collider other)
	{
	}
}
