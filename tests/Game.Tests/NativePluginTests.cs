/*
 * Drives the NativePlugin singleton through EngineHost across push registration, store billing,
 * Google Play sign-in, Facebook, Kochava analytics and the AccessToken sign-in screen. Each test
 * starts with Begin, which clears the engine and the static state of SoomlaStore, FB, NerdGPG and
 * Kochava before taking the singleton, so no test sees another's login, payment or events. Replies
 * reach Got, which appends "ok:msg" strings to got, so one Equal can check both the order and the
 * content of every callback. Tests that send PlayerPrefs or web traffic elsewhere set an
 * environment variable and clear it again in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Client.Enum;
using Common;
using Facebook;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class NativePluginTests
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so this list starts empty in every test.
	/// </summary>
	readonly List<string> got = new List<string>();
	/// <summary>
	/// The bool goes through its default ToString, so Got(false) records "False:" and Got(true,
	/// "x") records "True:x".
	/// </summary>
	void Got(bool ok, string msg = "") { got.Add(ok + ":" + msg); }

	static NativePlugin Begin()
	{
		EngineHost.Reset();
		// Both flags are cleared, so a buy only comes back paid where a test sets Paid itself.
		SoomlaStore.Initialized = SoomlaStore.Paid = false;
		FB.Logout();
		FB.IsInitialized = false;
		NerdGPG.Instance().signOut();
		Kochava.Events.Clear();
		return Singleton<NativePlugin>.Instance;
	}

	/// <summary>
	/// Joins the key and value of the newest Kochava event with one space; LINQ Last throws if no
	/// event was sent.
	/// </summary>
	static string Last => Kochava.Events.Last().Key + " " + Kochava.Events.Last().Value;

	[Fact]
	public void InitRegistersPushAndLanguageGoesToThePlugin()
	{
		NativePlugin np = Begin();
		const string register = "RegisterPush(YOUR_GCM_SENDER_ID,NativePlugin,OnRegisterPush)";
		// Single fails unless exactly one Java call ends with the register signature, and the
		// range cut drops that signature, leaving the plugin prefix with its trailing dot so the
		// other call names can be built from it.
		string plugin = EngineHost.JavaCalls.Single(c => c.EndsWith("." + register))[..^register.Length];
		Assert.Contains(plugin + "Init(com.unity3d.player.UnityPlayer.currentActivity)", EngineHost.JavaCalls);
		Assert.IsType<GPGSocial>(Social.Active);
		Assert.NotNull(Kochava.Attribution);
		// The push reply is not logged during Init; it only shows up after the next frame.
		Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("OnRegisterPush"));
		EngineHost.Frame();
		Assert.Contains("OnRegisterPush regID = " + np.GetPushId(), EngineHost.Logs);
		// Making the plugin's RegisterPush answer "FALSE" sends the next registration down the
		// error branch, which also logs only after a frame.
		EngineHost.JavaAnswers[plugin + "RegisterPush"] = "FALSE";
		np.RegisterPush();
		EngineHost.Frame();
		Assert.Contains("OnRegisterPush - Error!!!", EngineHost.Logs);
		np.SetLanguage(ELanguage.English);
		Assert.Equal(ELanguage.English, np.GetLanguage());
	}

	[Fact]
	public void BillingInitsOnceAndABuyComesBackUnpaid()
	{
		NativePlugin np = Begin();
		// Buying before billing is set up produces no callback at all, so got is still empty.
		np.Buy("gem_100", Got);
		Assert.Empty(got);
		np.InitBilling(null, Got);
		np.InitBilling(null, Got);
		Assert.True(SoomlaStore.IabServiceStarted);
		np.Buy("gem_100", Got);
		// Each InitBilling call answers True, even the second one, and the buy answers False
		// because Paid is still false.
		Assert.Equal(new[] { "True:", "True:", "False:" }, got);
		Assert.False(PlayerPrefs.HasKey("Receipt"));
	}

	[Fact]
	public void APaidBuyKeepsTheReceiptAndDestroyStopsTheStore()
	{
		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-native.json");
		// PlayerPrefs are written to this temp file for this test only, so the Receipt key does
		// not leak into other tests.
		Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", file);
		try
		{
			NativePlugin np = Begin();
			np.InitBilling(null);
			SoomlaStore.Paid = true;
			np.Buy("gem_100", Got);
			Assert.StartsWith("True:{\"orderId\"", got.Single());
			// Substring(5) drops the five characters of "True:", so the receipt saved under
			// "Receipt" must equal the JSON the callback got.
			Assert.Equal(got[0].Substring(5), PlayerPrefs.GetString("Receipt"));
			// Destroying the plugin's GameObject stops the IAB service, and a later direct
			// StoreInventory buy no longer reaches Got, so got keeps its single entry.
			UnityEngine.Object.DestroyImmediate(np.gameObject);
			Assert.False(SoomlaStore.IabServiceStarted);
			StoreInventory.BuyItem("gem_100");
			Assert.Single(got);
		}
		finally { Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", null); System.IO.File.Delete(file); }
	}

	[Fact]
	public void GooglePlaySignsInAndOnlyGpgsLoginsDisconnect()
	{
		NativePlugin np = Begin();
		bool? signed = null;
		// The sign-in callback runs before Authenticate returns, since signed is checked on the
		// very next line.
		np.Authenticate(ok => signed = ok);
		Assert.True(signed == true && np.authenticated());
		Assert.Equal("Player", np.GetLocalUser().userName);
		// With a Cocos login, Disconnect leaves the Google Play session signed in; only a GPGS
		// login signs it out.
		Singleton<UserInfo>.Instance.LoginType = EAccountLoginType.Cocos;
		np.Disconnect();
		Assert.True(np.authenticated());
		Singleton<UserInfo>.Instance.LoginType = EAccountLoginType.GPGS;
		np.Disconnect();
		Assert.False(np.authenticated());
	}

	[Fact]
	public void FacebookLoginUserFriendsAndInvite()
	{
		NativePlugin np = Begin();
		np.FacebookLoginCallback = Got;
		np.FacebookUserInfo = Got;
		np.FacebookFriendListCallback = Got;
		np.FacebookInviteListCallback = Got;
		np.FacebookInviteResultCallback = Got;
		// Initialising with login connects and logs in at once, so the user ID is known straight
		// away.
		np.InitFacebookWithLogIn();
		Assert.True(np.IsConnectedFacebook() && np.IsFacebookLogin());
		Assert.Equal("100001", np.GetFacebookUserID());
		np.OnFacebookInit();
		np.GetFacebookUserInfo();
		np.GetFacebookFriendList();
		np.GetFacebookInviteList();
		np.SendFacebookInviteMessage("Join me", "inv-2", np.OnSendFacebookInviteMessage);
		// Login and OnFacebookInit each record "True:", followed by user info, the friend list,
		// the invite list and the invite result. The request id is copied from the real reply:
		// Split('"')[3] is the text after "request", so only the recipient list is checked
		// exactly.
		Assert.Equal(new[] { "True:", "True:", "True:{\"id\":\"100001\",\"name\":\"Player\"}",
			"True:{\"data\":[{\"id\":\"100002\",\"name\":\"Aria\"},{\"id\":\"100003\",\"name\":\"Bran\"}]}",
			"True:{\"data\":[{\"id\":\"inv-1\",\"name\":\"Cleo\"},{\"id\":\"inv-2\",\"name\":\"Dain\"}]}",
			"True:{\"request\":\"" + got.Last().Split('"')[3] + "\",\"to\":[\"inv-2\"]}" }, got);
	}

	[Fact]
	public void FacebookErrorsReachTheCallbacks()
	{
		NativePlugin np = Begin();
		np.FacebookLoginCallback = Got;
		np.FacebookUserInfo = Got;
		np.FacebookInviteResultCallback = Got;
		// Before InitFacebook, login fails with the FB.Init message, and user info fails with an
		// empty message.
		np.OnFacebookLogin();
		np.GetFacebookUserInfo();
		np.InitFacebook();
		np.OnFacebookLogin();
		// An ID that is not in the invite list makes the invite fail, giving the fourth entry
		// "False:"; DisconnectFacebook adds nothing to got.
		np.SendFacebookInviteMessage("Join me", "stranger", np.OnSendFacebookInviteMessage);
		np.DisconnectFacebook();
		Assert.False(np.IsFacebookLogin());
		Assert.Equal(new[] { "False:FB.Init() has not been called", "False:", "True:", "False:" }, got);
	}

	[Fact]
	public void EachAnalyticsFormReachesKochava()
	{
		NativePlugin np = Begin();
		np.SendAnalytics("raw", "v");
		Assert.Equal("raw v", Last);
		// The login type goes after the name with "&", so GPGS gives "login hero&GPGS".
		np.SendAnalytics(AnalyticsType.Login, "hero", EAccountLoginType.GPGS);
		Assert.Equal("login hero&GPGS", Last);
		DateTime t = new DateTime(2016, 3, 1, 9, 30, 0);
		np.SendAnalytics(AnalyticsType.Login, "hero", t);
		// The time is written with DateTime's default ToString, so the expected text follows the
		// current culture.
		Assert.Equal("login hero&T=" + t.ToString(), Last);
		np.SendAnalytics(AnalyticsType.LevelUp, "hero", 12u);
		Assert.Equal("level_up hero&LV=12", Last);
		np.SendAnalytics(AnalyticsType.LevelUp, "hero", 12u, "pal");
		Assert.Equal("level_up hero&LV=12&F=pal", Last);
		np.SendAnalytics(AnalyticsType.Purchase, AnalyticsCurrencyType.Gold, 500u, AnalyticsWhereType.Shop);
		Assert.Equal("purchase Gold=500&Shop", Last);
		np.SendAnalytics(AnalyticsType.Purchase, AnalyticsCurrencyType.Rune, 5u, AnalyticsWhereType.Shop, "box");
		Assert.Equal("purchase Rune=5&Shop&box", Last);
		// The Cash form takes the amount as a string and writes it unchanged.
		np.SendAnalytics(AnalyticsType.Purchase, AnalyticsCurrencyType.Cash, "0.99", AnalyticsWhereType.Shop, "gem");
		Assert.Equal("purchase Cash=0.99&Shop&gem", Last);
		np.SendAnalytics(AnalyticsType.Purchase, EShopConsumeType.Talmeria_Point, 30u, AnalyticsWhereType.Shop, "key");
		Assert.Equal("purchase Talmeria=30&Shop&key", Last);
		// A shop consume type with no known mapping is written as Cash, so 99 gives "Cash=1".
		np.SendAnalytics(AnalyticsType.Purchase, (EShopConsumeType)99, 1u, AnalyticsWhereType.Shop, "odd");
		Assert.Equal("purchase Cash=1&Shop&odd", Last);
	}

	[Fact]
	public void AccessTokenButtonsPostToSignInAndLogTheReply()
	{
		// Port 0 lets the OS choose a free port; the probe is stopped at once so SignIn.Start can
		// bind that same port.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using var server = SignIn.Start(port);
		// Web requests from AccessToken go to this local base address while the test runs.
		Environment.SetEnvironmentVariable("GAME_WWW_BASE", "http://127.0.0.1:" + port);
		try
		{
			EngineHost.Reset();
			new GameObject("Token").AddComponent<AccessToken>();
			EngineHost.Frame();
			// Press clears the log, clicks at x 50 and the given height, then runs three frames so
			// the request can finish, and returns every log line joined by newlines.
			string Press(float y) { EngineHost.Logs.Clear(); EngineHost.Click(50, y); EngineHost.Frames(3); return string.Join("\n", EngineHost.Logs); }
			Assert.Matches("^\\{\"token_type\":\"Bearer\",\"expires_in\":3600,\"refresh_token\":\"1/\\w+\",\"access_token\":\"ya29\\.\\w+\"\\}$", Press(50));
			// The button at 150 gets an invalid_grant error body.
			Assert.EndsWith("{\"error\":\"invalid_grant\",\"error_description\":\"Bad Request\"}", Press(150));
			// The button at 250 gets a 401 reply; its headers are logged as well as its error
			// body.
			string products = Press(250);
			Assert.Contains("responseHeaders value = HTTP/1.1 401 Unauthorized", products);
			Assert.EndsWith("{\"error\":{\"code\":401,\"message\":\"Login Required\"}}", products);
			// Pressing the first button again still yields a fresh Bearer token, so the earlier
			// failed calls leave nothing behind.
			Assert.StartsWith("{\"token_type\":\"Bearer\"", Press(50));
		}
		finally { Environment.SetEnvironmentVariable("GAME_WWW_BASE", null); }
	}
}
