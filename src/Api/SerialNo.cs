/*
 * Represents a 64-bit identifier packing a seconds timestamp into the upper 32 bits, followed by a
 * chunk byte, an object-type byte and a 16-bit counter. New identifiers come from process-wide
 * chunk, object-type and counter values; Init must set the chunk and object type before
 * NewSerialNo, or both stay zero. Equality, hashing and ordering all use the packed value alone.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading;

namespace Api
{
	/// <summary>
	/// Each instance keeps both the packed value and its unpacked fields, and every constructor
	/// fills both so they agree.
	/// </summary>
	[Serializable()]
	public struct SerialNo : IComparable<SerialNo>, IEquatable<SerialNo>
	{
		/////////////////////////////////////////////////////////////
		// [ 63     ~ 0      bit]	 [serial  No] 

        // [ 63     ~ 32     bit] [Append Time]
		// [ 31     ~ 24     bit] [ChunkID] 
		// [ 23     ~ 16     bit] [ObjectType] 
		// [ 15     ~ 0      bit] [Increment]
		/////////////////////////////////////////////////////////////
        
        private static SerialNo __mEmptyInstance;
		/// <summary>
		/// Process-wide defaults for new serials, set by Init and read by NewSerialNo.
		/// </summary>
		private static byte     __mStaticChunk;
		private static byte     __mStaticObject;
		/// <summary>
		/// Shared counter advanced atomically; only its low 16 bits reach a serial.
		/// </summary>
		private static int 		__mStaticIncrement;

		private long __mValue;
		private int  __mTimeStamp;
		private byte __mChunkID;
		private byte __mObjectType;
		private ushort __mIncrement;

		public static long mNull;
        
		
		/// <summary>
        /// Sets this instance of serial no to the specified value.
        /// </summary>
        /// <param name='pValue'> </param>
        public SerialNo(long pValue)
        {
            // Splits the value into its fields so the properties agree with Value.
            Unpack(pValue, out __mTimeStamp, out __mChunkID, out __mObjectType, out __mIncrement);
            __mValue = pValue;
        }
		
		/// <summary>
        /// Sets this instance of serial no to the specified datetime value.
        /// </summary>
        /// <param name='pTimestamp'> </param>
		/// <param name='pChunkID'> </param>
		/// <param name='pIncrement'> </param>
        public SerialNo(DateTime pTimestamp, byte pChunkID, byte pObjectType, ushort pIncrement) : this(UtilTime.TimeToSeconds(pTimestamp), pChunkID, pObjectType, pIncrement)
		{
        }
		
		/// <summary>
        /// Sets this instance of serial no to the specified timestamp value.
        /// </summary>
        /// <param name='pTimestamp'> </param>
		/// <param name='pChunkID'> </param>
		/// <param name='pIncrement'> </param>
        public SerialNo(int pTimestamp, byte pChunkID, byte pObjectType, ushort pIncrement)
        {
			__mTimeStamp  = pTimestamp;
			__mChunkID    = pChunkID;
			__mObjectType = pObjectType;
			__mIncrement  = pIncrement;
			
            __mValue = Pack(pTimestamp, pChunkID, pObjectType, pIncrement);
        }

		public long Value
		{
			get {return __mValue;}
		}
		
		public static SerialNo Empty
		{
            // Empty is the default struct, with every field zero and Value 0.
            get { return __mEmptyInstance; }
        }

		public int Timestamp
		{
            get { return __mTimeStamp; }
        }

		public byte ChunkID
		{
            get { return __mChunkID; }
        }

		public byte ObjectType
		{
            get { return __mObjectType; }
        }

		public ushort Increment
		{
            get { return __mIncrement; }
        }

        public int CompareTo(SerialNo pSerialNo)
        {
            // Comparing the signed packed values orders by timestamp first, since it occupies the
            // top bits, then by chunk, object type and counter.
            return __mValue.CompareTo(pSerialNo.Value);
        }

        public bool Equals(SerialNo pSerialNo)
        {
            return __mValue == pSerialNo.Value;
        }

        public override bool Equals(object pObject)
        {
            if (!(pObject is SerialNo)) { return false; }
            return Equals((SerialNo) pObject);
        }

        public override int GetHashCode()
        {
            return __mValue.GetHashCode();
        }

        public static void Init(ushort pMultiID)
		{
			// The high byte becomes the chunk and the low byte the object type, so 0x0102 gives
			// chunk 1 and object type 2.
			__mStaticChunk  = (byte)(pMultiID >> 8);
			__mStaticObject = (byte)pMultiID;
		}
		
		public static void Init(byte pChunkID, byte pObjectType)
		{
			__mStaticChunk  = pChunkID;
			__mStaticObject = pObjectType;
		}
		
		public static SerialNo NewSerialNo()
		{
			return NewSerialNo(UtilTime.TimeToSeconds(DateTime.UtcNow));
		}
		
		public static SerialNo NewSerialNo(int pTimeStamp)
		{
			// Interlocked.Increment gives concurrent callers distinct counter values, starting at
			// 1. Masking with 0xffff wraps 65535 to 0, so more than 65536 serials sharing a
			// timestamp, chunk and object type repeat.
			int aUnique = Interlocked.Increment(ref __mStaticIncrement) & 0xffff;
			return new SerialNo(pTimeStamp, __mStaticChunk, __mStaticObject, (ushort)aUnique);
		}
		
		public static long NewSerialValue()
		{
			return NewSerialNo().Value;
		}
		
		public static SerialNo Parse(string pString)
		{
		    // Expects the decimal form of Value; Convert.ToInt64 throws FormatException for
		    // non-numeric text.
		    return new SerialNo(Convert.ToInt64(pString));
		}
		
		public static long Pack(int pTimeStamp, byte pChunkID, byte pObject, ushort pIncrement)
        {
			long aTimeStamp = pTimeStamp;
            // For example, Pack(1, 2, 3, 4) = 4294967296 + 33554432 + 196608 + 4 = 4328718340. The
            // shifted fields do not overlap, so Unpack recovers each one.
            return (aTimeStamp << 32) + ((long)pChunkID << 24) + (pObject << 16) + pIncrement;
        }

        public static void Unpack(long pSerialNo, out int pTimeStamp, out byte pChunkID, out byte pObjectType, out ushort pIncrement)
        {
			// The casts keep only the low bits of each shift, reversing Pack. A negative timestamp
			// comes back negative because the top 32 bits hold it as a signed int.
			pTimeStamp  = (int)  (pSerialNo >> 32);
			pChunkID    = (byte) (pSerialNo >> 24);
			pObjectType = (byte) (pSerialNo >> 16);
			pIncrement  = (ushort)(pSerialNo);
        }
		
		public static DateTime ToDateTime(long pSerialNo)
        {
            // Uses only the timestamp field and drops the others.
            int aSeconds = (int)(pSerialNo >> 32);
			return UtilTime.IntToTime(aSeconds);
        }
		
		public static byte ToChunk(long pSerialNo)
        {
            return (byte)(pSerialNo >> 24);
        }

		public static byte ToObject(long pSerialNo)
        {
            return (byte)(pSerialNo >> 16);
        }
		
        public static ushort ToIncrement(long pSerialNo)
        {
            return (ushort)(pSerialNo);
        }

        public static bool operator <(SerialNo lhs, SerialNo rhs)
        {
            return lhs.CompareTo(rhs) < 0;
        }

        public static bool operator <=(SerialNo lhs, SerialNo rhs)
        {
            return lhs.CompareTo(rhs) <= 0;
        }

        public static bool operator >(SerialNo lhs, SerialNo rhs)
        {
            return lhs.CompareTo(rhs) > 0;
        }

        public static bool operator >=(SerialNo lhs, SerialNo rhs)
        {
            return lhs.CompareTo(rhs) >= 0;
        }

        public static bool operator ==(SerialNo lhs, SerialNo rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(SerialNo lhs, SerialNo rhs)
        {
            return !(lhs == rhs);
        }
	}
}
