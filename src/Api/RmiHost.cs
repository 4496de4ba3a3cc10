// The client's RMI host: packs (compress + crypto) what senders send over its TcpClient, unpacks what arrives and hands it to the receivers in Poll (on the caller's thread).
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Api
{
	public class RmiHost : RmiHostImpl, ITcpClinetEvetSink
	{
		private const string KEY = "rmi-host-key";

		private readonly TcpClient __mClient;
		/// <summary>
		/// Packed messages sent while a connect is in progress wait in this list, which also serves
		/// as the lock for __mConnecting.
		/// </summary>
		private readonly List<Message> __mPending = new List<Message>();
		/// <summary>
		/// Receive fills this queue and Poll drains it; being a concurrent queue, the two may run
		/// on different threads.
		/// </summary>
		private readonly ConcurrentQueue<KeyValuePair<IRmiContext, Message>> __mRecvQueue = new ConcurrentQueue<KeyValuePair<IRmiContext, Message>>();
		private bool __mConnecting;

		public RmiHost()
		{
			__mClient = new TcpClient(this);
		}

		public TcpClient Client
		{
			get { return __mClient; }
		}

		public void Connect(string pHost, int pPort)
		{
			lock (__mPending)
			{
				// A second Connect while one is in progress, or while connected, is ignored.
				if (__mConnecting || __mClient.IsConnect()) { return; }
				// The connect may finish (OnConnect) before Connect returns: mark it pending first.
				__mConnecting = true;
				__mClient.Connect(pHost, pPort);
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
			Packing(ECryptoType.Xor, KEY, pMessage, out aPacked);
			// A context that is not a TcpCore, or null, means the host's own client.
			TcpCore aConnection = (pContext as TcpCore) ?? __mClient;
			lock (__mPending)
			{
				// While the client is still connecting, the packed message is queued rather than
				// sent, and is flushed by OnConnect.
				if (aConnection == __mClient && __mConnecting) { __mPending.Add(aPacked); return; }
			}
			aConnection.Send(aPacked);
		}

		public void Receive(IRmiContext pContext, Message pPacked)
		{
			Message aMessage;
			// A packet that fails to unpack is dropped silently.
			try { UnPacking(KEY, pPacked, out aMessage); }
			catch (System.Exception) { return; }
			__mRecvQueue.Enqueue(new KeyValuePair<IRmiContext, Message>(pContext, aMessage));
		}

		public void Poll()
		{
			KeyValuePair<IRmiContext, Message> aItem;
			while (__mRecvQueue.TryDequeue(out aItem))
			{
				// A copy of the receiver list is iterated, and the first receiver that returns
				// true stops the search.
				foreach (IRmiRecv aRecv in _mRecvList.ToArray())
				{
					// The read offset is reset for each receiver, so every receiver reads the
					// message from its start.
					aItem.Value.ReadOffset = 0;
					if (aRecv.Process(aItem.Key, aItem.Value)) { break; }
				}
				// The message is freed after dispatch whether or not a receiver handled it.
				Free(aItem.Value);
			}
		}

		public void OnConnect(bool pSuccess)
		{
			lock (__mPending)
			{
				__mConnecting = false;
				// On success, the queued packets go out in the order they were sent; on failure,
				// they are discarded.
				if (pSuccess) { __mPending.ForEach(aPacked => __mClient.Send(aPacked)); }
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
