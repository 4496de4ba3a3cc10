/*
 * Tile effect kinds numbered 1 to 4, Cool_Time first, Inc_Attack last.
 */
namespace Common
{
    public enum ETileEffectType
    {
        Cool_Time = 1, Inc_Time_Count, Dec_Time_Count, Inc_Attack
    }
}
