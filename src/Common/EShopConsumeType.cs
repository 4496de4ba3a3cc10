/*
 * Currencies a shop can consume, from Cash, 0, to Rune, 3.
 */
namespace Common
{
    public enum EShopConsumeType
    {
        Cash, Gold, Talmeria_Point, Rune
    }
}
