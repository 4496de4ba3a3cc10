// One reward of a box's design_reward_pack.
namespace Common
{
    public class DesignRewardPack
    {
        public byte order_no;
        public byte object_type;
        public uint value_id;
    }
}
