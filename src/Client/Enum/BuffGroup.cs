/*
 * Buff groups numbered from 1: Attack_30 is 1, Elite is 8.
 */
namespace Client.Enum
{
    public enum BuffGroup
    {
        Attack_30 = 1, Attack_40, Attack_50, HP_20, HP_30, Combo, Recovery, Elite
    }
}
