// RSA (OAEP-SHA1), handed on to System.Security.Cryptography; the key is a PEM private key; data longer than one block is sealed block by block.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Api
{
	public static class CryptoRsa
	{
		private static RSA __Create(string pKey)
		{
			RSA aRsa = RSA.Create();
			aRsa.ImportFromPem(pKey);
			return aRsa;
		}

		public static byte[] Encrypt(byte[] pData, int pOffset, int pCount, string pKey)
		{
			using (RSA aRsa = __Create(pKey))
			{
				// OAEP with SHA-1 takes up 42 bytes of each block (twice the 20-byte hash plus 2),
				// so a 2048-bit key seals 214 bytes per block.
				return __Blocks(pData, pOffset, pCount, aRsa.KeySize / 8 - 42, aBlock => aRsa.Encrypt(aBlock, RSAEncryptionPadding.OaepSHA1));
			}
		}

		public static byte[] Decrypt(byte[] pData, string pKey)
		{
			using (RSA aRsa = __Create(pKey))
			{
				// Ciphertext is cut into whole key-size blocks, 256 bytes for a 2048-bit key.
				return __Blocks(pData, 0, pData.Length, aRsa.KeySize / 8, aBlock => aRsa.Decrypt(aBlock, RSAEncryptionPadding.OaepSHA1));
			}
		}

		/// <summary>
		/// Each block is transformed separately and the outputs are concatenated; the last block
		/// may be shorter than the others.
		/// </summary>
		private static byte[] __Blocks(byte[] pData, int pOffset, int pCount, int pBlockSize, Func<byte[], byte[]> pApply)
		{
			MemoryStream aOut = new MemoryStream();
			for (int i = 0; i < pCount; i += pBlockSize)
			{
				byte[] aBlock = new byte[Math.Min(pBlockSize, pCount - i)];
				Array.Copy(pData, pOffset + i, aBlock, 0, aBlock.Length);
				byte[] aDone = pApply(aBlock);
				aOut.Write(aDone, 0, aDone.Length);
			}
			return aOut.ToArray();
		}
	}
}
