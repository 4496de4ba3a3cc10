/*
 * Character states: Normal is 0 and Inverse is 1, in declared order.
 */
namespace Client.Enum
{
    public enum CharacterState
    {
        Normal, Inverse
    }
}
