/*
 * Checks the game's network layer end to end: Message writes, reads and byte-offset peeks,
 * RmiHostImpl packing under every crypto type with and without compression, Api.TcpClient
 * connecting and cutting length-prefixed frames over a loopback socket, SerialNo packing, and one
 * request answered by a GameServer. Wait polls a condition for up to five seconds and fails the
 * test if it never holds, so a condition may also pump work, as the dungeon test does with
 * EngineHost.Frame. Serve starts a GameServer on port 0 and writes the port it reports to the
 * process-wide GAME_SERVER_PORT variable. The dungeon test calls EngineHost.Reset before its work
 * and, in a finally block, again after it, where it also stops its server.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using Api;
using Client.Structure;
using Common;
using UnityEngine;
using Xunit;

public class ApiTests
{
	class Sink : ITcpClinetEvetSink
	{
		/// <summary>
		/// Connected stays -1 until OnConnect, then becomes 1 for success or 0 for failure; Got is
		/// filled and read under its own lock.
		/// </summary>
		public int Connected = -1;
		public readonly List<Message> Got = new List<Message>();
		public void OnConnect(bool pSuccess) { Connected = pSuccess ? 1 : 0; }
		public void OnDisconnect() { }
		public void OnProcess(Queue<Message> pQueue) { lock (Got) Got.AddRange(pQueue); }
	}

	internal static void Wait(Func<bool> done) { Assert.True(SpinWait.SpinUntil(done, 5000)); }

	internal static GameServer Serve()
	{
		GameServer server = new GameServer(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
		return server;
	}

	/// <summary>
	/// Copies only the WriteLength bytes written, since GetData can hold more; the end-of-data
	/// assertions depend on this exact length.
	/// </summary>
	static Message Exact(Message m) { return new Message(m.GetData().AsSpan(0, m.WriteLength).ToArray()); }

	[Fact]
	public void MessageWritesReadsAndPeeksEveryType()
	{
		DateTime when = new DateTime(2014, 5, 6, 7, 8, 9);
		Message m = new Message(4);
		m.Write(true); m.Write('Z'); m.Write((byte)200); m.Write((sbyte)-5); m.Write(1.5); m.Write(2.25f);
		m.Write(-7); m.Write(7u); m.Write(-8L); m.Write(8UL); m.Write((short)-9); m.Write((ushort)9);
		m.Write(new byte[] { 1, 2 }); m.Write(new byte[] { 3, 4, 5 }, 1, 2); m.Write("héllo"); m.Write(""); m.Write(when);
		// Recorded so Peek can find the char array without adding up the string and DateTime
		// sizes.
		int charsAt = m.WriteLength;
		m.Write(new[] { 'h', 'é' });
		// Offset 1 and count 2 write only 'o' and 'k'; the byte array {3,4,5} written with 1,2
		// likewise reads back as {4,5}.
		m.Write(new[] { 'x', 'o', 'k' }, 1, 2);
		int emptyAt = m.WriteLength;
		m.Write(new byte[0]);

		Message r = Exact(m);
		// Offsets follow the write sizes: bool 1 byte at 0, char 2 bytes at 1, byte at 3, sbyte at
		// 4, double 5–12, float 13–16, int 17–20, then uint, long, ulong, short and ushort fill
		// 21–44, so the first byte array starts at 45.
		Assert.True(r.Peek(1, out char c) && c == 'Z');
		Assert.True(r.Peek(5, out double d) && d == 1.5);
		Assert.True(r.Peek(17, out int i) && i == -7);
		Assert.True(r.Peek(45, out byte[] pb) && pb.Length == 2 && pb[1] == 2);
		Assert.True(r.Peek(charsAt, out char[] pc) && new string(pc) == "hé");
		Assert.True(r.Peek(emptyAt, out byte[] none) && none.Length == 0);

		// Reads follow write order; the DateTime comes back as a long holding its Ticks, and the
		// last read consumes the empty array.
		r.Read(out bool b); r.Read(out char c2); r.Read(out byte u8); r.Read(out sbyte s8); r.Read(out double d2); r.Read(out float f);
		r.Read(out int i32); r.Read(out uint u32); r.Read(out long i64); r.Read(out ulong u64); r.Read(out short i16); r.Read(out ushort u16);
		r.Read(out byte[] bytes); r.Read(out byte[] part); r.Read(out string s); r.Read(out string empty); r.Read(out long ticks); r.Read(out char[] chars); r.Read(out char[] ok); r.Read(out byte[] _);
		Assert.Equal((true, 'Z', (byte)200, (sbyte)-5, 1.5, 2.25f), (b, c2, u8, s8, d2, f));
		Assert.Equal((-7, 7u, -8L, 8UL, (short)-9, (ushort)9), (i32, u32, i64, u64, i16, u16));
		Assert.Equal(new byte[] { 1, 2 }, bytes);
		Assert.Equal(new byte[] { 4, 5 }, part);
		Assert.Equal(("héllo", "", when, "hé"), (s, empty, new DateTime(ticks), new string(chars)));
		Assert.Equal("ok", new string(ok));

		Assert.False(r.IsRead);
		// Past the end, Read and Peek return false rather than throwing: an 8-byte long peeked at
		// the last byte does not fit.
		Assert.False(r.Read(out int past));
		Assert.False(r.Peek(r.WriteLength - 1, out long _));
	}

	[Fact]
	public void RmiHostImplPacksAndUnpacksWithEachCryptoTypeAndCompression()
	{
		string rsaKey = RSA.Create(1024).ExportRSAPrivateKeyPem();
		foreach (ECryptoType type in Enum.GetValues<ECryptoType>())
		{
			// Res is given an RSA private key in PEM; every other type, None included, gets a
			// plain string.
			string key = type == ECryptoType.Res ? rsaKey : "secret";
			foreach (int count in new[] { 3, 200 })
			{
				Message m = new Message();
				for (int n = 0; n < count; n++) m.Write(n % 5);
				m.Write("tail");
				// Three ints and a short string must not compress, while 200 repeating values 0–4
				// must.
				Assert.Equal(count > 3, RmiHostImpl.PacketCompress(m, out Message zipped));

				RmiHostImpl.Packing(type, key, m, out Message packed);
				// The first byte names the crypto type, so UnPacking needs only the key.
				Assert.Equal((byte)type, packed.GetData()[0]);
				RmiHostImpl.UnPacking(key, Exact(packed), out Message back);

				Assert.Equal(m.GetData().AsSpan(0, m.WriteLength).ToArray(), back.GetData());
				// Only None reports no decryption; in every case the decrypted size equals
				// PacketCompress's output size.
				Assert.Equal(type != ECryptoType.None, RmiHostImpl.PacketDecrypt(key, Exact(packed), out Message plain));
				Assert.Equal(zipped.WriteLength, plain.WriteLength);
			}
		}
	}

	[Fact]
	public void TcpClientConnectsSendsAndCutsFramesSplitAcrossReads()
	{
		// Port 0 has the OS pick a free port, which LocalEndpoint then reports.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Sink sink = new Sink();
		Api.TcpClient client = new Api.TcpClient(sink);
		Assert.True(client.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
		using Socket peer = listener.AcceptSocket();
		// NoDelay sends each small Send at once, so with the 50 ms sleeps the client meets the
		// chunks as separate reads.
		peer.NoDelay = true;
		// Connect returning true only means the attempt started; success arrives later through
		// OnConnect.
		Wait(() => sink.Connected == 1);
		Assert.True(client.IsConnect());
		// A second Connect while connected is refused, whatever the port.
		Assert.False(client.Connect("127.0.0.1", 1));

		Message hello = new Message();
		hello.Write("hi");
		Assert.True(client.Send(hello));
		byte[] got = new byte[8];
		int read = 0;
		while (read < 8) read += peer.Receive(got, read, 8 - read, SocketFlags.None);
		// The frame opens with a little-endian 16-bit length that counts itself: 8 = 2 header
		// bytes + the body Write("hi") produced, a 32-bit 2 and the two characters.
		Assert.Equal(new byte[] { 8, 0, 2, 0, 0, 0, (byte)'h', (byte)'i' }, got);

		byte[] frames = { 6, 0, 1, 0, 0, 0, 8, 0, 2, 0, 0, 0, 3, 0 };
		// Chunk one is half a header; chunk two completes frame one (length 6, int 1) and brings
		// frame two's header; chunk three carries frame two's body (int 2, ushort 3).
		foreach (var (at, len) in new[] { (0, 1), (1, 7), (8, 6) })
		{
			peer.Send(frames, at, len, SocketFlags.None);
			Thread.Sleep(50);
		}
		Wait(() => { lock (sink.Got) return sink.Got.Count == 2; });
		sink.Got[0].Read(out int first);
		sink.Got[1].Read(out int second);
		sink.Got[1].Read(out ushort third);
		// Each message holds only its body, with the length header stripped.
		Assert.Equal((1, 2, (ushort)3), (first, second, third));
		client.Disconnect();
		listener.Stop();
	}

	[Fact]
	public void TcpClientReportsARefusedConnect()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		// Stopping the listener leaves a known port with nothing listening, so the connect is
		// refused.
		listener.Stop();
		Sink sink = new Sink();
		Api.TcpClient client = new Api.TcpClient(sink);
		// Connect still returns true; the refusal comes later as OnConnect(false) and LastError.
		Assert.True(client.Connect("127.0.0.1", port));
		Wait(() => sink.Connected == 0);
		Assert.False(client.IsConnect());
		Assert.Equal(SocketError.ConnectionRefused, client.LastError);
	}

	[Fact]
	public void SerialNoPacksTimeChunkObjectAndIncrement()
	{
		// 0x0304 gives chunk 3 and object type 4, as the assertion below reads back.
		SerialNo.Init(0x0304);
		DateTime when = new DateTime(2015, 1, 2, 3, 4, 5, DateTimeKind.Utc);
		SerialNo a = SerialNo.NewSerialNo(UtilTime.TimeToSeconds(when));
		// Made in the same second, the two differ only by Increment, one higher, which also orders
		// them.
		SerialNo b = SerialNo.NewSerialNo(UtilTime.TimeToSeconds(when));
		Assert.Equal(((byte)3, (byte)4), (a.ChunkID, a.ObjectType));
		Assert.Equal(a.Increment + 1, b.Increment);
		Assert.True(a < b && b > a && a != b);
		// Value round-trips to the UTC second, through its decimal string, and when built from its
		// parts.
		Assert.Equal(when, SerialNo.ToDateTime(a.Value));
		Assert.Equal(a, SerialNo.Parse(a.Value.ToString()));
		Assert.Equal(a.Value, new SerialNo(when, 3, 4, a.Increment).Value);
	}

	[Fact]
	public void ReqCompleteDungeonMoreRewardChargesRunesAndDrawsAnItemOfTheDungeonsTier()
	{
		EngineHost.Reset();
		GameServer server = Serve();
		try
		{
			UserInfo user = Singleton<UserInfo>.Instance;
			int cost = Util.GetCommonValue(ECommonValue.Dungeon_More_Reward_Rune_Count);
			// With cost + 4 runes, one charge must leave exactly 4.
			user.Rune = cost + 4;
			object answer = null;
			Singleton<SendPacket>.Instance.ReqCompleteDungeonMoreReward(11, v => { answer = v; return true; });
			// Frame is pumped inside the poll so the reply reaches the callback.
			Wait(() => { EngineHost.Frame(); return answer != null; });

			Assert.Equal(4, user.Rune);
			// The callback gets the reward object stored on the live dungeon, holding one item
			// drawn from dungeon 11's tier.
			Assert.Same(user.LiveDungeon.DungeonClearReward, answer);
			RewardItemInfoBase drawn = Assert.Single(user.LiveDungeon.DungeonClearReward.ItemList);
			Assert.Equal(Singleton<DesignData>.Instance.FindDungeon(11).tier, Singleton<DesignData>.Instance.FindItem(drawn.ID).tier);

			// One rune short: the failure shows only as a log line, and the runes and the earlier
			// reward stay as they were.
			user.Rune = cost - 1;
			answer = null;
			Singleton<SendPacket>.Instance.ReqCompleteDungeonMoreReward(11, v => { answer = v; return true; });
			Wait(() => { EngineHost.Frame(); return EngineHost.Logs.Exists(l => l.Contains("ResCompleteDungeonMoreReward failed")); });
			Assert.Null(answer);
			Assert.Equal(cost - 1, user.Rune);
			Assert.Same(drawn, user.LiveDungeon.DungeonClearReward.ItemList[0]);
		}
		finally
		{
			// Runs even after a failed assertion, so the next test starts from a reset engine with
			// this server stopped.
			EngineHost.Reset();
			server.Stop();
		}
	}
}
