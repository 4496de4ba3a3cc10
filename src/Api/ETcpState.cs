// Connection state of a TcpCore.
namespace Api
{
	public enum ETcpState
	{
		Disconnected,
		Connected,
	}
}
