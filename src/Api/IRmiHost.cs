// The RMI host a sender is attached to.
namespace Api
{
	public interface IRmiHost
	{
	}
}
