// Stand-in for the game server: on 127.0.0.1 (port from GAME_SERVER_PORT, default 9100) answers each SendPacket request with its reply, computed from the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Api;

public class GameServer : IRmiSend, IRmiRecv
{
	public enum EResult { Ok = 0, NotEnoughRune = 1, NoReward = 2 }

	private readonly TcpListener __mListener;
	private readonly RmiHost __mHost = new RmiHost(ECryptoType.Xor, RmiHost.DefaultKey);
	private readonly List<ServerConnection> __mConnections = new List<ServerConnection>();

	public IRmiHost Core { get; set; }

	public int Port
	{
		get { return ((IPEndPoint)__mListener.LocalEndpoint).Port; }
	}

	public GameServer(int pPort)
	{
		__mHost.AttachSend(this);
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

		Dictionary<string, string> aDungeon = __ReadTable("tbl_dungeon").Find(r => r["dungeon_id"] == aDungeonId.ToString());
		List<Dictionary<string, string>> aItems = aDungeon == null ? new List<Dictionary<string, string>>() : __ReadTable("tbl_item").FindAll(r => r["tier"] == aDungeon["tier"]);
		int aCost = int.Parse(__ReadTable("tbl_common_value").Find(r => r["_name"] == "Dungeon_More_Reward_Rune_Count")["value"]);
		EResult aResult = aItems.Count == 0 ? EResult.NoReward : aRune < aCost ? EResult.NotEnoughRune : EResult.Ok;

		Message aReply = Core.Alloc();
		aReply.Write((ushort)EPacketId.ResCompleteDungeonMoreReward);
		aReply.Write(pSerial);
		aReply.Write((int)aResult);
		aReply.Write(aDungeonId);
		aReply.Write(aResult == EResult.Ok ? aRune - aCost : aRune);
		if (aResult == EResult.Ok)
		{
			aReply.Write(1);
			aReply.Write(uint.Parse(aItems[Random.Shared.Next(aItems.Count)]["id"]));
			aReply.Write(1u);
		}
		Core.Send(pContext, aReply);
	}

	// Request: tile type id. Reply: tile type id, its tile_effect_type in tbl_chaos_map_tile_random (0 when not a random-effect tile).
	private void __OnReqChaosComplete(IRmiContext pContext, long pSerial, Message pRequest)
	{
		uint aTileTypeId;
		pRequest.Read(out aTileTypeId);
		Dictionary<string, string> aTile = __ReadTable("tbl_chaos_map_tile_random").Find(r => r["id"] == aTileTypeId.ToString());

		Message aReply = Core.Alloc();
		aReply.Write((ushort)EPacketId.ResChaosComplete);
		aReply.Write(pSerial);
		aReply.Write(aTileTypeId);
		aReply.Write(aTile == null ? (byte)0 : byte.Parse(aTile["tile_effect_type"]));
		Core.Send(pContext, aReply);
	}

	// A design table of the client's resources (GAME_RESOURCES, default <output>/Resources): tab-separated, first line the column names.
	private static List<Dictionary<string, string>> __ReadTable(string pName)
	{
		string aFolder = Environment.GetEnvironmentVariable("GAME_RESOURCES");
		if (string.IsNullOrEmpty(aFolder)) { aFolder = Path.Combine(AppContext.BaseDirectory, "Resources"); }
		string[] aLines = File.ReadAllLines(Path.Combine(aFolder, "Table", pName + ".txt"));
		string[] aColumns = aLines[0].Split('\t');
		List<Dictionary<string, string>> aRows = new List<Dictionary<string, string>>();
		for (int i = 1; i < aLines.Length; i++)
		{
			string[] aCells = aLines[i].Split('\t');
			if (aCells.Length < aColumns.Length) { continue; }
			Dictionary<string, string> aRow = new Dictionary<string, string>();
			for (int c = 0; c < aColumns.Length; c++) { aRow[aColumns[c]] = aCells[c].Trim(); }
			aRows.Add(aRow);
		}
		return aRows;
	}
}
