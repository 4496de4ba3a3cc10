// The client's RMI host: packs (compress + crypto) what senders send over its TcpClient, unpacks what arrives and hands it to the receivers in Poll (on the caller's thread).
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Api
{
	public class RmiHost : RmiHostImpl, ITcpClinetEvetSink
	{
		public const string DefaultKey = "rmi-host-key";

		private readonly ECryptoType __mCryptoType;
		private readonly string __mKey;
		private readonly TcpClient __mClient;
		private readonly List<Message> __mPending = new List<Message>();
		private readonly ConcurrentQueue<KeyValuePair<IRmiContext, Message>> __mRecvQueue = new ConcurrentQueue<KeyValuePair<IRmiContext, Message>>();
		private bool __mConnecting;

		public RmiHost(ECryptoType pCryptoType, string pKey)
		{
			__mCryptoType = pCryptoType;
			__mKey = pKey;
			__mClient = new TcpClient(this);
		}

		public TcpClient Client
		{
			get { return __mClient; }
		}

		public bool Connect(string pHost, int pPort)
		{
			lock (__mPending)
			{
				if (__mConnecting || __mClient.IsConnect()) { return true; }
				// The connect may finish (OnConnect) before Connect returns: mark it pending first.
				__mConnecting = true;
				if (!__mClient.Connect(pHost, pPort)) { __mConnecting = false; return false; }
				return true;
			}
		}

		public override Message Alloc()
		{
			return new Message();
		}

		public override void Free(Message pMessage)
		{
			pMessage.Dispose();
		}

		public override void Send(IRmiContext pContext, Message pMessage)
		{
			Message aPacked;
			Packing(__mCryptoType, __mKey, pMessage, out aPacked);
			TcpCore aConnection = (pContext as TcpCore) ?? __mClient;
			lock (__mPending)
			{
				if (aConnection == __mClient && __mConnecting) { __mPending.Add(aPacked); return; }
			}
			aConnection.Send(aPacked);
		}

		public void Receive(IRmiContext pContext, Message pPacked)
		{
			Message aMessage;
			try { UnPacking(__mKey, pPacked, out aMessage); }
			catch (System.Exception) { return; }
			__mRecvQueue.Enqueue(new KeyValuePair<IRmiContext, Message>(pContext, aMessage));
		}

		public int Poll()
		{
			int aCount = 0;
			KeyValuePair<IRmiContext, Message> aItem;
			while (__mRecvQueue.TryDequeue(out aItem))
			{
				foreach (IRmiRecv aRecv in _mRecvList.ToArray())
				{
					aItem.Value.ReadOffset = 0;
					if (aRecv.Process(aItem.Key, aItem.Value)) { break; }
				}
				Free(aItem.Value);
				aCount++;
			}
			return aCount;
		}

		public void OnConnect(bool pSuccess)
		{
			lock (__mPending)
			{
				__mConnecting = false;
				foreach (Message aPacked in __mPending)
				{
					if (pSuccess) { __mClient.Send(aPacked); }
				}
				__mPending.Clear();
			}
		}

		public void OnDisconnect()
		{
		}

		public void OnProcess(Queue<Message> pMessageQueue)
		{
			foreach (Message aPacked in pMessageQueue)
			{
				Receive(__mClient, aPacked);
			}
		}
	}
}
