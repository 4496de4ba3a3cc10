// Values the client keeps on the device between runs.
namespace Client
{
    public static class PlayerPref
    {
        public static void Set(string key, string value)
        {
            UnityEngine.PlayerPrefs.SetString(key, value);
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
