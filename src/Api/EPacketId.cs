// Message ids of the client's requests (SendPacket) and the game server's replies: the first ushort of an unpacked message.
namespace Api
{
	public enum EPacketId : ushort
	{
		ReqCompleteDungeonMoreReward = 1,
		ResCompleteDungeonMoreReward = 2,
		ReqChaosComplete = 3,
		ResChaosComplete = 4,
	}
}
