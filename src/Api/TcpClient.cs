using System;
using System.Collections.Generic;
using System.Net.Sockets; 

/// <summary>
/// Api.
/// </summary>
namespace Api
{
	/// <summary>
    /// Tcp client.
    /// </summary>
	public class TcpClient : TcpCore
    {
        private AsyncCallback __mConnectCallback;
        private ITcpClinetEvetSink __mEventSink = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Api.TcpClient"/> class.
        /// </summary>
        public TcpClient(ITcpClinetEvetSink pEventSink)
		{
            __mConnectCallback = new AsyncCallback(__ConnectCallback);
            __mEventSink       = pEventSink;
		}
		
		/// <summary>
		/// Connect.
        /// </summary>
        /// <param name='pHost'> Host to connect to. </param>
        /// <param name='pPort'> Port to connect to. </param>
        public bool Connect(string pHost, int pPort)
        {
            if (_mState != ETcpState.Disconnected)
            {
                return false;
            }

            _mSocket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            _mSocket.BeginConnect(pHost, pPort, __mConnectCallback, _mSocket);
            return true;
        }
		
		public bool IsConnect()
		{
			if (_mState != ETcpState.Connected)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
        /// Connects the callback.
        /// </summary>
        /// <param name='pResult'> </param>
        private void __ConnectCallback(IAsyncResult pResult)
        {
            try
            {
                Socket aSocket = (Socket)pResult.AsyncState;
                aSocket.EndConnect(pResult);
				aSocket.BeginReceive(_mRecvStream.WritableSegments, SocketFlags.None, _mRecvCallback, aSocket);
				_mState = ETcpState.Connected;
				
				__mEventSink.OnConnect(true);
            }
            catch (SocketException aSocketException)
            {
                _mLastError = aSocketException.SocketErrorCode;
				_mLastErrorMsg = aSocketException.Message;
				
				__mEventSink.OnConnect(false);
            } 
        }

		protected override void _OnDisconnect()
		{
			__mEventSink.OnDisconnect();
		}
		
		protected override void _OnRecvEvent()
		{
			Queue<Message> aMessageQueue = MoveToRecvQueue();
			__mEventSink.OnProcess(aMessageQueue);
		}
	}
}
