/*
 * Serves as the abstract base for a host that keeps lists of attached send and receive endpoints,
 * leaving message allocation, release and transmission to subclasses. Its static helpers turn a
 * Message into a wire form and back. Packing compresses and then encrypts, and UnPacking decrypts
 * and then decompresses, so the two stages run in mirror order. Each stage writes a one-byte
 * marker followed by a length-prefixed payload, and the reverse stage reads that marker to choose
 * how to restore the bytes.
 */
using System.Collections.Generic;

/// <summary>
/// Api.
/// </summary>
namespace Api
{
	/// <summary>
	/// Rmi impl.
	/// </summary>
	public abstract class RmiHostImpl : IRmiHost
	{
		public const int HEADER_SIZE = 16;
		public static readonly ushort RES_END = 119;
		
		protected List<IRmiSend> _mSendList = new List<IRmiSend>();
		protected List<IRmiRecv> _mRecvList = new List<IRmiRecv>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Api.RmiHostImpl"/> class.
		/// </summary>
		protected RmiHostImpl()
		{
			
		}

		public void AttachSend(IRmiSend pSend)
		{
			// The endpoint's Core is set to this host before it is listed, so the endpoint can
			// reach the host. Attaching the same endpoint twice adds a second entry.
			pSend.Core = this;
			_mSendList.Add(pSend);
		}

		public void AttachRecv(IRmiRecv pRecv)
		{
			_mRecvList.Add(pRecv);
		}

		public void DetachSend(IRmiSend pSend)
		{
			// List.Remove drops only the first matching entry and does nothing if it is absent.
			_mSendList.Remove(pSend);
		}

		public void DetachRecv(IRmiRecv pRecv)
		{
			_mRecvList.Remove(pRecv);
		}

		public abstract Message Alloc();
		public abstract void Free(Message pMessage);
		public abstract void Send(IRmiContext pContext, Message pMessage);

        /// <summary>
        /// 패킹
        /// </summary>
        /// <param name="pCryptoType"></param>
        /// <param name="pKey"></param>
        /// <param name="pMessage"></param>
        /// <param name="pOutPackMessage"></param>
        public static void Packing(ECryptoType pCryptoType, string pKey, Message pMessage, out Message pOutPackMessage)
        {
            Message pkZlibSrc;
            // Both stage results are ignored. The output always holds a crypto-type byte, then the
            // length-prefixed result of encrypting the compression stage's bytes.
            PacketCompress(pMessage, out pkZlibSrc);
            PacketEncrypt(pCryptoType, pKey, pkZlibSrc, out pOutPackMessage); 
        }

        /// <summary>
        /// 언패킹
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pMessage"></param>
        /// <param name="pOutUnPackMessage"></param>
        public static void UnPacking(string pKey, Message pMessage, out Message pOutUnPackMessage)
        {
            Message pkXteaSrc;
            // pMessage must be positioned at its crypto-type byte, since both stages read from the
            // read offset.
            PacketDecrypt(pKey, pMessage, out pkXteaSrc);
            PacketUnCompress(pkXteaSrc, out pOutUnPackMessage);  
        }

        /// <summary>
        /// 패킷 압축
        /// </summary>
        /// <param name="pMessage"></param>
        /// <param name="pOutMessage"></param>
        /// <returns></returns>
        public static bool PacketCompress(Message pMessage, out Message pOutMessage)
        {  
            pOutMessage = new Message();  
            // Only messages longer than 50 bytes are tried.
            if(50 < pMessage.WriteLength)
            {
                //50바이트보다 작은 패킷은 압축 대상으로 판단하지 않는다.
                byte[] pkZlibSrc = ZlibWapper.Compress(pMessage.GetData(), 0,  pMessage.WriteLength);
                // Compressed output is kept only if its length plus 9 is below the original. For
                // example, 200 bytes compressing to 150 gives 159 < 200, so the output is flag 1,
                // a four-byte count and the 150 bytes; compressing to 195 gives 204, so the
                // original is kept.
                if(pkZlibSrc.Length  + 9  < pMessage.WriteLength)
                {
                    //압축후 Length + (byte[]인 Length byte)byte + 사용된 byte가 pMessage보다 작을 경우에만 
                    //압축
                    pOutMessage.Write((byte)1);
                    pOutMessage.Write(pkZlibSrc);
                    return true;
                } 
            }
            // In the fallback, flag 0 is followed by the raw bytes, still length-prefixed, so
            // PacketUnCompress reads both cases the same way.
            pOutMessage.Write((byte)0);
            pOutMessage.Write(pMessage.GetData(), pMessage.WriteLength);
            return false;
        }

