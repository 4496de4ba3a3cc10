using UnityEngine;

// Base of the battle screens: the battle clock runs only while neither the Time nor the Pause flag is set.
public class BattleManagerBase : MonoBehaviour
{
	public float battleTime = 60f;
	public UILabel timeLabel;
	public GameObject perfectObj;

	BattleFlag flags;

	public void SetBattleFlag(BattleFlag flag, bool on)
	{
		flags = on ? flags | flag : flags & ~flag;
		if (flag == BattleFlag.Perfect && perfectObj != null)
			perfectObj.SetActive(on);
	}

	public bool IsBattleFlag(BattleFlag flag)
	{
		return (flags & flag) != 0;
	}

	public bool IsPlaying
	{
		get { return !IsBattleFlag(BattleFlag.Time | BattleFlag.Pause) && battleTime > 0f; }
	}

	public void PerfectEnd()
	{
		SetBattleFlag(BattleFlag.Perfect, false);
	}

	protected virtual void Update()
	{
		if (!IsPlaying)
			return;
		battleTime = Mathf.Max(0f, battleTime - Time.deltaTime);
		if (timeLabel != null)
			timeLabel.text = battleTime.ToString("0");
	}
}
