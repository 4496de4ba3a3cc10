using System;
using System.IO;


namespace Api
{
	/// <summary>
	/// Tcp header.
	/// </summary>
	internal class TCPHeader
	{
		/// <summary>
		/// The m body length.
		/// </summary>
		public ushort mBodyLength;
		
		public static int mSize = sizeof(ushort);

		/// <summary>
		/// Write the specified pStream.
		/// </summary>
		/// <param name='pStream'> Stream to write the header to. </param>
		public void Write(Stream pStream)
		{
			pStream.Write(BitConverter.GetBytes(mBodyLength), 0, mSize);
		}
		
		/// <summary>
		/// Read the specified pStream.
		/// </summary>
		/// <param name='pStream'> Stream to read the header from. </param>
		public bool Read(CircularBufferStream pStream)
		{
			if (pStream.Readable < mSize)
			{
				return false;
			}
				
			byte[] aBytes = new byte[mSize];
			pStream.Peek(aBytes, 0, mSize);
			
			mBodyLength = BitConverter.ToUInt16(aBytes, 0);
			if (mBodyLength < mSize)
			{
				return false;
			}
			
			pStream.OnRead(mSize);	
			return true;
		}
	}
}
