using UnityEngine;
using System.Collections;
using Zenmetor.Localization;
using Prime31;

/// <summary>
/// Control for a graphical representation for a facebook friend who does
/// not have the Baseball app installed.  This is used in the invite friends
/// context.
/// </summary>
public class FacebookFriendCheckbox : MonoBehaviour
{
	public UILabel NameLabel;
	public UITexture PictureTexture;

	/// <summary>
	/// Holds the data passed to Set for every later callback and for the picture download.
	/// </summary>
	private FacebookFriendData _facebookFriendData;
	private System.Action< FacebookFriendData > _callback;
	private System.Action< FacebookFriendData, bool > _checkboxClickedCallback;

	private bool pictureLoaded;
	private bool holdingSlot;
	
	public void Set( FacebookFriendData facebookFriendData, System.Action< FacebookFriendData > callback, System.Action< FacebookFriendData, bool > checkboxClickedCallback )
	{
		_facebookFriendData = facebookFriendData;
		_callback = callback;
		_checkboxClickedCallback = checkboxClickedCallback;
		
		if ( NameLabel != null )
		{
			NameLabel.text = _facebookFriendData.name;
		}
	}

	/// <summary>
	/// This is the general gateway for when someone chooses a friend from the
	/// Facebook friends list that is passed in.
	/// </summary>
	public void DoAction()
	{
		if ( _callback != null )
		{
			_callback( _facebookFriendData );
		}
	}

	/// <summary>
	/// The picture is requested only once, and only when Set ran before the item was enabled.
	/// </summary>
	void OnEnable()
	{
		if ( PictureTexture != null && _facebookFriendData != null && pictureLoaded == false )
		{
			StartCoroutine( LoadPicture() );
		}
	}

	void OnDisable()
	{
		if ( holdingSlot )
		{
			holdingSlot = false;
			FacebookFriendSelect.CoroutineCount--;
		}
	}

	/// <summary>
	/// Gets called when the user toggles this friend select/deselect via the checkbox.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	public void OnCheckboxActivate( bool active )
	{
		if ( _checkboxClickedCallback != null )
		{
			_checkboxClickedCallback( _facebookFriendData, active );
		}
	}

	/// <summary>
	/// Needed by the dialog for sending the request to Facebook.
	/// </summary>
	/// <returns>The facebook friend data.</returns>
	public FacebookFriendData GetFacebookFriendData()
	{
		return _facebookFriendData;
	}

	/// <summary>
	/// This shares FacebookFriendSelect.CoroutineCount with FacebookFriend. Both kinds of item
	/// therefore count against one cap on concurrent picture downloads.
	/// </summary>
	IEnumerator LoadPicture()
	{
		while( !FacebookFriendSelect.CanStartCoroutine )
		{
			yield return new WaitForSeconds( 0.01f );
		}
		
		FacebookFriendSelect.CoroutineCount++;
		holdingSlot = true;

		WWW www = new WWW( _facebookFriendData.pictureUrl );
		yield return www;
		PictureTexture.material.mainTexture = www.texture;
		PictureTexture.MakePixelPerfect();

		pictureLoaded = true;

		holdingSlot = false;
		FacebookFriendSelect.CoroutineCount--;
	}
}
