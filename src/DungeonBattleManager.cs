using UnityEngine;

// The dungeon screen: a collide event stops the walk and starts a fight; a stopped game or the boss phase camera holds the fight.
public class DungeonBattleManager : BattleManagerBase
{
	public DungeonRewardHandler rewardHandler;
	public HeroControl heroControl;
	public GameObject monsterRoot;
	public GameObject phaseCam;
	public float battleLimit = 60f;

	bool inBattle;
	bool stopped;

	public void MoveStop(EsDungeonCollideEvent.eColliderType e, GameObject obj)
	{
		if (heroControl != null)
			heroControl.MoveEnd();
		if (e != EsDungeonCollideEvent.eColliderType.BOSS)
			obj.SetActive(false);
		if (e == EsDungeonCollideEvent.eColliderType.WAY_POINT)
			return;
		inBattle = true;
		battleTime = battleLimit;
		SetBattleFlag(BattleFlag.Pause, false);
		if (monsterRoot != null)
			monsterRoot.SetActive(true);
	}

	// Resumes a fight held while the game was stopped (exit popup, pause): the hidden monsters show again.
	public void PlayGameOnStop()
	{
		stopped = false;
		SetBattleFlag(BattleFlag.Pause, false);
		if (inBattle && monsterRoot != null)
			monsterRoot.SetActive(true);
	}

	public void StopPhaseCam(bool stop)
	{
		if (phaseCam != null)
			phaseCam.SetActive(!stop);
		SetBattleFlag(BattleFlag.Pause, !stop);
	}

	public void ShowShopInResetCard()
	{
		Util.ShowShop(Common.EShopType.Rune);
	}

	protected override void Update()
	{
		// A stopped game (time scale 0) holds the fight and hides its monsters until it runs again.
		if (inBattle && (Time.timeScale == 0f) != stopped)
		{
			if (stopped)
				PlayGameOnStop();
			else
			{
				stopped = true;
				SetBattleFlag(BattleFlag.Pause, true);
				if (monsterRoot != null)
					monsterRoot.SetActive(false);
			}
		}
		if (inBattle)
			base.Update();
	}
}
