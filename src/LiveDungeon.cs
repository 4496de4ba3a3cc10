/*
 * Holds preview, clear, kill and quest rewards as RewardInfo, plus a box of reward packs, each
 * created empty.
 */
using Client.Structure;

// Rewards of the current dungeon run.
public class LiveDungeon
{
	public RewardInfo PreviewList = new RewardInfo();
	public RewardInfo DungeonClearReward = new RewardInfo();
	public RewardInfo MonsterKillReward = new RewardInfo();
	public RewardInfo QuestClearReward = new RewardInfo();
	public Common.BoxInfo BoxInfo = new Common.BoxInfo();
}
