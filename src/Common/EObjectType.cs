/*
 * Reward object kinds from 1; RewardItemInfoBase.ObjectType holds one of them.
 */
namespace Common
{
    public enum EObjectType
    {
        ITEM = 1, Rune, Forge
    }
}
