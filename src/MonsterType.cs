/// <summary>
/// Monster kinds: NORMAL is 0 and BOSS is 1, in declared order.
/// </summary>
public enum MonsterType
{
    NORMAL, BOSS
}
