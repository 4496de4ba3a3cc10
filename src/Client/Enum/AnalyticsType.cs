/*
 * Order must match Analytics' key array, since GetKey indexes it by value.
 */
namespace Client.Enum
{
    public enum AnalyticsType
    {
        Login, LevelUp, Purchase
    }
}
