/*
 * Bridges the game to native Android code, in-app billing, Google Play Games, Facebook and
 * attribution analytics from one scene-surviving object. Awake runs Init, which starts analytics,
 * hands the current activity to the native plugin class, registers for push and installs GPGSocial
 * as the social platform, then picks Korean or English from the device language. Billing and
 * Facebook calls are asynchronous: the caller's NativeCallback is stored, a request starts, and a
 * library event handler later reports success and a message through it. OnDestroy stops the
 * billing service and detaches the store handlers that InitBilling attaches.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
using Facebook;
using System;
using Soomla;
using Soomla.Store;

public class NativePlugin : Singleton<NativePlugin> {
	/// <summary>
	/// Result signature for the asynchronous replies here; msg carries reply text or an error
	/// description and is empty when nothing is passed.
	/// </summary>
	public delegate void NativeCallback( bool success, string msg = "" );
	public NativeCallback FacebookLoginCallback;
	public NativeCallback FacebookUserInfo;
    public NativeCallback FacebookFriendListCallback;
    public NativeCallback FacebookInviteListCallback;
	public NativeCallback FacebookInviteResultCallback;
	NativeCallback ConnectToPlayServiceCallback = null;
	/// <summary>
	/// buyCallback and initBillingCallback each keep only the latest caller's callback, so a second
	/// call before the first completes replaces it.
	/// </summary>
	NativeCallback buyCallback = null;
	NativeCallback initBillingCallback = null;
	NativeCallback GoogleInAppProductCallback = null;

	AndroidJavaClass plugin;
	/// <summary>
	/// Created on first use and cached, so every native call shares one Java class handle.
	/// </summary>
	AndroidJavaClass Plugin {
		get {
			if( plugin == null ) {
				plugin = new AndroidJavaClass( "com.kuunggames.custom.NativePlugin" );
			}

			return plugin;
		}
	}
	void Awake() {
		DontDestroyOnLoad( this );
		Init();
		if (Application.systemLanguage == SystemLanguage.Korean) {
			Util.SetLanguage (Common.ELanguage.Korean);
		} else {
			Util.SetLanguage (Common.ELanguage.English);
		}
	}

	public void Init() {
		InitAnalytics();
		// The using blocks release the Java references to UnityPlayer and its activity once the
		// native Init call returns.
		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ) {
			using( AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity") ) {
				Plugin.CallStatic("Init", jo);
			}
		}
		RegisterPush();
		Social.Active = new GPGSocial(); 
	}

	public int GetVersionCode() {
		return 0;
	}

	public string GetPushId() {
		return Plugin.CallStatic<string>( "GetPushID" );
	}

	public void RegisterPush() {
		// Passes this GameObject's name and the method name OnRegisterPush as the target for the
		// registration result.
		Plugin.CallStatic( "RegisterPush", "YOUR_GCM_SENDER_ID", this.name, "OnRegisterPush" );
	}

	public void OnRegisterPush( string message ) {
		Util.Log( "OnRegisterPush message = " + message );
		// The literal FALSE marks failure; any other message is logged as the registration ID.
		if( message.Equals( "FALSE" ) ) {
			Util.Log( "OnRegisterPush - Error!!!" );
		} else {
			Util.Log( "OnRegisterPush regID = " + message );
		}
	}

	public void SetLanguage(Common.ELanguage language) {
		Plugin.CallStatic( "SetLanguage", (int)language );
	}

	public Common.ELanguage GetLanguage() {
		// Casts the native integer straight to ELanguage, so both sides must number languages the
		// same way.
		return (Common.ELanguage)Plugin.CallStatic<int>( "GetLanguage" );
	}

	public void InitBilling( Soomla.Store.IStoreAssets storeAssets, NativeCallback callback = null ) {
		initBillingCallback = callback;
		// Handlers are attached only while the store is uninitialized; once it is initialized, the
		// callback fires at once with true and nothing else runs.
		if (!SoomlaStore.Initialized) {				

			StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;

			StoreEvents.OnMarketPurchase += this.OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
			StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
			Soomla.Store.StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
			StoreEvents.OnIabServiceStarted += OnIabServiceStarted;
			SoomlaStore.Initialize( storeAssets );
		} else {
			if( initBillingCallback != null ) {
				initBillingCallback( true );
			}
		}
	}

	public void OnMarketItemsRefreshFinished( List<MarketItem> marketItems ) {
		Util.Log("OnMarketItemsRefreshFinished ============================================================");
		Util.Log("marketItems Count = " + marketItems.Count);
		// Logging only; the refreshed items are not kept.
		for (int i = 0; i < marketItems.Count; ++i) {
			Util.Log("marketItems - " + marketItems[i].ProductId);
			Util.Log("marketItems - " + marketItems[i].MarketCurrencyCode);
			Util.Log("marketItems - " + marketItems[i].MarketDescription);
			Util.Log("marketItems - " + marketItems[i].MarketPriceAndCurrency);
			Util.Log("marketItems - " + marketItems[i].MarketPriceMicros);
		}
	}

	public void Buy( string buyID, NativeCallback callback ) {
		// Before initialization the purchase is dropped and the callback is neither stored nor
		// invoked.
		if (!SoomlaStore.Initialized) { 
			Util.Log("SoomlaStore.Initialized == false");
			return;
		}
		buyCallback = callback;
		// The outcome arrives later through OnMarketPurchase or OnMarketPurchaseCancelled, which
		// report to the stored callback.
		StoreInventory.BuyItem(buyID);
	}

	public void OnUnexpectedErrorInStore( string msg ) {
		Util.Log ("OnUnexpectedErrorInStore = " + msg);
	}

	public void OnSoomlaStoreInitialized() {  
		// Starts the billing service in the background before reporting success to InitBilling's
		// caller.
		SoomlaStore.StartIabServiceInBg();
		if( initBillingCallback != null ) {
			initBillingCallback( true );
		}
	} 

	public void OnIabServiceStarted() {
	}

	public void OnMarketPurchase( PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload ) {
		Debug.Log( "구매 성공 " );
		foreach( string key in payload.Keys ) {
			Util.Log("key : " + key + " / values : " + payload[key]);
		}
		// The originalJson payload entry goes to Client.PlayerPref.Set under the key Receipt, then
		// to the callback as its message.
		Client.PlayerPref.Set( "Receipt", payload["originalJson"] );
		if( buyCallback != null ) {
			buyCallback( true, payload["originalJson"] );
		}
	}

	public void OnMarketPurchaseCancelled( PurchasableVirtualItem pvi ) {
		Debug.Log( "구매 실패 " );
		// Cancellation reports false with an empty message.
		if( buyCallback != null ) {
			buyCallback( false );
		}
	}

	public void Authenticate( Action<bool> callback ) {
		Social.localUser.Authenticate( callback );
	}

	public bool authenticated() {
		return Social.localUser.authenticated;
	}

	public ILocalUser GetLocalUser() {
		return Social.localUser;
	}
	
	public void Disconnect() {
		Common.EAccountLoginType type = Singleton<UserInfo>.Instance.LoginType;
		// Only a Play Games login has a sign-out call; Cocos and any other login type do nothing.
		switch (type) {
		case Common.EAccountLoginType.GPGS:
			NerdGPG.Instance ().signOut ();
			break;
		case Common.EAccountLoginType.Cocos:
			break;
		}
	}

	public void DisconnectFacebook() {
		FB.Logout();
	}

	public bool IsConnectedFacebook() {
		// Reports whether the SDK finished initializing, not whether a user is logged in;
		// IsFacebookLogin answers that.
		return FB.IsInitialized;
	}

	public bool IsFacebookLogin() {
		return FB.IsLoggedIn;
	}

	public string GetFacebookUserID() {
		return FB.UserId;
	}

	public void InitFacebookWithLogIn() {
		// Starts the login flow: OnFacebookInit reports success at once for an existing session,
		// otherwise it asks for public_profile and user_friends.
		FB.Init(OnFacebookInit );
	}

	public void InitFacebook() {
		FB.Init( );
	}

	public void OnFacebookInit() {
		if( FB.IsLoggedIn ) {
			if( FacebookLoginCallback != null ) {
				FacebookLoginCallback( true );
			}
		} else {
			OnFacebookLogin();
		}
	}

	public void OnFacebookLogin() {
		FB.Login("public_profile,user_friends", OnFacebookLoginCallBack);
	}

	public void OnFacebookLoginCallBack( FBResult result ) {
		if( FacebookLoginCallback == null ) {
			return;
		}
		// An SDK error takes precedence; a result without an error but with no active session
		// reports a localized string instead.
		if( result.Error != null ) {
			FacebookLoginCallback( false, result.Error.ToString() );
		} else if( !FB.IsLoggedIn ) {
			FacebookLoginCallback( false , Util.GetString("3328") );
		} else {
			FacebookLoginCallback( true );
		}
	}

	public void GetFacebookUserInfo() {
		FB.API ("/me?fields=id,name,picture", Facebook.HttpMethod.GET, OnGetFacebookUserInfo);
	}

	public void OnGetFacebookUserInfo( FBResult result ) {
		// Each Graph reply handler does nothing while its delegate is unset, so assign
		// FacebookUserInfo before calling GetFacebookUserInfo; any non-empty reply text counts as
		// success and is passed on raw.
		if( FacebookUserInfo == null ) {
			return;
		}
		if( !string.IsNullOrEmpty( result.Text ) ) {
			FacebookUserInfo( true, result.Text );
		} else {
			FacebookUserInfo( false );
		}
	}

	public void GetFacebookFriendList() {
		// Asks for up to 1000 friends with id, name and picture in one request.
		FB.API ("/me/friends?fields=id,name,picture&&limit=1000", Facebook.HttpMethod.GET, OnGetFacebookFriendList);
	}

	public void OnGetFacebookFriendList( FBResult result ) {
		
		if( FacebookFriendListCallback == null ) {
			return;
		}
		if( !string.IsNullOrEmpty( result.Text ) ) {
			FacebookFriendListCallback( true, result.Text );
		} else {
			FacebookFriendListCallback( false );
		}
	}

    public void GetFacebookInviteList()
    {
        FB.API("/me/invitable_friends?fields=id,name,picture&&limit=1000", Facebook.HttpMethod.GET, OnGetFacebookInviteList);
    }

    public void OnGetFacebookInviteList(FBResult result)
    {
        if (FacebookInviteListCallback == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(result.Text))
        {
            FacebookInviteListCallback(true, result.Text);
        }
        else
        {
            FacebookInviteListCallback(false);
        }
    }

	public void SendFacebookInviteMessage( string msg, string id, FacebookDelegate callBack ) {
		string[] ides = new string[1] { id };

		// Sends the request to a single recipient; callBack gets the result directly, and
		// OnSendFacebookInviteMessage has a matching signature for that role.
		FB.AppRequest( msg, ides, null,null, null,string.Empty , "Codex_Warrior", callBack );
	}

	public void OnSendFacebookInviteMessage( FBResult result ) {
		if( FacebookInviteResultCallback == null ) {
			return;
		}
		// Any non-empty error reports false; otherwise the reply text goes back with true.
		if( !string.IsNullOrEmpty( result.Error ) ) {
			FacebookInviteResultCallback( false );
		} else {
			FacebookInviteResultCallback( true, result.Text );
		}
		Util.Log( "OnSendFacebookInviteMessage = " + result.Text );
	}

	protected override void OnDestroy() {
		base.OnDestroy ();
		// Stops the background billing service and detaches the store handlers; removing a handler
		// that was never added leaves the event unchanged.
		SoomlaStore.StopIabServiceInBg();
		StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		StoreEvents.OnUnexpectedErrorInStore -= OnUnexpectedErrorInStore;
		Soomla.Store.StoreEvents.OnMarketItemsRefreshFinished -= OnMarketItemsRefreshFinished;
		StoreEvents.OnIabServiceStarted -= OnIabServiceStarted;
	}
	#region Anlytics

	public void InitAnalytics(){

		// Attribution data is only written to the debug log.
		Kochava.AttributionCallback attributionCallback = new Kochava.AttributionCallback(AttributionCallback);
		Kochava.SetAttributionCallback(attributionCallback);

	}
	private static void AttributionCallback(string data) {
		Debug.Log("Attribution Data " + data);
	}
	// send 
	public void SendAnalytics(string key, string value){
		// Every overload below builds an &-separated value string and ends here with one FireEvent
		// call.
		Kochava.FireEvent(key, value);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, string value ){
		SendAnalytics(Client.Const.Analytics.GetKey(type), value);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, string userName, Common.EAccountLoginType loginType){
		// Example: user hero with login type GPGS gives hero&GPGS.
		string analyticsStr =  string.Format ("{0}&{1}", userName, loginType.ToString());
		SendAnalytics(type, analyticsStr);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, string userName, DateTime serverTime){
		// DateTime.ToString uses the current culture, so the T= part varies with device settings.
		string analyticsStr =  string.Format ("{0}&T={1}",userName, serverTime.ToString());
		SendAnalytics(type, analyticsStr);
		
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, string userName, uint level){
		// Example: user hero at level 12 gives hero&LV=12.
		string analyticsStr =  string.Format ("{0}&LV={1}",userName, level.ToString());
		SendAnalytics(type, analyticsStr);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, string userName, uint level, string friendName){
		string analyticsStr =  string.Format ("{0}&LV={1}&F={2}", userName, level.ToString(), friendName.ToString());
		SendAnalytics(type, analyticsStr);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, Client.Enum.AnalyticsCurrencyType currencyType, uint currencyValue, Client.Enum.AnalyticsWhereType whereType){
		// Example: Gold and 500 give Gold=500& followed by the where-type name.
		string analyticsStr =  string.Format ("{0}={1}&{2}", currencyType.ToString(), currencyValue.ToString(), whereType.ToString());
		SendAnalytics(type, analyticsStr);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, Client.Enum.AnalyticsCurrencyType currencyType, uint currencyValue, Client.Enum.AnalyticsWhereType whereType, string productName){
		string analyticsStr =  string.Format ("{0}={1}&{2}&{3}", currencyType.ToString(), currencyValue.ToString(), whereType.ToString(), productName);
		SendAnalytics(type, analyticsStr);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, Client.Enum.AnalyticsCurrencyType currencyType, string currencyValue, Client.Enum.AnalyticsWhereType whereType, string productName){
		string analyticsStr =  string.Format ("{0}={1}&{2}&{3}", currencyType.ToString(), currencyValue, whereType.ToString(), productName);
		SendAnalytics(type, analyticsStr);
	}
	public void SendAnalytics(Client.Enum.AnalyticsType type, Common.EShopConsumeType consumeType, uint currencyValue, Client.Enum.AnalyticsWhereType whereType, string productName){
		Client.Enum.AnalyticsCurrencyType currency = Client.Enum.AnalyticsCurrencyType.Cash;
		// Consume types outside these four keep the Cash default.
		switch (consumeType) {
		case Common.EShopConsumeType.Cash:		currency  = Client.Enum.AnalyticsCurrencyType.Cash;	break;
		case Common.EShopConsumeType.Gold:		currency  = Client.Enum.AnalyticsCurrencyType.Gold;	break;
		case Common.EShopConsumeType.Talmeria_Point:	currency  = Client.Enum.AnalyticsCurrencyType.Talmeria;	break;
		case Common.EShopConsumeType.Rune:		currency  = Client.Enum.AnalyticsCurrencyType.Rune;	break;
		}
		string analyticsStr =  string.Format ("{0}={1}&{2}&{3}", currency.ToString(), currencyValue.ToString(), whereType.ToString(), productName);
		SendAnalytics(type, analyticsStr);
	}
	#endregion
}
