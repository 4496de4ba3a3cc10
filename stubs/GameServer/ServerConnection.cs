// Stand-in for the game server: one accepted client connection; hands received messages to the server's RMI host.
using System.Net.Sockets;
using Api;

public class ServerConnection : TcpCore
{
	private readonly RmiHost __mHost;

	public ServerConnection(Socket pSocket, RmiHost pHost)
	{
		__mHost = pHost;
		_mSocket = pSocket;
		_mState = ETcpState.Connected;
		pSocket.BeginReceive(_mRecvStream.WritableSegments, SocketFlags.None, _mRecvCallback, pSocket);
	}

	protected override void _OnDisconnect()
	{
	}

	protected override void _OnRecvEvent()
	{
		foreach (Message aPacked in MoveToRecvQueue())
		{
			__mHost.Receive(this, aPacked);
		}
		__mHost.Poll();
	}
}
