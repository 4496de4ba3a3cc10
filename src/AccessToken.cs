/*
 * Shows three on-screen buttons, and each one starts a coroutine that posts a form to a Google
 * OAuth or Android Publisher endpoint and then logs the response. A shared isLoading flag is set
 * when a request starts and cleared once its response is logged. While it is set, OnGUI ignores
 * further clicks.
 */
using UnityEngine;
using System.Collections;

public class AccessToken : MonoBehaviour 
{
	/// <summary>
	/// True from the start of a request coroutine until its response has been logged; each button
	/// in OnGUI checks it before starting another request.
	/// </summary>
	bool isLoading;
	public string serverAddr;
	
	private void Start() 
	{
		isLoading = false;
	}
	
	private void OnGUI() 
	{
		// The buttons are 100 by 100 pixels and stacked 110 pixels apart, at y = 10, 120 and 230.
		if(GUI.Button(new Rect(10,10,100,100),"GetAccessToken"))
		{
			if(isLoading == false)
				StartCoroutine(GetAccessToken());
		}
		

		if(GUI.Button(new Rect(10,120,100,100),"GetRefreshToken"))
		{
			if(isLoading == false)
				StartCoroutine(GetRefreshToken());
		}
		
		if(GUI.Button(new Rect(10,230,100,100),"GetInappproduct"))
		{
			if(isLoading == false)
				StartCoroutine(GetInAppProduct());
		}
		
	}
	
	IEnumerator ServerTest()
	{
		WWW www = new WWW(serverAddr);
		yield return www;
		Util.Log (www.text);
		yield return 0;
	}
	
	IEnumerator GetAccessToken()
	{
		isLoading = true;
		WWWForm form = new WWWForm();
		form.AddField("code",string.Empty);
		form.AddField("client_id",string.Empty);
		form.AddField("client_secret",string.Empty);
		// The out-of-band redirect URI together with grant_type authorization_code selects the
		// installed-app authorization-code exchange at the token endpoint.
		form.AddField("redirect_uri","urn:ietf:wg:oauth:2.0:oob");
		form.AddField("grant_type","authorization_code");
		
		WWW www = new WWW("https://accounts.google.com/o/oauth2/token",form);
		yield return www;
		Util.Log (www.text);
		isLoading = false;
		yield return 0;
	}
	
	IEnumerator GetRefreshToken()
	{
		isLoading = true;
		WWWForm form = new WWWForm();
		form.AddField("client_id",string.Empty);
		form.AddField("client_secret",string.Empty);
		form.AddField("refresh_token",string.Empty);
		form.AddField("grant_type","refresh_token");
		
		// Only the encoded body bytes are passed, so the POST goes out without the form's own
		// headers; those headers are logged below for inspection only.
		WWW www = new WWW("https://accounts.google.com/o/oauth2/token",form.data);
		
		
		Util.Log("Form Header  = " +form.headers.ToString());
		Util.Log("Form Data  = " +form.data.ToString());
		
		yield return www;
		
		// Each response header is logged as a key line followed by a value line, before the body.
		foreach(string key in www.responseHeaders.Keys)
		{
			Util.Log("responseHeaders key = " + key);
			Util.Log("responseHeaders value = " + www.responseHeaders[key]);
		}
		
		Util.Log (www.text);
		isLoading = false;
		yield return 0;
	}
	
	IEnumerator GetInAppProduct()
	{
		isLoading = true;
		WWWForm form = new WWWForm();
		form.AddField("access_token",string.Empty);
		
		// Posts the access token in the request body to the in-app products resource of one
		// application.
		WWW www = new WWW("https://www.googleapis.com/androidpublisher/v2/applications/com.evteto.codex.warrior/inappproducts",form.data);
		
		
		Util.Log("Form Header  = " +form.headers.ToString());
		Util.Log("Form Data  = " +form.data.ToString());
		
		yield return www;
		
		foreach(string key in www.responseHeaders.Keys)
		{
			Util.Log("responseHeaders key = " + key);
			Util.Log("responseHeaders value = " + www.responseHeaders[key]);
		}
		
		Util.Log (www.text);
		isLoading = false;
		yield return 0;
	}
}
