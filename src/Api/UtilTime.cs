// Seconds since 1970-01-01 UTC <-> DateTime, for SerialNo.
using System;

namespace Api
{
	public static class UtilTime
	{
		public static int TimeToSeconds(DateTime pTime)
		{
			// Local times are converted to UTC first; the int cast drops any fraction of a second.
			return (int)(pTime.ToUniversalTime() - DateTime.UnixEpoch).TotalSeconds;
		}

		public static DateTime IntToTime(int pSeconds)
		{
			// The result is a UTC DateTime, since UnixEpoch is UTC.
			return DateTime.UnixEpoch.AddSeconds(pSeconds);
		}
	}
}
