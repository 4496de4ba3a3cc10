// A chaos-mode monster card: its design rows, the player's record, and its stats (Attack, Defense
// and MaxHp include bonuses over the Base values).
using design;
using Client.Unit;

namespace Client.Data.Chaos
{
    public class MonsterCardInfo
    {
        public long SerialNo;
        public tbl_monster MonsterTblData;
        public tbl_monster_card CardTblData;
        public UserMonsterCard UserData;
        public uint MaxExp;
        public uint BaseAttack, BaseDefense, BaseMaxHp;
        public uint Attack, Defense, MaxHp;

        public MonsterCardInfo Copy() { return (MonsterCardInfo)MemberwiseClone(); }
    }
}
