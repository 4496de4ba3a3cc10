/*
 * Holds a growable byte buffer that serializes scalars, arrays and strings with BitConverter in
 * the platform's byte order. A write offset marks how many bytes are valid, and a separate read
 * offset drives sequential decoding. Write methods append at the write offset and enlarge the
 * buffer through __CanWrite, Read methods consume from the read offset and advance it, and Peek
 * methods decode at a caller-given offset without moving either offset. Arrays and strings are
 * stored as a four-byte int count followed by the data, so each Read or Peek must match the Write
 * overload of the same type, in the same order. A message can also wrap an existing byte array or
 * the full contents of a stream; after Dispose, fixed-size reads return false and writes do
 * nothing.
 */
using System;
using System.Text;
using System.IO;

namespace Api
{
	public class Message : IDisposable
	{
		/// <summary>
		/// Position of the next byte a Read consumes; Peek ignores it. It is checked against the
		/// write offset, never the buffer length, so spare capacity is never read.
		/// </summary>
		private int __mReadOffset = 0;
		/// <summary>
		/// Serves both as the count of valid bytes (WriteLength returns it) and as the position of
		/// the next write; bytes at or past it in __mArray are spare capacity.
		/// </summary>
		private int __mWriteOffset = 0;

		/// <summary>
		/// The backing buffer; it is null after disposal, and each __Can* check treats null as
		/// failure.
		/// </summary>
		private byte[] __mArray = null;
		/// <summary>
		/// Guards __Dispose so its cleanup and the finalizer suppression run at most once.
		/// </summary>
		private bool __mIsDisposed = false;

		/// <summary>
		/// Floor used by the size constructor and by __GetRecommendedCapacity.
		/// </summary>
		private int __mMinCapacity = 128;
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public Message() 
		{
			// Starts with 1024 bytes of capacity and no written bytes.
			__mArray = NewArray(1024);
			Reset();
		}

		/// <summary>
		/// Size constructor.
		/// </summary>
		/// <param name="pSize">Initial buffer allocation size.</param>
		public Message(int pSize)
		{
			Reset();

			// Requests below 128 are raised rather than rejected, so Message(10) and Message(-5)
			// both allocate 128 bytes.
			if (pSize < __mMinCapacity)
			{
				pSize = __mMinCapacity;
			}

			__mArray = NewArray(pSize);
		}

		/// <summary>
		/// Stream constructor.
		/// </summary>
		/// <param name="pStream">Stream to create packet from.</param>
		public Message(Stream pStream)
		{
			// Reset runs first because __SetStream adds each chunk's length onto the write offset.
			Reset();
			__SetStream(pStream);
		}
		
		/// <summary>
		/// Byte array constructor.
		/// </summary>
		/// <param name="pBytes">Byte array to create packet from.</param>
		public Message(byte[] pBytes)
		{
			Reset();
			// Keeps the caller's array itself rather than a copy, so later changes to that array
			// show through. The write offset is set to the array's length, so every byte is
			// readable from offset 0.
			__SetBytes(pBytes);
		}

		/// <summary>
		/// Current allocated buffer size.
		/// </summary>
		public int AllocCount
		{
			get 
			{
				// Reports 0 after disposal instead of throwing.
				if (__mArray == null) { return 0; }
				return __mArray.Length;
			}
		}

		/// <summary>
		/// Whether a byte remains at the current read offset.
		/// </summary>
		public bool IsRead
		{
			get 
			{
				if (__mArray == null) { return false; }
				// True when at least one written byte lies at or past the read offset. With
				// WriteLength 10, ReadOffset 9 gives true and ReadOffset 10 gives false.
				if (WriteLength < ReadOffset+1) { return false; }
				return true;
			}
		}

		/// <summary>
		/// Total bytes written.
		/// </summary>
		public int WriteLength
		{
			get 
			{
				return __mWriteOffset;
			}
		}

