/*
 * Common value keys numbered from 1; Inventory_Monster_Card_MaxCount is 4.
 */
namespace Common
{
    public enum ECommonValue
    {
        Dungeon_Continue_Rune_Count = 1, Dungeon_More_Reward_Rune_Count, Soul_Fragment_Item_ID, Inventory_Monster_Card_MaxCount
    }
}
