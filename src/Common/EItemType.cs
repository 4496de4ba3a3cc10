/*
 * Item kinds from 1; EquipItemInfo.ItemType casts tbl_item.item_type to this.
 */
namespace Common
{
    public enum EItemType
    {
        Weapon = 1, Armor, Material, Elixir
    }
}
