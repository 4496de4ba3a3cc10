using System.Collections.Generic;
using UnityEngine;
using Client.Structure;

// The player's account, holdings and the live state of the current dungeon/chaos run.
public class UserInfo : Singleton<UserInfo>
{
	void Awake() { DontDestroyOnLoad(gameObject); }

	public CharInfo CharInfo = new CharInfo();
	public LiveChar LiveChar = new LiveChar();
	public LiveBattle LiveBattle = new LiveBattle();
	public LiveDungeon LiveDungeon = new LiveDungeon();
	public LiveChaosBattle LiveChaosBattle = new LiveChaosBattle();
	public LiveChaosTileEffect LiveChaosTileEffect = new LiveChaosTileEffect();
	public LiveChaosMap LiveChaosMap = new LiveChaosMap();

	public int Gold;
	public int Rune;
	public BattleAbility BattleAbility = new BattleAbility();
	public List<EquipItemInfo> EquipItemList = new List<EquipItemInfo>();
	public List<UserSkillInfo> EquipSkillList = new List<UserSkillInfo>();
	public List<game.tbl_notice> NoticeList = new List<game.tbl_notice>();
	public Common.ELanguage Language;
	public Common.EAccountLoginType LoginType;

	// The equipped item of that type, null when none.
	public EquipItemInfo FindEquippedOfType(Common.EItemType type)
	{
		return EquipItemList.Find(x => x.IsEquiped && x.ItemType == type);
	}

	// Remembers the day a notice was closed with "not today" ticked (empty: show it again).
	public void SetNotice(uint noticeID, bool hideToday)
	{
		PlayerPrefs.SetString("Notice" + noticeID, hideToday ? System.DateTime.Today.ToString("yyyyMMdd") : string.Empty);
	}
}
