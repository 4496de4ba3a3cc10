/*
 * Grades from D = 1 up to S = 5, as LiveChar's ranks.
 */
namespace Common
{
    public enum EGradeType
    {
        D = 1, C, B, A, S
    }
}
