using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenmetor.Localization;
using Prime31;

/// <summary>
/// This is the dialog UI that the ShellManager or other things opens
/// to present the user with a very quick to display with a Table
/// and asynchronous loaded images for selecting Facebook friends.
/// </summary>
public class FacebookFriendSelect : UIDialog
{

	public GameObject InstalledFriendsArea;
	public GameObject NotInstalledFriendsArea;
	public UIVTable InstalledFriendsTable;
	public UIVTable NotInstalledFriendsTable;
	public GameObject facebookFriendPrefab;
	public GameObject facebookFriendCheckboxPrefab;
	public GameObject loadMoreFriendsPrefab;

	public GameObject FacebookFriendsActive;
	public GameObject FacebookFriendsInactive;
	public GameObject InviteFriendsActive;
	public GameObject InviteFriendsInactive;

	private List< string > selectedFriendIDs = new List< string >();
	private GameObject currentMoreButton;
	private bool bPlayActive = false;
	private bool installedIsDone = false;
	private bool notInstalledIsDone = false;
	/// <summary>
	/// Above this many not-installed friends, the invite list is not built. Invite then goes to the
	/// wrapper's request with an empty list instead.
	/// </summary>
	private int maxFriendsAllowed = 400;
	private bool canShowInviteFriends = true;
	/// <summary>
	/// This is shared by every friend item's picture download and reset to 0 when the dialog is
	/// destroyed.
	/// </summary>
	public static int CoroutineCount;
	private static int coroutineCap = 200;

	public static bool CanStartCoroutine
	{
		// A download may start while the count equals the cap. With a cap of 200, a 201st download
		// can still begin.
		get{ return CoroutineCount <= coroutineCap; }
	}

	/// <summary>
	/// Both areas stay hidden until every list has been built. The two lists are built by
	/// concurrent coroutines.
	/// </summary>
	public void Set( IList< FacebookFriendData > installed, IList< FacebookFriendData > notInstalled )
	{
		FacebookFriendsActive.SetActive( false );
		InstalledFriendsArea.SetActive( false );
		
		InviteFriendsActive.SetActive( false );
		NotInstalledFriendsArea.SetActive( false );

		// Do not allow the user to invite more friends than
		// Facebook allows (for performance purposes, and to be in line with FB).
		if ( notInstalled.Count <= maxFriendsAllowed )
		{
			StartCoroutine( CreateFriendItem( notInstalled, false ) );
		}
		else
		{
			// Marks the invite list as done so the completion check still fires when only the
			// installed list is built.
			notInstalledIsDone = true;
			canShowInviteFriends = false;
		}

		StartCoroutine( CreateFriendItem( installed, true ) );
	}

	IEnumerator CreateFriendItem( IList< FacebookFriendData > friendList, bool installed )
	{
		if ( installed )
		{
			InstalledFriendsTable.Clear();

			foreach ( FacebookFriendData friend in friendList )
			{
				AddFriendItem( friend, InstalledFriendsTable );

				// Item creation pauses while downloads are at the cap, because each enabled item
				// can start its own picture download.
				while( CoroutineCount >= coroutineCap )
				{
					yield return new WaitForSeconds( 0.01f );
				}
			}
			
			installedIsDone = true;
		}
		else
		{
			NotInstalledFriendsTable.Clear();
			
			foreach ( FacebookFriendData friend in friendList )
			{
				AddFriendItemCheckbox( friend, NotInstalledFriendsTable );
				
				while( CoroutineCount >= coroutineCap )
				{
					yield return new WaitForSeconds( 0.01f );
				}
			}
			
			notInstalledIsDone = true;
		}

		// Whichever coroutine finishes second shows the dialog. The flags are cleared so that a
		// later Set starts again.
		if ( installedIsDone && notInstalledIsDone )
		{
			installedIsDone = false;
			notInstalledIsDone = false;

			FinishedFriendCreation();
		}
	}

	private void FinishedFriendCreation()
	{
		FacebookFriendsActive.SetActive( true );
		InstalledFriendsArea.SetActive( true );
		
		// Set before DisplayFriendsAction so that the first display plays no click sound.
		bPlayActive = true;
		
		InviteFriendsActive.SetActive( false );
		NotInstalledFriendsArea.SetActive( false );
		
		DisplayFriendsAction();
	}

	public void DisplayFriendsAction()
	{
		FacebookFriendsActive.SetActive( true );
		InstalledFriendsArea.SetActive( true );
		
		InviteFriendsActive.SetActive( false );
		NotInstalledFriendsArea.SetActive( false );
		
		// bPlayActive is true while the friends tab is showing. The click plays only when
		// switching tabs.
		if ( bPlayActive == false )
		{
			AppManager.Instance.GameSoundManager.PlayUIClick();
			bPlayActive = true;
		}
	}
	
	public void InviteFriendsAction()
	{
		if ( canShowInviteFriends == false )
		{
			List< string > emptyList = new List< string >();

			ASocial_Wrapper.Instance.Facebook.SendAppRequest( emptyList, true );
		}
		else
		{
			FacebookFriendsActive.SetActive( false );
			InstalledFriendsArea.SetActive( false );
			
			InviteFriendsActive.SetActive( true );
			NotInstalledFriendsArea.SetActive( true );
			
			if ( bPlayActive == true )
			{
				AppManager.Instance.GameSoundManager.PlayUIClick();
				bPlayActive = false;
			}
		}
	}