        /// <summary>
        /// 패킷 압축해제
        /// </summary>
        /// <param name="pMessage"></param>
        /// <param name="pOutMessage"></param>
        public static void PacketUnCompress(Message pMessage, out Message pOutMessage)
        {
            byte blZipOn;
            // These reads advance pMessage's read offset. The resulting Message wraps its array
            // with WriteLength equal to the array length and both offsets at zero.
            pMessage.Read(out blZipOn);
            
            byte[] pPostBuffer;
            pMessage.Read(out pPostBuffer);

            if (blZipOn == 1)
            {
                byte[] pOrgBuffer = ZlibWapper.Uncompress(pPostBuffer, 0, pPostBuffer.Length);
                pOutMessage = new Message(pOrgBuffer);
            }
            else
            {
                pOutMessage = new Message(pPostBuffer);
            }
        }

        /// <summary>
        /// 패킷 암호화
        /// </summary>
        /// <param name="pCryptoType"></param>
        /// <param name="pKey"></param>
        /// <param name="pMessage"></param>
        /// <param name="pOutMessage"></param>
        public static bool PacketEncrypt(ECryptoType pCryptoType, string pKey, Message pMessage, out Message pOutMessage)
        {   
            byte[] pEncrypt = null;  
            pOutMessage = new Message();
            
            // The Xor case calls CryptoXTea with a key from CryptoXTea.MakeKey, Aes passes pKey as
            // both of its last two arguments, and Res calls CryptoRsa. Any other type leaves
            // pEncrypt null.
            switch(pCryptoType)
            {
            case ECryptoType.Xor:
                    pEncrypt = CryptoXTea.Encrypt(pMessage.GetData(), 0, pMessage.WriteLength, CryptoXTea.MakeKey(pKey));
                break;
            case ECryptoType.Aes:
                    pEncrypt = CryptoAes.Encrypt(pMessage.GetData(), 0, pMessage.WriteLength, pKey, pKey);
                break;
            case ECryptoType.Res:
                    pEncrypt = CryptoRsa.Encrypt(pMessage.GetData(), 0, pMessage.WriteLength, pKey);
                break;
            }

            // The type byte is written even when encryption is skipped, so PacketDecrypt always
            // finds one.
            pOutMessage.Write((byte)pCryptoType);
            if (pEncrypt != null)
            {
                pOutMessage.Write(pEncrypt);
                return true;
            }

            // Without an encrypted result, the plain bytes follow the type byte and false is
            // returned.
            pOutMessage.Write(pMessage.GetData(), pMessage.WriteLength);
            return false;
        }

        /// <summary>
        /// 패킷 암호화 해제
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pMessage"></param>
        /// <param name="pOutMessage"></param>
        public static bool PacketDecrypt(string pKey, Message pMessage, out Message pOutMessage)
        {   
            byte bCryptoType;     
            pMessage.Read(out bCryptoType);
            ECryptoType eCryptoType = (ECryptoType)bCryptoType;

           byte[] pEncrpBuffer;
           pMessage.Read(out pEncrpBuffer);
           byte[] pDecrypt = null;

            pOutMessage = null;
            // The algorithm is chosen by the stored type byte, not by a parameter.
            switch(eCryptoType)
            {
            case ECryptoType.Xor:
                    pDecrypt = CryptoXTea.Decrypt(pEncrpBuffer, pEncrpBuffer.Length, CryptoXTea.MakeKey(pKey));
                break;
            case ECryptoType.Aes:
                    pDecrypt = CryptoAes.Decrypt(pEncrpBuffer, 0, pEncrpBuffer.Length, pKey, pKey);
                break;
            case ECryptoType.Res:
                    pDecrypt = CryptoRsa.Decrypt(pEncrpBuffer, pKey);
                break;
            }
            if (pDecrypt != null)
            {
                pOutMessage = new Message(pDecrypt);
                return true;
            }
            // When no case applies or the result is null, the payload is passed through as read,
            // mirroring PacketEncrypt's plain fallback, and false is returned.
            pOutMessage = new Message(pEncrpBuffer);
            return false;
        }
    }
}
