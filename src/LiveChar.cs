using System.Collections.Generic;

// The character in the current dungeon: its dungeon, buffs, HP and clear ranks (1 = D .. 5 = S).
public class LiveChar
{
	public design.tbl_dungeon Dungeon;
	public uint SelectDungeonIndex;
	public List<bool> BuffList = new List<bool>();
	public int CurrentHP;
	public int MaxHP;
	public byte ClearRank;
	public byte ClearHPRank;
	public byte ClearTimeRank;
}
