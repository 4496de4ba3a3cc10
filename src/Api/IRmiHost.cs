// The RMI host: senders and receivers attach to it; it allocates, frees and sends messages.
namespace Api
{
	public interface IRmiHost
	{
		void AttachSend(IRmiSend pSend);
		void AttachRecv(IRmiRecv pRecv);
		void DetachSend(IRmiSend pSend);
		void DetachRecv(IRmiRecv pRecv);
		Message Alloc();
		void Free(Message pMessage);
		void Send(IRmiContext pContext, Message pMessage);
	}
}
