using UnityEngine;

// The chaos battle screen: a won fight goes back to the chaos map; giving up reports the chaos completion to the game server, then goes to the chaos lobby.
public class ChaosBattleManager : BattleManagerBase
{
	public void OnSendChaosComplete()
	{
		Time.timeScale = 1f;
		SetBattleFlag(BattleFlag.Pause, true);
		Singleton<SendPacket>.Instance.ReqChaosComplete(Singleton<UserInfo>.Instance.LiveChaosBattle.TileTypeID, r => { Singleton<StateManager>.Instance.GotoState(StateID.CHAOS_LOBBY); return true; });
	}

	public void BattleWinReturn()
	{
		SetBattleFlag(BattleFlag.Pause, true);
		Singleton<StateManager>.Instance.BackState();
	}
}
