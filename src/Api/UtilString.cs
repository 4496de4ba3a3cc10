// String <-> bytes (UTF-8) for Message.
using System.Text;

namespace Api
{
	public static class UtilString
	{
		public static byte[] StringToByte(string pValue)
		{
			return Encoding.UTF8.GetBytes(pValue);
		}

		/// <summary>
		/// Only the pCount bytes starting at pOffset are decoded, so a slice of a larger buffer can
		/// be read directly.
		/// </summary>
		public static string ByteToString(byte[] pBytes, int pOffset, int pCount)
		{
			return Encoding.UTF8.GetString(pBytes, pOffset, pCount);
		}
	}
}
