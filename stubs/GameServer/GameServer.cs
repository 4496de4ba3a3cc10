// Stand-in for the game server: on 127.0.0.1 (port from GAME_SERVER_PORT, default 9100) answers each SendPacket request with its reply, computed from the request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Api;
using Client.Data.Table;
using design;

public class GameServer : IRmiRecv
{
	enum EResult { Ok = 0, NotEnoughRune = 1, NoReward = 2 }

	private readonly TcpListener __mListener;
	private readonly RmiHost __mHost = new RmiHost();
	private readonly List<ServerConnection> __mConnections = new List<ServerConnection>();
	// The design tables, read once here (the handlers run on the connections' threads).
	private readonly Dictionary<uint, tbl_dungeon> __mDungeons = TableReader.Load<tbl_dungeon>("Table/tbl_dungeon");
	private readonly Dictionary<uint, tbl_item> __mItems = TableReader.Load<tbl_item>("Table/tbl_item");
	private readonly Dictionary<uint, tbl_chaos_map_tile_random> __mTiles = TableReader.Load<tbl_chaos_map_tile_random>("Table/tbl_chaos_map_tile_random");
	private readonly int __mMoreRewardCost = Util.GetCommonValue(Common.ECommonValue.Dungeon_More_Reward_Rune_Count);

	public int Port
	{
		get { return ((IPEndPoint)__mListener.LocalEndpoint).Port; }
	}

	public GameServer(int pPort)
	{
		__mHost.AttachRecv(this);
		__mListener = new TcpListener(IPAddress.Loopback, pPort);
		__mListener.Start();
		new Thread(__Accept) { IsBackground = true, Name = "GameServer" }.Start();
	}

	public static int Main(string[] args)
	{
		string aPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		GameServer aServer = new GameServer(string.IsNullOrEmpty(aPort) ? 9100 : int.Parse(aPort));
		Console.WriteLine("GameServer listening on 127.0.0.1:" + aServer.Port);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	public void Stop()
	{
		__mListener.Stop();
		lock (__mConnections)
		{
			foreach (ServerConnection aConnection in __mConnections) { aConnection.Disconnect(); }
			__mConnections.Clear();
		}
	}

	private void __Accept()
	{
		try
		{
			while (true)
			{
				Socket aSocket = __mListener.AcceptSocket();
				lock (__mConnections) { __mConnections.Add(new ServerConnection(aSocket, __mHost)); }
			}
		}
		catch (Exception aException) when (aException is SocketException || aException is ObjectDisposedException)
		{
		}
	}

	public bool Process(IRmiContext pContext, Message pMessage)
	{
		ushort aId;
		long aSerial;
		pMessage.Read(out aId);
		pMessage.Read(out aSerial);
		switch ((EPacketId)aId)
		{
		case EPacketId.ReqCompleteDungeonMoreReward:
			__OnReqCompleteDungeonMoreReward(pContext, aSerial, pMessage);
			return true;
		case EPacketId.ReqChaosComplete:
			__OnReqChaosComplete(pContext, aSerial, pMessage);
			return true;
		}
		return false;
	}

	// Every message starts with its id and the request's serial. Request: dungeon id, rune held. Reply: result, dungeon id, rune left, then when ok one item (object type, id, count) drawn from the items of the dungeon's tier; the cost is the common value Dungeon_More_Reward_Rune_Count.
	private void __OnReqCompleteDungeonMoreReward(IRmiContext pContext, long pSerial, Message pRequest)
	{
		uint aDungeonId;
		int aRune;
		pRequest.Read(out aDungeonId);
		pRequest.Read(out aRune);

		tbl_dungeon aDungeon;
		__mDungeons.TryGetValue(aDungeonId, out aDungeon);
		List<tbl_item> aItems = __mItems.Values.Where(i => aDungeon != null && i.tier == aDungeon.tier).ToList();
		EResult aResult = aItems.Count == 0 ? EResult.NoReward : aRune < __mMoreRewardCost ? EResult.NotEnoughRune : EResult.Ok;

		Message aReply = __mHost.Alloc();
		aReply.Write((ushort)EPacketId.ResCompleteDungeonMoreReward);
		aReply.Write(pSerial);
		aReply.Write((int)aResult);
		aReply.Write(aDungeonId);
		aReply.Write(aResult == EResult.Ok ? aRune - __mMoreRewardCost : aRune);
		if (aResult == EResult.Ok)
		{
			aReply.Write((int)Common.EObjectType.ITEM);
			aReply.Write(aItems[Random.Shared.Next(aItems.Count)].id);
			aReply.Write(1u);
		}
		__mHost.Send(pContext, aReply);
	}

	// Request: tile type id. Reply: tile type id, its tile_effect_type in tbl_chaos_map_tile_random (0 when not a random-effect tile).
	private void __OnReqChaosComplete(IRmiContext pContext, long pSerial, Message pRequest)
	{
		uint aTileTypeId;
		pRequest.Read(out aTileTypeId);
		tbl_chaos_map_tile_random aTile;
		__mTiles.TryGetValue(aTileTypeId, out aTile);

		Message aReply = __mHost.Alloc();
		aReply.Write((ushort)EPacketId.ResChaosComplete);
		aReply.Write(pSerial);
		aReply.Write(aTileTypeId);
		aReply.Write(aTile == null ? (byte)0 : aTile.tile_effect_type);
		__mHost.Send(pContext, aReply);
	}
}
