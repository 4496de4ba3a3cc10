// The player's character: account name, level, tier and boss buff.
public class CharInfo
{
	public class BossBuff
	{
		public uint Level;
		public uint Exp;
	}

	public string AccountName;
	public int Level;
	public float ExpRate;
	public int Tier;
	public BossBuff CurBossBuff = new BossBuff();
}
