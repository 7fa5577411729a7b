/*
 * Wraps the Facebook SDK in a lazily created singleton whose constructor starts FB.Init, and the
 * init callback sets the flag that Initialized returns. Login keeps the caller's callback and asks
 * for permissions, and AuthCallback sets the static status from FB.IsLoggedIn and passes that
 * result on. Reading status while it is not started or logging in, with a user logged in, fires a
 * Graph "me" call whose callback stores the name and sets status to complete.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;
using zenmetor.Telbeto;

public class BasicFacebook : FacebookWrapper
{

	/// <summary>
	/// Created on first read of instance, and the private constructor blocks any other creation.
	/// </summary>
	private static BasicFacebook _instance;
    private static FacebookStatus _status = FacebookStatus.NOT_STARTED;

    private bool _initialized;

	public new bool Initialized ()
	{
		return _initialized;
	}

    public static BasicFacebook instance
	{
		get
		{
			if (_instance == null )
			{
				_instance = new BasicFacebook();
			}
			
			return _instance;
		}
	}

	private BasicFacebook()
	{
		Debug.Log("Initializing Facebook Interface");
		FB.Init(OnInitComplete, OnHideUnity, null);
	}

	private void OnInitComplete()
	{
		Debug.Log("Facebook Init Is Complete");
		_initialized = true;
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("OnHideUnity: " + isGameShown);
	}
	
	private System.Action<bool> loginCallback;
	public void Login(System.Action<bool> callback)
	{
		Debug.Log("Facebook Login Called");
		// Only the latest callback is kept, so a second Login before the first answer replaces it.
		loginCallback = callback;
		
		FB.Login("public_profile,email,user_friends", AuthCallback);
	}
	
	System.Action<bool> externalLoginCallback;
    private void AuthCallback(FBResult result)
	{
		Debug.Log("AUTH CALLBACK " + result.Text + " " + result.Error);
		if (FB.IsLoggedIn) 
		{
			Debug.Log("User logged in: " + FB.UserId);
			// LOGGING_IN rather than COMPLETE, because the name is fetched later, when status is
			// read.
			_status = FacebookStatus.LOGGING_IN;
		} 
		else
		{
			Debug.Log("User cancelled login");	
			_status = FacebookStatus.ERROR;
		}

        if (loginCallback != null)
        {
            loginCallback(FB.IsLoggedIn);
        }
    }
	
    public void Logout()
	{
		_status = FacebookStatus.NOT_STARTED;
		FB.Logout();
	}

	public new string auth
	{
		get { return FB.AccessToken; }
	}

	public new string id
	{
		// Empty string, not null, when the SDK has no user id.
		get { return FB.UserId != null ? FB.UserId.ToString() : string.Empty; }
	}

    string _name = string.Empty;
	public new string name
	{
		get { return _name; }
	}

	public new FacebookStatus status
	{
		get
		{
			// Each read in these states sends another request, and the value returned is the one
			// held before any answer arrives.
			if(_status == FacebookStatus.NOT_STARTED || _status == FacebookStatus.LOGGING_IN)
			{
				if( FB.IsLoggedIn )
				{
					FB.API( "me", Facebook.HttpMethod.GET, FacebookStatusCallback, null );
				}
			}
			
			return _status;
		}
	}

    private void FacebookStatusCallback(FBResult response)
    {
        var facebookUsernameValue = Facebook.MiniJSON.Json.Deserialize(response.Text) as Dictionary<string, object>;

        _name = facebookUsernameValue["name"].ToString();
        if (name == null)
        {
            _status = FacebookStatus.ERROR;
        }
        else
        {
            _status = FacebookStatus.COMPLETE;
        }
    }
}