		/// <summary>
		/// Get the current write offset.
		/// </summary>
		public int WriteOffset
		{
			get 
			{
				return __mWriteOffset;
			}
			set
			{
				// Moves where the next write lands. Because WriteLength returns the same field, it
				// also changes how many bytes count as valid; no bounds check is made.
				__mWriteOffset = value;
			}
		}
	
		/// <summary>
		/// Get the current read offset.
		/// </summary>
		public int ReadOffset
		{
			get 
			{
				return __mReadOffset;
			}
			set
			{
				// No bounds check is made; a later Read only tests WriteLength minus this value
				// against its size.
				__mReadOffset = value;
			}
		}

		/// <summary>
		/// Allocate a new byte array.
		/// </summary>
		/// <param name="pSize">Size of byte array to allocate.</param>
		/// <returns>Allocated byte array of given size.</returns>
		private static byte[] NewArray(int pSize)
		{
			return new byte[pSize];
		}
		
		/// <summary>
		/// Get reference to internal buffer.
		/// </summary>
		/// <returns>Internal buffer reference.</returns>
		public byte[] GetData()
		{
			// Returns the live buffer, not a copy, including spare capacity past WriteLength, so
			// callers must pair it with WriteLength. A write that grows the buffer replaces the
			// array, so a held reference stops seeing new data.
			return __mArray;
		}
		
		/// <summary>
		/// Get total allocated size of internal buffer.
		/// </summary>
		/// <returns>Total allocated size of internal buffer.</returns>
		public int GetLength()
		{
			// This is capacity, not written length. It dereferences the buffer, so unlike
			// AllocCount it throws after disposal.
			return __mArray.Length;
		}
		
		/// <summary>
		/// Destructor.
		/// </summary>
		~Message()
		{
			__Dispose(false);
		}
		
		/// <summary>
		/// Dispose and cleanup all resources.
		/// </summary>
		public void Dispose()
		{
			__Dispose(true);
		}
		
		public void Reset()
		{
			// Rewinds both offsets but keeps the buffer and its capacity, so the message can be
			// refilled without reallocating; old bytes stay until overwritten.
			__mWriteOffset = 0;
			__mReadOffset = 0;
		}
		
		/// <summary>
		/// Internal dispose helper.
		/// </summary>
		/// <param name="pIsDisposing">Indicates whether to suppress finalization.</param>
		private void __Dispose(bool pIsDisposing)
		{
			// Keep the object from being called while it is considered destructed.
			if(!__mIsDisposed)
			{
				__mIsDisposed = true;
				
				if(pIsDisposing)
				{
					// Suppression happens only on the explicit Dispose path, since the buffer is
					// released here and finalization has nothing left to do.
					GC.SuppressFinalize(this);
				}
				
				// Release allocated resources. 
				__mArray = null;
				__mReadOffset = 0;
				__mWriteOffset = 0;
			}
		}
		
		/// <summary>
		/// Calculate a capacity that the packet buffer should allocate.
		/// Uses a simple algorithm that grows the buffer size on each 
		/// resize. Buffer size is always a minumum of 128 and grows by 
		/// 1/8th the size of the current buffer size, at least 4 and at 
		/// most 1024 bytes.
		/// </summary>
		/// <param name="pActualCount">Actual buffer count needed.</param>
		/// <returns>A buffer size capacity that sufficiently fits the 
		/// actual count based on the buffer growth algorithm.</returns>
		private int __GetRecommendedCapacity(int pActualCount)
		{
			// Growth is one eighth of the current capacity, clamped to 4..1024. For example,
			// capacity 1024 needing 1030 bytes gives growth 128 and a new size of 1158; capacity
			// 20 gives 2, which is raised to 4.
			int aAllocGrowth = (__mArray.Length / 8);
			aAllocGrowth = Math.Min(aAllocGrowth, 1024);
			aAllocGrowth = Math.Max(aAllocGrowth, 4);
			
			// The 128 floor still applies, so a 20-byte buffer that needs 10 bytes grows to 128.
			return Math.Max(__mMinCapacity, pActualCount + aAllocGrowth);
		}
		
