using UnityEngine;

// The chaos battle screen: a won fight goes back to the chaos map; giving up ends the chaos run in the chaos lobby.
public class ChaosBattleManager : BattleManagerBase
{
	public void OnSendChaosComplete()
	{
		Time.timeScale = 1f;
		SetBattleFlag(BattleFlag.Pause, true);
		Singleton<StateManager>.Instance.GotoState(StateID.CHAOS_LOBBY);
	}

	public void BattleWinReturn()
	{
		SetBattleFlag(BattleFlag.Pause, true);
		Singleton<StateManager>.Instance.BackState();
	}
}
