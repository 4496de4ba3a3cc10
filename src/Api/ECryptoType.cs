// How RmiHostImpl.PacketEncrypt seals a packet (Res is RSA, spelt as its callers spell it).
namespace Api
{
	public enum ECryptoType : byte
	{
		None = 0,
		Xor = 1,
		Aes = 2,
		Res = 3,
	}
}
