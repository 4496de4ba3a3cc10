// A receiver of unpacked messages: returns true when it handled the message.
namespace Api
{
	public interface IRmiRecv
	{
		bool Process(IRmiContext pContext, Message pMessage);
	}
}
