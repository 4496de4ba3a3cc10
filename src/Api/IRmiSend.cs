// A sender of requests: RmiHostImpl.AttachSend gives it the host to send through.
namespace Api
{
	public interface IRmiSend
	{
		IRmiHost Core { get; set; }
	}
}
