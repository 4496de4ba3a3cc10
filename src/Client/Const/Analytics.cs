// Event keys sent to the analytics service, one per AnalyticsType.
namespace Client.Const
{
    public static class Analytics
    {
        static readonly string[] keys = { "login", "level_up", "purchase" };

        public static string GetKey(Client.Enum.AnalyticsType type) { return keys[(int)type]; }
    }
}
