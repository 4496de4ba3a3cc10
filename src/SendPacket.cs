// The client's requests to the game server: sent through an RmiHost over TcpClient (127.0.0.1, port GAME_SERVER_PORT, default 9100); a reply may update UserInfo, and the caller's callback runs unless the reply reports a failure.
using System;
using System.Collections.Generic;
using UnityEngine;
using Api;
using Client.Structure;

public class SendPacket : Singleton<SendPacket>, IRmiRecv
{
	private RmiHost __mHost;
	private readonly Dictionary<long, Func<object, bool>> __mCallbacks = new Dictionary<long, Func<object, bool>>();

	// The host, connecting (or reconnecting) when not connected; requests sent meanwhile wait for the connect.
	private RmiHost Host
	{
		get
		{
			if (__mHost == null)
			{
				__mHost = new RmiHost();
				__mHost.AttachRecv(this);
			}
			string aPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			__mHost.Connect("127.0.0.1", string.IsNullOrEmpty(aPort) ? 9100 : int.Parse(aPort));
			return __mHost;
		}
	}

	void Update()
	{
		if (__mHost != null) { __mHost.Poll(); }
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (__mHost != null) { __mHost.Client.Disconnect(); }
	}

	// Draws one more card of the dungeon's reward: the server charges the rune cost and draws an item of the dungeon's tier.
	public void ReqCompleteDungeonMoreReward(uint dungeonIndex, Func<object, bool> callback)
	{
		Message aMessage = Request(EPacketId.ReqCompleteDungeonMoreReward, callback);
		aMessage.Write(dungeonIndex);
		aMessage.Write(Singleton<UserInfo>.Instance.Rune);
		Host.Send(null, aMessage);
	}

	// Ends the chaos run given up on the tile being fought on: the server acknowledges the tile with its effect type from the tables.
	public void ReqChaosComplete(uint tileTypeId, Func<object, bool> callback)
	{
		Message aMessage = Request(EPacketId.ReqChaosComplete, callback);
		aMessage.Write(tileTypeId);
		Host.Send(null, aMessage);
	}

	// A request starts with its id and a new serial, under which the reply finds the callback.
	Message Request(EPacketId id, Func<object, bool> callback)
	{
		Message aMessage = Host.Alloc();
		long aSerial = SerialNo.NewSerialValue();
		aMessage.Write((ushort)id);
		aMessage.Write(aSerial);
		__mCallbacks[aSerial] = callback;
		return aMessage;
	}

	// A reply starts with its id and the serial of its request (which picks the callback).
	public bool Process(IRmiContext pContext, Message pMessage)
	{
		ushort aId;
		long aSerial;
		pMessage.Read(out aId);
		pMessage.Read(out aSerial);
		Func<object, bool> aCallback;
		__mCallbacks.Remove(aSerial, out aCallback);
		switch ((EPacketId)aId)
		{
		case EPacketId.ResCompleteDungeonMoreReward:
			__OnResCompleteDungeonMoreReward(pMessage, aCallback);
			return true;
		case EPacketId.ResChaosComplete:
			__OnResChaosComplete(pMessage, aCallback);
			return true;
		}
		return false;
	}

	// Reply: result (0 ok), dungeon index, rune left, then when ok the drawn card (object type, id, count).
	private void __OnResCompleteDungeonMoreReward(Message pMessage, Func<object, bool> pCallback)
	{
		int aResult, aRune;
		uint aDungeonIndex;
		pMessage.Read(out aResult);
		pMessage.Read(out aDungeonIndex);
		pMessage.Read(out aRune);
		UserInfo aUser = Singleton<UserInfo>.Instance;
		aUser.Rune = aRune;
		if (aResult != 0)
		{
			Debug.LogError("ResCompleteDungeonMoreReward failed: " + aResult);
			return;
		}

		int aType;
		uint aItemId, aCount;
		pMessage.Read(out aType);
		pMessage.Read(out aItemId);
		pMessage.Read(out aCount);
		RewardInfo aReward = aUser.LiveDungeon.DungeonClearReward;
		aReward.ItemList.Clear();
		aReward.ItemList.Add(new RewardItemInfoBase((Common.EObjectType)aType, aItemId, aCount));
		if (pCallback != null) { pCallback(aReward); }
	}

	// Reply: tile type id, its tile effect type (0 when not a random-effect tile); the callback gets the effect type.
	private void __OnResChaosComplete(Message pMessage, Func<object, bool> pCallback)
	{
		uint aTileTypeId;
		byte aEffectType;
		pMessage.Read(out aTileTypeId);
		pMessage.Read(out aEffectType);
		if (pCallback != null) { pCallback((Common.ETileEffectType)aEffectType); }
	}
}
