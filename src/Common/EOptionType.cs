/*
 * Sub option types from 1; SubOpt.Type holds one, cast to sbyte for text.
 */
namespace Common
{
    public enum EOptionType
    {
        CoolTime_Recovery = 1, Critical_Damage, Critical_Rate, Penetration, Rage_Rate, Shield_Block
    }
}