		/// <summary>
		/// Set packet from Stream object.
		/// </summary>
		/// <param name="pStream">Stream object to read into packet.</param>
		private void __SetStream(Stream pStream)
		{
			// Rejects an unreadable stream before any bytes are read.
			if (pStream.CanRead == false)
			{
				throw(new ArgumentException("[SetStream]", "!pStream.CanRead"));
			}
			
			using (MemoryStream aMemoryStream = new MemoryStream()) 
			{
				int aReadActualBytes = 0;
				// Loops until Stream.Read returns 0. A read may return fewer than 1024 bytes, and
				// only the returned count is copied and added to the write offset.
				do
				{
					byte[] aReadBytes = new byte[1024];
					aReadActualBytes = pStream.Read(aReadBytes, 0, 1024);
					
					aMemoryStream.Write(aReadBytes, 0, aReadActualBytes);
					__mWriteOffset += aReadActualBytes;
				}
				while(pStream.CanRead && 0 < aReadActualBytes);
				
				// ToArray yields an array sized exactly to the data, so AllocCount equals
				// WriteLength and the next write triggers growth.
				__mArray = aMemoryStream.ToArray();
			}
		}

		/// <summary>
		/// Set packet from byte array.
		/// </summary>
		/// <param name="pBytes">Byte array to read into packet.</param>
		private void __SetBytes(byte[] pBytes)
		{
			__mArray = pBytes;
			__mWriteOffset = pBytes.Length;
		}
		
		/// <summary>
		/// Test whether a peek can be made into the packet buffer.
		/// </summary>
		/// <param name="pOffset">Offset to test.</param>
		/// <param name="pCount">Count to test.</param>
		/// <returns>Boolean indicating peek test passed or failed.</returns>
		private bool __CanPeek(int pOffset, int pCount)
		{
			// Unlike __CanRead and __CanWrite, a count below 1 throws here, so Peek with an
			// explicit count of 0 raises ArgumentException.
			if (pCount < 1) 
			{
				throw new ArgumentException("[CanPeek]", "pCount < 1");
			}
			
			// Ensure buffer is not null
			if (__mArray == null)
			{
				return false;
			}
			
			// Checks against WriteLength, so only written bytes can be peeked. For example,
			// WriteLength 10, offset 8 and count 4 give 10 - 8 = 2 < 4, which fails. The
			// subtraction form cannot overflow for a large pCount.
			if (pOffset < 0 || WriteLength - pOffset < pCount)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Test whether a read can be made from the packet buffer.
		/// </summary>
		/// <param name="pCount">Count to test.</param>
		/// <returns>Boolean indicating read test passed or failed.</returns>
		private bool __CanRead(int pCount)
		{
			// A count below 1 is refused without throwing; the array Read overloads handle a count
			// of 0 before calling this.
			if (pCount < 1) 
			{
				return false;
			}
			
			// Ensure buffer is not null
			if (__mArray == null)
			{
				return false;
			}

			// Only the bytes between the read offset and the write offset count as available.
			if (WriteLength - ReadOffset < pCount)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Test whether a write can be made to the packet buffer.
		/// </summary>
		/// <param name="pCount">Count to test.</param>
		/// <returns>Boolean indicating write test passed or failed.</returns>
		private bool __CanWrite(int pCount)
		{
			// Besides checking, this method makes room for the write. It returns true whenever the
			// count is positive and the buffer exists.
			if (pCount < 1) 
			{
				return false;
			}
			
			// Ensure buffer is not null
			if (__mArray == null)
			{
				return false;
			}

			// When the write would pass the end of the buffer, a larger array sized by
			// __GetRecommendedCapacity replaces it. Only the first WriteOffset bytes are copied,
			// so anything past the write offset is not carried over.
			if (AllocCount < WriteOffset + pCount)
			{
		        int aNewSize = WriteOffset + pCount;
				aNewSize = __GetRecommendedCapacity(aNewSize);
				
				// create new buffer and copy bytes to it.
				byte[] aData = NewArray(aNewSize);
				Array.Copy(__mArray, aData, WriteOffset);
				
				// set new buffer
				__mArray = aData;
			}
	
			return true;
		}
		
		/// <summary>
		/// Peek overloads decode at pOffset and leave both offsets untouched. Most return false,
		/// with a zero or empty out value, when the value's bytes reach past WriteLength.
		/// </summary>
		public bool Peek(int pOffset, out ushort pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 2)) { return false; }
						
			pOutValue = BitConverter.ToUInt16(__mArray, pOffset);

			return true;
		}
		
