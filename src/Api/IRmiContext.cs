// The far end a message is sent to or came from (a TcpCore connection).
namespace Api
{
	public interface IRmiContext
	{
	}
}