	private void AddFriendItemCheckbox( FacebookFriendData friendData, UIVTable Table )
	{
		GameObject facebookFriendlObject = ( GameObject ) Instantiate( facebookFriendCheckboxPrefab );
		
		if ( facebookFriendlObject != null )
		{
			Table.AddItem( facebookFriendlObject );
			
			FacebookFriendCheckbox FacebookFriend = facebookFriendlObject.GetComponent< FacebookFriendCheckbox >();
			FacebookFriend.Set( friendData, InviteFriendAction, InviteFriendSelected );
			
			SetForwardEventsTarget( facebookFriendlObject, Table.gameObject );
		}
	}

	/// <summary>
	/// Adds or removes a friend to the list to invite upon checkbox
	/// change.
	/// </summary>
	private void InviteFriendSelected( FacebookFriendData facebookFriendData, bool selected )
	{
		// List.Remove drops only the first matching ID, so each select should be paired with one
		// deselect.
		if ( selected == true )
		{
			selectedFriendIDs.Add( facebookFriendData.id );
		}
		else
		{
			selectedFriendIDs.Remove( facebookFriendData.id );
		}
	}

	/// <summary>
	/// Hey, folks, keep in mind that AddItem() already positions the item, no need to
	/// position it.
	/// </summary>
	/// <param name="friendData">Friend data.</param>
	/// <param name="Table">Table.</param>
	private void AddFriendItem( FacebookFriendData friendData, UIVTable Table )
	{
		GameObject facebookFriendlObject = ( GameObject ) Instantiate( facebookFriendPrefab );

		if ( facebookFriendlObject != null )
		{
			Table.AddItem( facebookFriendlObject );
			
			FacebookFriend FacebookFriend = facebookFriendlObject.GetComponent< FacebookFriend >();
			FacebookFriend.Set( friendData, PlayWithFriendAction );

			SetForwardEventsTarget( facebookFriendlObject, Table.gameObject );
		}
	}
	
	/// <summary>
	/// Gets called when the user selected a friend and we are going to request
	/// the match with them on the server.
	/// </summary>
	/// <param name="friendData">Friend data.</param>
	public void PlayWithFriendAction( FacebookFriendData friendData )
	{
		AppManager.Instance.GameSoundManager.PlayHitBall( Vector3.zero, true, false );
		
		AppManager.Instance.StorageManager.FacebookMatch( friendData.id, FacebookMatchCallback );
	}
	
	/// <summary>
	/// Gets called when someone chooses a friend to invite to this application. This
	/// should only be called from the NotInstalledFriendsTable.
	/// </summary>
	/// <param name="friendData">Friend data.</param>
	public void InviteFriendAction( FacebookFriendData friendData )
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();

		ASocial_Wrapper.Instance.Facebook.SendAppRequest( friendData );
		
		if ( controller ) 
		{
			controller.Dismiss();
		}
	}
	
	public void FacebookMatchCallback( StartGameParams pars )
	{
		// Whatever the outcome, the progress popup is hidden and the dialog is dismissed.
		NetworkPopupsManager.Instance.HideNetworkProgress();

		if( pars == null )
		{
			ShellManager.Instance.ShowErrorMessageDialog( Strings.GetString( "Could not find opponent" ), null );
		}
		else if( pars.Error == false )
		{
			AppManager.Instance.StorageManager.LoadActiveGame( pars.GameData.ToMetaData(), OnLoadGameplay );
		}
		else
		{
			Debug.Log("ERROR: " + pars.ErrorDescription);
			ShellManager.Instance.ShowErrorMessageDialog( pars.ErrorDescription, null );
		}
		
		if ( controller ) 
		{
			controller.Dismiss();
		}

	}

	private void OnLoadGameplay( bool success )
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		if ( success )
		{
			Loading.LoadGameplay();
		}
	}

	public void InviteMultipleFriendsAction() {

		foreach( string uid in selectedFriendIDs )
		{
			Debug.Log( "Selected friend: " + uid );
		}

		// Sends every selected ID in one request, even when the list is empty.
		ASocial_Wrapper.Instance.Facebook.SendAppRequest( selectedFriendIDs, false );

		if ( controller ) 
		{
			controller.Dismiss();
		}
	}

	public void CancelAction () {
		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		if (controller) {
			controller.Dismiss();			
		}
	}

	/// <summary>
	/// Nessessary for preserving scrolling of the NGUI tables created.
	/// </summary>
	/// <param name="original">Original.</param>
	/// <param name="target">Target.</param>
	void SetForwardEventsTarget( GameObject original, GameObject target )
	{		
		UIForwardEvents[] forwardEventList = original.GetComponentsInChildren< UIForwardEvents >( true );
		
		for ( int i = 0;  i < forwardEventList.Length; ++i )
		{
			forwardEventList[ i ].target = target;
		}
	}

	void OnDestroy()
	{
		// Downloads stopped by destroying their items never decrement the count. Resetting it here
		// keeps the next dialog from waiting forever on the cap.
		CoroutineCount = 0;
	}
}
