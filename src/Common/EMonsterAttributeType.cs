/*
 * Monster attributes numbered from 1: Fire 1, Water 2, Wind 3.
 */
namespace Common
{
    public enum EMonsterAttributeType
    {
        Fire = 1, Water, Wind
    }
}
