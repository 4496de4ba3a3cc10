// The chaos tile being fought on: its type, the item or card it gives.
public class LiveChaosBattle
{
	public uint TileTypeID;
	public ItemInfo TileItemInfo;
	public Client.Data.Chaos.MonsterCardInfo TargetCardInfo;
}
