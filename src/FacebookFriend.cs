using UnityEngine;
using System.Collections;
using Zenmetor.Localization;
using Prime31;


/// <summary>
/// Control for a graphical representation for a facebook friend
/// in various situations including selecting, inviting and friending.
/// </summary>
public class FacebookFriend : MonoBehaviour
{
	public UILabel NameLabel;
	public UITexture PictureTexture;
	
	private FacebookFriendData _facebookFriendData;
	private System.Action< FacebookFriendData > _callback;

	private bool pictureLoaded;
	private bool holdingSlot;
	
	public void Set( FacebookFriendData facebookFriendData, System.Action< FacebookFriendData > callback )
	{
		_facebookFriendData = facebookFriendData;
		_callback = callback;
		
		if ( NameLabel != null )
		{
			NameLabel.text = _facebookFriendData.name;
		}
	}
	
	/// <summary>
	/// The picture is requested only once per item, and only if Set ran before the item became
	/// enabled.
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
	
	IEnumerator LoadPicture()
	{
		// Waits for a free slot under the cap shared with every friend item. The slot is held
		// until the download completes or the item is disabled.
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

		// If the item is disabled first, OnDisable releases the slot instead. FacebookFriendSelect
		// resets the count when it is destroyed.
		holdingSlot = false;
		FacebookFriendSelect.CoroutineCount--;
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
}
