// Stand-in for the Kochava analytics SDK: records the events it is sent.
using System.Collections.Generic;

public static class Kochava
{
	public delegate void AttributionCallback(string data);
	public static AttributionCallback Attribution;
	public static List<KeyValuePair<string, string>> Events = new();

	public static void SetAttributionCallback(AttributionCallback callback) { Attribution = callback; }
	public static void FireEvent(string key, string value) { Events.Add(new(key, value)); }
}
