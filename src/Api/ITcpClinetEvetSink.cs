// What a TcpClient tells its owner: connect result, disconnect, received messages.
using System.Collections.Generic;

namespace Api
{
	public interface ITcpClinetEvetSink
	{
		void OnConnect(bool pSuccess);
		void OnDisconnect();
		void OnProcess(Queue<Message> pMessageQueue);
	}
}
