// Stand-in for the Google Play Games plugin (NerdGPG, GPGSocial): a local sign-in answering through its callback.
using System;
using UnityEngine.SocialPlatforms;

public class NerdGPG
{
	static NerdGPG instance;
	public bool SignedIn;
	// The held player {id, name}.
	public string[] Player = { "g-100001", "Player" };

	public static NerdGPG Instance() => instance ??= new NerdGPG();
	public void signIn(Action<bool> callback) { SignedIn = true; callback?.Invoke(true); }
	public void signOut() { SignedIn = false; }
}

public class GPGSocial : ISocialPlatform, ILocalUser
{
	public ILocalUser localUser => this;
	public void Authenticate(ILocalUser user, Action<bool> callback) => NerdGPG.Instance().signIn(callback);
	public void Authenticate(Action<bool> callback) => NerdGPG.Instance().signIn(callback);
	public bool authenticated => NerdGPG.Instance().SignedIn;
	public string userName => authenticated ? NerdGPG.Instance().Player[1] : "";
	public string id => authenticated ? NerdGPG.Instance().Player[0] : "0";
}
