// Ring buffer of received bytes: the socket writes into WritableSegments, TcpCore peeks and reads whole frames.
using System;
using System.Collections.Generic;

namespace Api
{
	public class CircularBufferStream
	{
		private readonly byte[] __mBuffer;
		/// <summary>
		/// __mHead is the index of the oldest unread byte, and __mCount is how many bytes are
		/// stored from there, wrapping at the end of the buffer.
		/// </summary>
		private int __mHead;
		private int __mCount;

		public CircularBufferStream(int pCapacity)
		{
			__mBuffer = new byte[pCapacity];
		}

		public int Readable
		{
			get { return __mCount; }
		}

		public int Writable
		{
			get { return __mBuffer.Length - __mCount; }
		}

		public IList<ArraySegment<byte>> WritableSegments
		{
			get
			{
				List<ArraySegment<byte>> aList = new List<ArraySegment<byte>>(2);
				// The tail is where the next byte goes. Example: with capacity 8, head 6 and count
				// 1, the tail is 7, Writable is 7, and the segments are [7,8) and then [0,6).
				int aTail = (__mHead + __mCount) % __mBuffer.Length;
				int aFirst = Math.Min(Writable, __mBuffer.Length - aTail);
				if (0 < aFirst) { aList.Add(new ArraySegment<byte>(__mBuffer, aTail, aFirst)); }
				if (aFirst < Writable) { aList.Add(new ArraySegment<byte>(__mBuffer, 0, Writable - aFirst)); }
				return aList;
			}
		}

		public void OnWrite(int pCount)
		{
			if (pCount < 0 || Writable < pCount) { throw new ArgumentOutOfRangeException("pCount"); }
			__mCount += pCount;
		}

		public int Peek(byte[] pBuffer, int pOffset, int pCount)
		{
			pCount = Math.Min(pCount, __mCount);
			// A read that passes the end of the array is copied in two parts, the second from
			// index 0; when nothing wraps, the second copy has length zero.
			int aFirst = Math.Min(pCount, __mBuffer.Length - __mHead);
			Array.Copy(__mBuffer, __mHead, pBuffer, pOffset, aFirst);
			Array.Copy(__mBuffer, 0, pBuffer, pOffset + aFirst, pCount - aFirst);
			return pCount;
		}

		public void OnRead(int pCount)
		{
			if (pCount < 0 || __mCount < pCount) { throw new ArgumentOutOfRangeException("pCount"); }
			// Advancing the head modulo the capacity discards the bytes read.
			__mHead = (__mHead + pCount) % __mBuffer.Length;
			__mCount -= pCount;
		}

		public int Read(byte[] pBuffer, int pOffset, int pCount)
		{
			int aRead = Peek(pBuffer, pOffset, pCount);
			OnRead(aRead);
			return aRead;
		}
	}
}
