// Base of a TCP connection: frames sent messages with TCPHeader (length of header + body), cuts received bytes into Messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace Api
{
	public abstract class TcpCore : IRmiContext
	{
		/// <summary>
		/// The receive ring holds 128 KiB, so one frame (at most 65535 bytes) always fits.
		/// </summary>
		private const int RECV_BUFFER_SIZE = 1 << 17;

		protected Socket _mSocket;
		protected ETcpState _mState = ETcpState.Disconnected;
		protected CircularBufferStream _mRecvStream = new CircularBufferStream(RECV_BUFFER_SIZE);
		protected AsyncCallback _mRecvCallback;
		protected SocketError _mLastError = SocketError.Success;
		protected string _mLastErrorMsg;

		/// <summary>
		/// A header whose body has not fully arrived is kept here between receive callbacks.
		/// </summary>
		private TCPHeader __mHeader;
		private Queue<Message> __mRecvQueue = new Queue<Message>();
		/// <summary>
		/// This lock guards the socket sends, the state change in Disconnect and the
		/// received-message queue.
		/// </summary>
		private readonly object __mLock = new object();

		protected TcpCore()
		{
			_mRecvCallback = new AsyncCallback(__RecvCallback);
		}

		public SocketError LastError
		{
			get { return _mLastError; }
		}

		protected abstract void _OnDisconnect();
		protected abstract void _OnRecvEvent();

		public bool Send(Message pMessage)
		{
			// The header's length field covers the header plus the body, so a frame longer than
			// 65535 bytes or a socket that is not connected returns false.
			int aLength = TCPHeader.mSize + pMessage.WriteLength;
			if (_mState != ETcpState.Connected || ushort.MaxValue < aLength)
			{
				return false;
			}

			MemoryStream aFrame = new MemoryStream(aLength);
			TCPHeader aHeader = new TCPHeader();
			aHeader.mBodyLength = (ushort)aLength;
			aHeader.Write(aFrame);
			aFrame.Write(pMessage.GetData(), 0, pMessage.WriteLength);
			try
			{
				// The lock keeps frames from different threads from interleaving on the socket.
				lock (__mLock) { _mSocket.Send(aFrame.GetBuffer(), 0, aLength, SocketFlags.None); }
				return true;
			}
			catch (Exception aException) when (aException is SocketException || aException is ObjectDisposedException)
			{
				__OnError(aException);
				Disconnect();
				return false;
			}
		}

		public void Disconnect()
		{
			lock (__mLock)
			{
				// Only the first caller finds the connection Connected, so cleanup and
				// _OnDisconnect run once.
				if (_mState != ETcpState.Connected) { return; }
				_mState = ETcpState.Disconnected;
			}
			try { _mSocket.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
			_mSocket.Close();
			// A fresh buffer and a cleared partial header make sure a later connection does not
			// see leftover bytes.
			_mRecvStream = new CircularBufferStream(RECV_BUFFER_SIZE);
			__mHeader = null;
			_OnDisconnect();
		}

		public Queue<Message> MoveToRecvQueue()
		{
			lock (__mLock)
			{
				// The queue is swapped rather than copied: the caller owns every message queued so
				// far, and new messages go to the fresh queue.
				Queue<Message> aQueue = __mRecvQueue;
				__mRecvQueue = new Queue<Message>();
				return aQueue;
			}
		}

		private void __OnError(Exception pException)
		{
			SocketException aSocketException = pException as SocketException;
			// Errors that are not socket errors, such as a disposed socket, are recorded as
			// Shutdown.
			_mLastError = aSocketException != null ? aSocketException.SocketErrorCode : SocketError.Shutdown;
			_mLastErrorMsg = pException.Message;
		}

		private void __RecvCallback(IAsyncResult pResult)
		{
			Socket aSocket = (Socket)pResult.AsyncState;
			// The stream is read once, because Disconnect may replace the field while this
			// callback runs.
			CircularBufferStream aStream = _mRecvStream;
			try
			{
				int aCount = aSocket.EndReceive(pResult);
				// Receiving zero bytes means the peer closed the connection.
				if (aCount <= 0) { Disconnect(); return; }
				aStream.OnWrite(aCount);
				if (!__CutMessages(aStream)) { Disconnect(); return; }
				// Receiving is re-armed into the free part of the ring, which may be two segments.
				aSocket.BeginReceive(aStream.WritableSegments, SocketFlags.None, _mRecvCallback, aSocket);
			}
			catch (Exception aException) when (aException is SocketException || aException is ObjectDisposedException)
			{
				__OnError(aException);
				Disconnect();
			}
		}

		/// <summary>
		/// Cuts as many complete frames as are buffered. Example: a header saying 10 carries 10
		/// minus TCPHeader.mSize body bytes. Returns false only on a bad header.
		/// </summary>
		private bool __CutMessages(CircularBufferStream pStream)
		{
			bool aAny = false;
			while (true)
			{
				if (__mHeader == null)
				{
					TCPHeader aHeader = new TCPHeader();
					if (!aHeader.Read(pStream))
					{
						// A failed header read counts as a bad frame, dropping the connection,
						// when a full header's worth of bytes was already there; with fewer bytes
						// it just waits for more.
						if (TCPHeader.mSize <= pStream.Readable) { return false; }
						break;
					}
					__mHeader = aHeader;
				}

				int aBodyLength = __mHeader.mBodyLength - TCPHeader.mSize;
				// If the body is not complete yet, the header is kept and cutting resumes on the
				// next receive.
				if (pStream.Readable < aBodyLength) { break; }
				byte[] aBody = new byte[aBodyLength];
				pStream.Read(aBody, 0, aBodyLength);
				__mHeader = null;
				lock (__mLock) { __mRecvQueue.Enqueue(new Message(aBody)); }
				aAny = true;
			}

			// Receivers are notified once per batch, not once per message.
			if (aAny) { _OnRecvEvent(); }
			return true;
		}
	}
}
