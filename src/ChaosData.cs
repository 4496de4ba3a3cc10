// The player's chaos-mode monster cards by serial number, and the card picked for enchanting.
using System.Collections.Generic;
using Client.Data.Chaos;

public class ChaosData : Singleton<ChaosData>
{
    public Dictionary<long, MonsterCardInfo> MonsterCardDict = new Dictionary<long, MonsterCardInfo>();
    public MonsterCardInfo EnchantTargetInfo;
}
