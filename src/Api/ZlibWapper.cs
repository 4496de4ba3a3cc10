// zlib compression for RmiHostImpl, handed on to SharpZipLib.
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Api
{
	public static class ZlibWapper
	{
		public static byte[] Compress(byte[] pData, int pOffset, int pCount)
		{
			MemoryStream aOut = new MemoryStream();
			// Disposing the deflater finishes the zlib stream, so the bytes are taken after the
			// using block; MemoryStream.ToArray still works once the stream is closed.
			using (DeflaterOutputStream aZip = new DeflaterOutputStream(aOut))
			{
				aZip.Write(pData, pOffset, pCount);
			}
			return aOut.ToArray();
		}

		public static byte[] Uncompress(byte[] pData, int pOffset, int pCount)
		{
			MemoryStream aOut = new MemoryStream();
			// Only the pCount bytes starting at pOffset are inflated, read through a MemoryStream
			// view of that slice.
			using (InflaterInputStream aZip = new InflaterInputStream(new MemoryStream(pData, pOffset, pCount)))
			{
				aZip.CopyTo(aOut);
			}
			return aOut.ToArray();
		}
	}
}
