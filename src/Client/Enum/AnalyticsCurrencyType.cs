/*
 * Currency kinds for analytics, numbered from Cash, 0, to Rune, 3.
 */
namespace Client.Enum
{
    public enum AnalyticsCurrencyType
    {
        Cash, Gold, Talmeria, Rune
    }
}
