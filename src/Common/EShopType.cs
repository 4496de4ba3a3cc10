/*
 * Shop kinds; the dungeon's reset card button opens the Rune shop.
 */
namespace Common
{
    public enum EShopType
    {
        Equip, Rune
    }
}
