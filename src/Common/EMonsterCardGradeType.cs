/*
 * Monster card grades; Normal, the only member, has the value 1.
 */
namespace Common
{
    public enum EMonsterCardGradeType
    {
        Normal = 1
    }
}
