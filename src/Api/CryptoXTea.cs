// XTEA (64-bit blocks, 128-bit key, 32 rounds) with PKCS#7-style padding to whole blocks.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Api
{
	public static class CryptoXTea
	{
		private const uint DELTA = 0x9E3779B9;
		private const int ROUNDS = 32;

		public static uint[] MakeKey(string pKey)
		{
			byte[] aHash = MD5.HashData(Encoding.UTF8.GetBytes(pKey ?? string.Empty));
			uint[] aKey = new uint[4];
			// The 16-byte MD5 digest is read as four uints in BitConverter's byte order.
			for (int i = 0; i < 4; i++) { aKey[i] = BitConverter.ToUInt32(aHash, i * 4); }
			return aKey;
		}

		public static byte[] Encrypt(byte[] pData, int pOffset, int pCount, uint[] pKey)
		{
			// The padding is always 1 to 8 bytes, and every pad byte holds the pad count: 13 bytes
			// get 3 bytes of padding (16 in total), and 16 bytes get a full extra block of 8 (24).
			int aPad = 8 - pCount % 8;
			byte[] aOut = new byte[pCount + aPad];
			Array.Copy(pData, pOffset, aOut, 0, pCount);
			for (int i = pCount; i < aOut.Length; i++) { aOut[i] = (byte)aPad; }
			for (int i = 0; i < aOut.Length; i += 8)
			{
				uint v0 = BitConverter.ToUInt32(aOut, i), v1 = BitConverter.ToUInt32(aOut, i + 4), sum = 0;
				for (int r = 0; r < ROUNDS; r++)
				{
					// Both halves of the block are mixed in turn; the key word is picked from the
					// low bits of sum for v0 and from bits 11 and 12 for v1.
					v0 += (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (sum + pKey[sum & 3]);
					sum += DELTA;
					v1 += (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (sum + pKey[(sum >> 11) & 3]);
				}
				BitConverter.TryWriteBytes(new Span<byte>(aOut, i, 4), v0);
				BitConverter.TryWriteBytes(new Span<byte>(aOut, i + 4, 4), v1);
			}
			return aOut;
		}

		public static byte[] Decrypt(byte[] pData, int pCount, uint[] pKey)
		{
			if (pCount == 0 || pCount % 8 != 0) { throw new CryptographicException("XTEA: length is not a whole number of blocks"); }
			byte[] aOut = new byte[pCount];
			for (int i = 0; i < pCount; i += 8)
			{
				// Decryption starts from the sum that encryption ends with (DELTA times 32,
				// wrapped to 32 bits) and undoes the rounds in reverse order.
				uint v0 = BitConverter.ToUInt32(pData, i), v1 = BitConverter.ToUInt32(pData, i + 4), sum = unchecked(DELTA * ROUNDS);
				for (int r = 0; r < ROUNDS; r++)
				{
					v1 -= (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (sum + pKey[(sum >> 11) & 3]);
					sum -= DELTA;
					v0 -= (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (sum + pKey[sum & 3]);
				}
				BitConverter.TryWriteBytes(new Span<byte>(aOut, i, 4), v0);
				BitConverter.TryWriteBytes(new Span<byte>(aOut, i + 4, 4), v1);
			}
			// The last decrypted byte gives the pad count; a value outside 1 to 8 means a wrong
			// key or damaged data.
			int aPad = aOut[pCount - 1];
			if (aPad < 1 || aPad > 8) { throw new CryptographicException("XTEA: bad padding"); }
			Array.Resize(ref aOut, pCount - aPad);
			return aOut;
		}
	}
}
