// The player's record of one monster card (is_equiped 1: placed on the map).
namespace Client.Unit
{
    public struct UserMonsterCard
    {
        public uint level;
        public uint ap;
        public uint exp;
        public byte is_equiped;
    }
}
