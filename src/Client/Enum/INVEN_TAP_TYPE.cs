/*
 * Inventory tab kinds; EQUIPMENT, the only member, has the value 0.
 */
namespace Client.Enum
{
    public enum INVEN_TAP_TYPE
    {
        EQUIPMENT
    }
}