		public bool Peek(int pOffset, out bool pOutValue)
		{
			if (!__CanPeek(pOffset, 1)) 
			{ 
				pOutValue = false;
				return false; 
			}
						
			// BitConverter.ToBoolean treats any nonzero byte as true.
			pOutValue = BitConverter.ToBoolean(__mArray, pOffset);

			return true;
		}
		
		public bool Peek(int pOffset, out sbyte pOutValue)
		{           
			if (!__CanPeek(pOffset, 1)) 
			{ 
				pOutValue = 0;
				return false; 
			}
			
			// The cast keeps the bit pattern, so a stored 255 comes back as -1.
			pOutValue = (sbyte)__mArray[pOffset];

			return true;
		}
		
		public bool Peek(int pOffset, out byte pOutValue)
		{
			if (!__CanPeek(pOffset, 1)) 
			{ 
				pOutValue = 0;
				return false; 
			}
			
			pOutValue = __mArray[pOffset];

			return true;
		}
		
		public bool Peek(int pOffset, out char pOutValue)
		{
			if (!__CanPeek(pOffset, 2)) 
			{ 
				pOutValue = '\0';
				return false; 
			}
	
			// A char occupies two bytes in platform order, matching Write(char).
			pOutValue = BitConverter.ToChar(__mArray, pOffset);

			return true;
		}
		
		public bool Peek(int pOffset, out byte[] pOutValue)
		{
			int aCount;
			// The four-byte count sits at pOffset and the data begins four bytes later.
			Peek(pOffset, out aCount);
			pOffset += 4;

			pOutValue = new byte[0];
			// A count of 0 returns an empty array with true without checking any further bytes.
			if (aCount == 0) { return true; }
			if (!__CanPeek(pOffset, 1*aCount)) 
			{ 
				return false; 
			}
			pOutValue = new byte[aCount];
			Array.ConstrainedCopy(__mArray, pOffset, pOutValue, 0, aCount);

			return true;
		}
		
		/// <summary>
		/// Takes the length from pCount instead of a prefix, for data stored without one; pCount
		/// must be at least 1 or __CanPeek throws.
		/// </summary>
		public bool Peek(int pOffset, out byte[] pOutValue, int pCount)
		{
			pOutValue = new byte[0];
			if (!__CanPeek(pOffset, 1*pCount)) 
			{ 
				return false; 
			}
			pOutValue = new byte[pCount];
			Array.ConstrainedCopy(__mArray, pOffset, pOutValue, 0, pCount);

			return true;
		}
	
		public bool Peek(int pOffset, out char[] pOutValue)
		{
			int aCount;
			Peek(pOffset, out aCount);
			pOffset += 4;

			pOutValue = new char[0];
			if (aCount == 0) { return true; }
			// The prefix counts characters, so 2*aCount bytes are checked and copied; a count of 3
			// needs 6 bytes after the prefix.
			if (!__CanPeek(pOffset, 2*aCount)) 
			{ 
				return false; 
			}
			pOutValue = new char[aCount];
			// Buffer.BlockCopy copies raw bytes into the char array, so each char is rebuilt from
			// two bytes in platform order.
			Buffer.BlockCopy(__mArray, pOffset, pOutValue, 0, 2*aCount);

			return true;
		}
		
		public bool Peek(int pOffset, out char[] pOutValue, int pCount)
		{
			pOutValue = new char[0];
			if (!__CanPeek(pOffset, 2*pCount)) 
			{ 
				return false; 
			}
			pOutValue = new char[pCount];
			Buffer.BlockCopy(__mArray, pOffset, pOutValue, 0, 2*pCount);

			return true;
		}
		
