/*
 * Switches the battle manager's Time flag on in StartTouch and off in EndTouch, and each does
 * nothing when no battle manager exists.
 */
using UnityEngine;

public class ButtonAnimationController : MonoBehaviour {
	
	private void StartTouch()
	{
		BattleManagerBase battleManager = Util.GetBattleManager();
		if(battleManager != null)
		{
			battleManager.SetBattleFlag(BattleFlag.Time, true);
		}
	}
	
	private void EndTouch()
	{
		BattleManagerBase battleManager = Util.GetBattleManager();
		if(battleManager != null)
		{
			battleManager.SetBattleFlag(BattleFlag.Time, false);
		}
	}

}
