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
	
	IEnumerator LoadPicture()
	{
		// Waits for a free slot under the cap shared with every friend item. The slot is held
		// until the download completes.
		while( !FacebookFriendSelect.CanStartCoroutine )
		{
			yield return new WaitForSeconds( 0.01f );
		}

		FacebookFriendSelect.CoroutineCount++;

		WWW www = new WWW( _facebookFriendData.pictureUrl );
		yield return www;
		PictureTexture.material.mainTexture = www.texture;
		PictureTexture.MakePixelPerfect();

		pictureLoaded = true;

		// This decrement only runs if the coroutine finishes. FacebookFriendSelect resets the
		// count when it is destroyed.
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
