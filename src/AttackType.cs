/// <summary>
/// Ten kinds of attack result, numbered from 0 in declaration order.
/// </summary>
public enum AttackType
{
    Normal, Critical, Guard, HP, HTick, Vamper, Heal, Gold, Rune, SoulStone
}