		public bool Peek(int pOffset, out double pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 8)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToDouble(__mArray, pOffset);

			return true;
		}

		public bool Peek(int pOffset, out short pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 2)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToInt16(__mArray, pOffset);

			return true;
		}
		
		public bool Peek(int pOffset, out int pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 4)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToInt32(__mArray, pOffset);
		   
			return true;
		}
		
		public bool Peek(int pOffset, out long pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 8)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToInt64(__mArray, pOffset);

			return true;
		}
		
		public bool Peek(int pOffset, out float pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 4)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToSingle(__mArray, pOffset);
			
			return true;
		}
		
		public bool Peek(int pOffset, out string pOutValue)
		{
			int aCount;
			Peek(pOffset, out aCount);
			pOffset += 4;

			// A negative prefix throws ArgumentException instead of returning false.
			if (aCount < 0) 
			{
				throw(new ArgumentException("[Peek]", "aCount < 0"));
			}

			// A zero count skips the bounds check and decodes zero bytes. The prefix counts bytes
			// of encoded text, not characters.
			if (0 < aCount && !__CanPeek(pOffset, aCount))
			{
				pOutValue = string.Empty;
				return false;
			}
						
			pOutValue = UtilString.ByteToString(__mArray, pOffset, aCount);
			return true;
		}

		public bool Peek(int pOffset, out uint pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 4)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToUInt32(__mArray, pOffset);
		   
			return true;
		}
		
		public bool Peek(int pOffset, out ulong pOutValue)
		{
			pOutValue = 0;
			if (!__CanPeek(pOffset, 8)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToUInt64(__mArray, pOffset);
		
			return true;
		}

		/// <summary>
		/// Each fixed-size Read checks __CanRead for the value's size, decodes at the read offset
		/// and advances it by that size. On failure the offset is unchanged and the out value is
		/// zero.
		/// </summary>
		public bool Read(out ushort pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(2)) { return false; }
						
			pOutValue = BitConverter.ToUInt16(__mArray, __mReadOffset);
		    __mReadOffset += 2;
			
		    return true;
		}
		
		public bool Read(out bool pOutValue)
		{
			if (!__CanRead(1)) 
			{ 
				pOutValue = false;
				return false; 
			}
						
			pOutValue = BitConverter.ToBoolean(__mArray, __mReadOffset);
		    __mReadOffset += 1;

			return true;
		}
		
		public bool Read(out sbyte pOutValue)
		{           
			if (!__CanRead(1)) 
			{ 
				pOutValue = 0;
				return false; 
			}
			
			pOutValue = (sbyte)__mArray[__mReadOffset];
		    __mReadOffset += 1;

			return true;
		}
		
		public bool Read(out byte pOutValue)
		{
			if (!__CanRead(1)) 
			{ 
				pOutValue = 0;
				return false; 
			}
			
			pOutValue = __mArray[__mReadOffset];
		    __mReadOffset += 1;

			return true;
		}
		
		public bool Read(out char pOutValue)
		{
			if (!__CanRead(2)) 
			{ 
				pOutValue = '\0';
				return false; 
			}
	
			pOutValue = BitConverter.ToChar(__mArray, __mReadOffset);
		    __mReadOffset += 2;
			
			return true;
		}
		
		public bool Read(out byte[] pOutValue)
		{
			int aCount;
			// The four-byte count is consumed before the data. If the payload is too short, false
			// is returned and the read offset stays just past the count.
			Read(out aCount);
			
			pOutValue = null;
			if (aCount == 0) 
			{
				pOutValue = new byte[0];
				return true;
			}

			pOutValue = new byte[0];
			if (!__CanRead(1*aCount)) 
			{ 
				return false; 
			}
			pOutValue = new byte[aCount];
			Array.ConstrainedCopy(__mArray, __mReadOffset, pOutValue, 0, aCount);
			__mReadOffset += 1*aCount;

			return true;
		}
		
		/// <summary>
		/// Reads exactly pCount bytes with no prefix. A pCount of 0 returns an empty array and
		/// true.
		/// </summary>
		public bool Read(out byte[] pOutValue, int pCount)
		{
			pOutValue = null;
			if (pCount == 0)
			{
				pOutValue = new byte[0];
				return true;
			}

			pOutValue = new byte[0];
			if (!__CanRead(1*pCount)) 
			{ 
				return false; 
			}
			pOutValue = new byte[pCount];
			Array.ConstrainedCopy(__mArray, __mReadOffset, pOutValue, 0, pCount);
			__mReadOffset += 1*pCount;

			return true;
		}
	
		public bool Read(out char[] pOutValue)
		{
			int aCount;
			Read(out aCount);

			pOutValue = null;
			if (aCount == 0) 
			{
				pOutValue = new char[0];
				return true;
			}

			pOutValue = new char[0];
			// The count is in characters, so 2*aCount bytes must remain; 5 chars need 10 bytes.
			if (!__CanRead(2*aCount)) 
			{ 
				return false; 
			}
			pOutValue = new char[aCount];
			Buffer.BlockCopy(__mArray, __mReadOffset, pOutValue, 0, 2*aCount);
			__mReadOffset += 2*aCount;

			return true;
		}
		
		public bool Read(out char[] pOutValue, int pCount)
		{
			pOutValue = null;
			if (pCount == 0)
			{
				pOutValue = new char[0];
				return true;
			}
			
			pOutValue = new char[0];
			if (!__CanRead(2*pCount)) 
			{ 
				return false; 
			}
			pOutValue = new char[pCount];
			Buffer.BlockCopy(__mArray, __mReadOffset, pOutValue, 0, 2*pCount);
			__mReadOffset += 2*pCount;

			return true;
		}
		
		public bool Read(out double pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(8)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToDouble(__mArray, __mReadOffset);
		    __mReadOffset += 8;

			return true;
		}

		public bool Read(out short pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(2)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToInt16(__mArray, __mReadOffset);
		    __mReadOffset += 2;

			return true;
	    }
		
		public bool Read(out int pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(4)) 
			{ 
				return false; 
			}
			
			// This four-byte decode is also how every array and string count prefix is consumed.
			pOutValue = BitConverter.ToInt32(__mArray, __mReadOffset);
		    __mReadOffset += 4;
		   
			return true;
		}
		
		public bool Read(out long pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(8)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToInt64(__mArray, __mReadOffset);
		    __mReadOffset += 8;

			return true;
		}
		
		public bool Read(out float pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(4)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToSingle(__mArray, __mReadOffset);
		    __mReadOffset += 4;

			return true;
		}
		
		public bool Read(out string pOutValue)
		{
			pOutValue = string.Empty;
			int aCount;
			// The count is the byte length written by Write(string). A negative value throws, and
			// zero returns string.Empty with true.
			Read(out aCount);
			if (aCount < 0) 
			{
				throw(new ArgumentException("String buffer 255 overflow", "aCount < 0"));
			}
			
			if (aCount == 0) { return true; }
			// If fewer than aCount bytes remain, false is returned with pOutValue still
			// string.Empty and the read offset already past the count.
			if (!__CanRead(aCount)) { return false; }
			{
				pOutValue = UtilString.ByteToString(__mArray, __mReadOffset, aCount);
	    		__mReadOffset += aCount;
			}
			return true;
		}

		public bool Read(out uint pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(4)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToUInt32(__mArray, __mReadOffset);
		    __mReadOffset += 4;
		   
			return true;
		}
		
		public bool Read(out ulong pOutValue)
		{
			pOutValue = 0;
			if (!__CanRead(8)) 
			{ 
				return false; 
			}
			
			pOutValue = BitConverter.ToUInt64(__mArray, __mReadOffset);
		    __mReadOffset += 8;

			return true;
		}

		/// <summary>
		/// Each scalar Write converts the value with BitConverter, or wraps the byte, and lets
		/// __CanWrite grow the buffer. It then copies aCount bytes at the write offset and advances
		/// it. When __CanWrite fails, as after disposal, nothing is written and no error is
		/// reported.
		/// </summary>
		public void Write(bool pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 1;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
			return;
	    }

		public void Write(char pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 2;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(byte pValue)
	    {
	        byte[] aData = new byte[] {pValue};
	        int aCount = 1;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(sbyte pValue)
		{
			// The cast keeps the bit pattern, so -1 is stored as 255 and Read(out sbyte) restores
			// -1.
			byte[] aData = new byte[] {(byte)pValue};
	        int aCount = 1;
			
			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
		}

		public void Write(double pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 8;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(float pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 4;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }

		public void Write(int pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 4;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }

		public void Write(uint pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 4;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(long pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 8;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(ulong pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 8;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }

		public void Write(short pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 2;

			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }

		public void Write(ushort pValue)
	    {
	        byte[] aData = BitConverter.GetBytes(pValue);
	        int aCount = 2;
			
			if (!__CanWrite(aCount)) { return; }
	        Array.Copy(aData, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(byte[] pValue)
	    {
			int aCount = 0;
			if (pValue != null)
			{
                aCount = pValue.Length;
			}
			// The count prefix goes first, then the bytes. A null array writes only a 0 prefix,
			// because __CanWrite(0) returns false and the copy is skipped.
			Write(aCount);
			
	        if (!__CanWrite(aCount)) { return; }
	        Array.Copy(pValue, 0, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(byte[] pValue, int count)
	    {
			Write(pValue, 0, count);
		}
		
		public void Write(byte[] pValue, int pOffset, int count)
		{
            // A null array, or a count larger than the array, writes nothing, not even the prefix.
            // Copying also needs pOffset plus count to fit inside pValue for Array.Copy to
            // succeed.
            if (pValue == null || pValue.Length < count)
			{
				return;
			}
			
			int aCount = 1*count;
			Write(aCount);

	        if (!__CanWrite(aCount)) { return; }
	        Array.Copy(pValue, pOffset, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }

		public void Write(char[] pValue)
	    {
			int aCount = 0;
			if (pValue != null)
			{
                aCount = pValue.Length;
			}
			Write(aCount);
			
	        // The prefix is the character count, and 2*aCount raw bytes follow, copied by
	        // Buffer.BlockCopy.
	        if (!__CanWrite(2*aCount)) { return; }
	        Buffer.BlockCopy(pValue, 0, __mArray, WriteOffset, 2*aCount);
	        WriteOffset += 2*aCount;	
		}
		
		public void Write(char[] pValue, int pCount)
		{
			Write(pValue, 0, pCount);
		}
		
		public void Write(char[] pValue, int pOffset, int count)
		{
            if (pValue == null || pValue.Length < count)
			{
				return;
			}
			
            int aCount = 2 * count;
			Write(count);
			
	        if (!__CanWrite(aCount)) { return; }
	        // pOffset is in characters, hence the doubling to get Buffer.BlockCopy's byte offset;
	        // the prefix written above is the character count.
	        Buffer.BlockCopy(pValue, 2*pOffset, __mArray, WriteOffset, aCount);
	        WriteOffset += aCount;
	    }
		
		public void Write(string pValue)
		{
			// Null and empty strings both write a single 0 prefix, which Read(out string) returns
			// as string.Empty.
			if (pValue == null || pValue.Length == 0)
			{
				Write(0);
				return;
			}

			byte[] aBytes = UtilString.StringToByte(pValue);
			// The text is encoded by UtilString.StringToByte and written with its byte length as
			// the prefix, so readers get a byte count, not a character count.
			Write(aBytes, aBytes.Length);
	    }
		
		public void Write(DateTime pValue)
		{
			// Stored as the 8-byte Ticks value; the DateTime's Kind is not written.
			Write(pValue.Ticks);
		}
	}
}
