/*
 * Logs in and out of Facebook and posts the room photo; after a log-in, or on wake if already
 * logged in, it asks the Graph API for the user's name and stores it in UserName. The calls answer
 * through callbacks, so UserName stays unset until NameCallback succeeds, and a failed lookup
 * leaves it unchanged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Facebook.Unity;

public class FB_Utils : MonoBehaviour {

	public string UserName { get; private set; }

	void Awake()
	{
		if (FB.IsLoggedIn)
		{
			ReadUserName();
		}
	}

	public void CallFBLogin()
	{
		FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, LoginCallback);
	}

	void LoginCallback(ILoginResult result)
	{
		if (result.Error == null && FB.IsLoggedIn)
		{
			ReadUserName();
		}
		else
		{
			Debug.Log("FB log-in failed: " + result.Error);
		}
	}

	void ReadUserName()
	{
		FB.API("me?fields=name", HttpMethod.GET, NameCallback);
	}

	void NameCallback(IGraphResult result)
	{
		if (result.Error == null)
		{
			UserName = result.ResultDictionary["name"].ToString();
		}
	}

	public void CallFBLogout()
	{
		FB.LogOut();
		UserName = string.Empty;
	}

	// Posts the room photo, then tells the room screen how it went.
	public void ShareScreenOnFB()
	{
		WWWForm form = new WWWForm();
		// File.ReadAllBytes throws if no capture exists yet, so nothing is posted and no callback
		// runs.
		form.AddBinaryData("image", File.ReadAllBytes(Application.persistentDataPath + "/CAPTURE/room.png"), "room.png");
		FB.API("me/photos", HttpMethod.POST, ShareCallback, form);
	}

	void ShareCallback(IGraphResult result)
	{
		Interfejs interfejs = GameObject.Find("Interfejs").GetComponent<Interfejs>();
		if (result.Error == null)
		{
			interfejs.ShowMessageOK();
		}
		else
		{
			Debug.Log("FB share failed: " + result.Error);
			interfejs.ShowMessageError();
		}
	}
}
