/*
 * Languages: Korean is 0 and English is 1, in declared order.
 */
namespace Common
{
    public enum ELanguage
    {
        Korean, English
    }
}
