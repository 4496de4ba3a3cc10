// AES-256-CBC with PKCS#7 padding, handed on to System.Security.Cryptography; key = SHA-256 of the key string, IV = MD5 of the IV string.
using System.Security.Cryptography;
using System.Text;

namespace Api
{
	public static class CryptoAes
	{
		private static Aes __Create(string pKey, string pIV)
		{
			Aes aAes = Aes.Create();
			aAes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(pKey ?? string.Empty));
			aAes.IV = MD5.HashData(Encoding.UTF8.GetBytes(pIV ?? string.Empty));
			return aAes;
		}

		public static byte[] Encrypt(byte[] pData, int pOffset, int pCount, string pKey, string pIV)
		{
			using (Aes aAes = __Create(pKey, pIV))
			{
				return aAes.EncryptCbc(new System.ReadOnlySpan<byte>(pData, pOffset, pCount), aAes.IV);
			}
		}

		public static byte[] Decrypt(byte[] pData, int pOffset, int pCount, string pKey, string pIV)
		{
			using (Aes aAes = __Create(pKey, pIV))
			{
				return aAes.DecryptCbc(new System.ReadOnlySpan<byte>(pData, pOffset, pCount), aAes.IV);
			}
		}
	}
}
