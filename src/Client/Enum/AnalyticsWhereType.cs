/*
 * Where an analytics event happened; Shop, the only member, is 0.
 */
namespace Client.Enum
{
    public enum AnalyticsWhereType
    {
        Shop
    }
}
