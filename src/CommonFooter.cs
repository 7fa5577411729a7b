/*
 * Drives the shell's bottom bar. Init highlights the first tab, creates four help markers at
 * anchor transforms, spawns extra Android buttons beside the settings button and hides a logo
 * object under the parent. Once storage reports Ready, Update runs every frame: it copies the
 * user's name, win and loss counts and uniform colours into the labels and sprites, then shows at
 * most one help marker, chosen by a fixed priority. Tab handlers forward to ShellManager and move
 * the highlighted background. The spawned buttons send their click messages back to this object,
 * whose handlers swap button sprites through ChangeButtonSprite.
 */
using System;
using Labs.WSA.Data;
using UnityEngine;
using Zenmetor.Localization;

public class CommonFooter : ShellMenu
{
	/// <summary>
	/// Highlight backgrounds indexed by tab, as the press handlers use them: 0 play, 1 team, 2
	/// store, 3 stats, 4 settings, 5 compete. The array therefore needs at least six entries for
	/// CompetePressed to work.
	/// </summary>
	public GameObject [] ActiveBackgrounds;

	public UILabel UserNameLabel;
	public UILabel WinsTitleLabel;
	public UILabel WinsNumberLabel;
	public UILabel LossesTitleLabel;
	public UILabel LossesNumberLabel;

	public UILabel UserFirstInitialLabel;

	public UISprite HelmetBase;
	public UISprite HelmetBill;

	public Transform GameButtonHelpLocation;
	public Transform StoreButtonHelpLocation;
	public Transform ChangeNameHelpLocation;
	public Transform StatsButtonHelpLocation;
	
	/// <summary>
	/// Help markers created in Init from the matching help-location anchors. Update toggles them,
	/// and it null-checks each one before use.
	/// </summary>
	GameObject helpItemGames;
	GameObject helpItemStore;
	GameObject helpItemChangeName;
	GameObject helpItemStats;

	/// <summary>
	/// Created at runtime by InitAgsButton only when IsPgsSupported is false, so otherwise it stays
	/// null. UpdateAndroidGameServicesButton checks for that.
	/// </summary>
	public GameObject AgsGameObj;
	public UIButtonMessage AgsButton;

	public GameObject GiftingGameObj;
	public UIButtonMessage GiftingButton;

	public GameObject SupportObj;
	public UIButtonMessage SupportButton;

	public override void Init()
	{
		base.Init ();

		// Start with the play tab highlighted.
		SetActiveBackground(0);

		helpItemGames = ShellManager.Instance.SetupHelpItem(GameButtonHelpLocation);
		helpItemStore = ShellManager.Instance.SetupHelpItem(StoreButtonHelpLocation);
		helpItemChangeName = ShellManager.Instance.SetupHelpItem(ChangeNameHelpLocation);
		helpItemStats = ShellManager.Instance.SetupHelpItem(StatsButtonHelpLocation);

		// The game services button is added only when IsPgsSupported is false. The gifting and
		// support buttons then sit further right to leave room for it.
		if(!ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
		{
			InitAgsButton();
		}

		InitGiftingButton();
		InitSupportButton();

		// Hides a named logo object that sits beside this footer under the same parent.
		GameObject zenmetorLogo = gameObject.transform.parent.FindChild("MadeByZenmetor").gameObject;
		zenmetorLogo.SetActive(false);
	}

	void Update()
	{
		// Nothing is refreshed until storage is Ready, so the labels keep their scene values while
		// data loads.
		if(AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
		{
			UserData userData = AppManager.Instance.StorageManager.UserData;

			if(UserNameLabel != null)
			{ 
				if(userData.Name != null)
					UserNameLabel.text = userData.Name.ToUpper();
				else
					UserNameLabel.text = string.Empty;
			}
			if(WinsTitleLabel != null)
			{
				WinsTitleLabel.text = Zenmetor.Localization.Strings.GetString("WINS");
			}
			if(WinsNumberLabel != null)
			{
				// Concatenating with string.Empty turns the count into text.
				WinsNumberLabel.text = string.Empty + userData.UserStatData.OverallWins;
			}
			if(LossesTitleLabel != null)
			{
				LossesTitleLabel.text = Zenmetor.Localization.Strings.GetString("LOSSES");
			}
			if(LossesNumberLabel != null)
			{
				LossesNumberLabel.text = string.Empty + userData.UserStatData.OverallLosses;
			}

			if(UserFirstInitialLabel != null)
			{
				Color32 color;

				string strColor = null;

				// The initial is tinted with the active uniform's light colour and falls back to
				// white when none is set. The helmet below uses the dark colour with no fallback.
				strColor = userData.ActiveUniform.PrimaryLightColor;

				//default to white
				if( strColor == null )
					strColor = "0xffffff";

				color = UniformData.StringToColor(strColor);
				UserFirstInitialLabel.color = color;

				if(userData.Name != null)
				{
					// Substring(0, 1) needs at least one character, so a non-null name is expected
					// to be non-empty.
					UserFirstInitialLabel.text = string.Empty + userData.Name.Substring(0, 1).ToUpper ();
				}
				else
				{
					UserFirstInitialLabel.text = string.Empty;
				}
			}
			//set helmet color
			if(HelmetBase != null && HelmetBill != null)
			{
				Color32 color;
				string strColor = userData.ActiveUniform.PrimaryDarkColor;
				color = UniformData.StringToColor(strColor);
				HelmetBase.color = color;
				HelmetBill.color = color;
			}

			//help icons
			
			//bonus game help
			bool mustPerformBonusGameHelp = userData.DoesUserNeedBonusGameHelp();
			//draft-a-player help
			bool mustPerformDraftPickHelp = userData.DoesUserNeedDraftPickHelp();
			//franchise player help
			bool mustPerformFranchisePlayerHelp = userData.DoesUserNeedFranchisePlayerHelp();
			//change user name
			bool mustPerformChangeNameHelp = userData.DoesUserNeedChangeNameHelp();
			//collect achievements help
			bool mustPerformCollectAchievementsHelp = userData.DoesUserNeedCollectAchievementsHelp();

			// Only one marker shows per frame, by priority: bonus game on the games button, then
			// draft pick or franchise player on the store, then change name, then achievements on
			// stats. With nothing pending, all four are hidden. For example, when both bonus-game
			// and change-name help are pending, only the games marker is on.
			if(mustPerformBonusGameHelp )
			{
				if(helpItemGames != null)
					helpItemGames.SetActive(true);
				if(helpItemStore != null)
					helpItemStore.SetActive(false);
				if(helpItemChangeName != null)
					helpItemChangeName.SetActive(false);
				if(helpItemStats != null)
					helpItemStats.SetActive(false);
			}
			else if(mustPerformDraftPickHelp || mustPerformFranchisePlayerHelp)
			{
				if(helpItemStore != null)
					helpItemStore.SetActive(true);
				if(helpItemGames != null)
					helpItemGames.SetActive(false);
				if(helpItemChangeName != null)
					helpItemChangeName.SetActive(false);
				if(helpItemStats != null)
					helpItemStats.SetActive(false);
			}
			else if(mustPerformChangeNameHelp)
			{
				if(helpItemGames != null)
					helpItemGames.SetActive(false);
				if(helpItemStore != null)
					helpItemStore.SetActive(false);
				if(helpItemChangeName != null)
					helpItemChangeName.SetActive(true);
				if(helpItemStats != null)
					helpItemStats.SetActive(false);
			}
			else if(mustPerformCollectAchievementsHelp)
			{
				if(helpItemGames != null)
					helpItemGames.SetActive(false);
				if(helpItemStore != null)
					helpItemStore.SetActive(false);
				if(helpItemChangeName != null)
					helpItemChangeName.SetActive(false);
				if(helpItemStats != null)
					helpItemStats.SetActive(true);
			}
			else
			{
				if(helpItemGames != null)
					helpItemGames.SetActive(false);
				if(helpItemStore != null)
					helpItemStore.SetActive(false);
				if(helpItemChangeName != null)
					helpItemChangeName.SetActive(false);
				if(helpItemStats != null)
					helpItemStats.SetActive(false);
			}
		}
	}
		
	void OnNameTapped()
	{
		// When ProposeClick refuses the tap, the nickname dialog is not opened.
		if(ShellManager.Instance.ProposeClick(gameObject.collider) == false)
			return;

		ShellManager.Instance.ShowChangeNicknameDialog();
	}

	void PlayPressed()
	{
		ShellManager.Instance.GamePressed(true);
		SetActiveBackground(0);
	}

	void TeamPressed()
	{
		ShellManager.Instance.TeamPressed();
		SetActiveBackground(1);
	}

	void CompetePressed()
	{
		ShellManager.Instance.CompetePressed();
		SetActiveBackground(5);
	}

	void StorePressed()
	{
		ShellManager.Instance.StorePressed();
		SetActiveBackground(2);

		// The store placement ad runs only for users whose HasMonetizedCount is zero, or in any
		// debug build.
		if(AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug() )
		{
			AAds_Wrapper.Instance.ShowPlacementAd("store_launch");
		}
	}
	
	void StatsPressed()
	{
		ShellManager.Instance.StatsPressed();
		SetActiveBackground(3);
	}
	
	void SettingsPressed()
	{
		ShellManager.Instance.SettingsPressed();
		SetActiveBackground(4);
	}

	/// <summary>
	/// Deactivates every background, then activates the one at index if it is set. The loop touches
	/// every entry, so all entries must be assigned, and index must fall within the array.
	/// </summary>
	public void SetActiveBackground(int index)
	{
		foreach(GameObject go in ActiveBackgrounds)
			go.SetActive( false );

		if(ActiveBackgrounds[index] != null)
			ActiveBackgrounds[index].SetActive( true );
	}

	/// <summary>
	/// Each Init*Button method follows one pattern. It loads a prefab from Resources, parents it to
	/// the Panel child and places it at SettingsButton's world position. It removes any UIPanel so
	/// the widgets fall under the footer's panel, copies the settings button's layer and applies an
	/// offset. Finally it points the UIButtonMessage at this object so the click handlers below
	/// receive the message.
	/// </summary>
	void InitGiftingButton()
	{

		Transform root = transform.FindChild("Panel");
		Transform settingsButton = root.FindChild("SettingsButton");

		GiftingGameObj = (GameObject)Instantiate(Resources.Load("Android/AndroidGiftingButton"));
		GiftingGameObj.name = "AndroidGiftingButton";

		// The layer is set twice; the later copy from the settings button is the one that stays.
		GiftingGameObj.layer = this.gameObject.layer;
		GiftingGameObj.transform.parent = root;
		GiftingGameObj.transform.position = settingsButton.position;

		Component panel = GiftingGameObj.GetComponent<UIPanel>();
		if(panel != null)
		{
			GameObject.Destroy(panel);
		}

		GiftingGameObj.layer = settingsButton.gameObject.layer;

		if(ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
		{
			// The offset is 175 right with the game services button present and 250 without it, in
			// both cases 100 down and -1 on z.
			GiftingGameObj.transform.position += new Vector3(175f, -100f, -1f);
		}
		else
		{
			GiftingGameObj.transform.position += new Vector3(250f, -100f, -1f);
		}

		GiftingButton = GiftingGameObj.GetComponent<UIButtonMessage>();
		GiftingButton.target = this.gameObject;
	}

	void InitAgsButton()
	{
		Transform root = transform.FindChild("Panel");
		Transform settingsButton = root.FindChild("SettingsButton");

		AgsGameObj = (GameObject)Instantiate (Resources.Load ("Android/AndroidGameServicesButton"));
		AgsGameObj.name = "AndroidGameServicesButton";
		
		AgsGameObj.layer = this.gameObject.layer;

		// Scale is reset to one before reparenting.
		AgsGameObj.transform.localScale = Vector3.one;
		AgsGameObj.transform.parent = root;
		AgsGameObj.transform.position = settingsButton.position;
		
		Component panel = AgsGameObj.GetComponent<UIPanel>();
		
		if(panel != null)
		{
			GameObject.Destroy(panel);
		}
		
		AgsGameObj.layer = settingsButton.gameObject.layer;
		
		// A fixed offset of 100 right and 100 down makes this the leftmost of the three spawned
		// buttons.
		AgsGameObj.transform.position += new Vector3(100f, -100f, -1f);

		AgsButton = AgsGameObj.GetComponent<UIButtonMessage>();

		AgsButton.target = this.gameObject;
		
		// Sets the starting sprite to index 4, the same one the sign-in callback restores.
		UpdateAndroidGameServicesButton();
	}

	void InitSupportButton()
	{
		Transform root = transform.FindChild("Panel");
		Transform settingsButton = root.FindChild("SettingsButton");
		
		SupportObj = (GameObject)Instantiate(Resources.Load("Android/AndroidSupportButton"));
		SupportObj.name = "AndroidSupportButton";
		
		SupportObj.layer = this.gameObject.layer;
		SupportObj.transform.parent = root;
		SupportObj.transform.position = settingsButton.position;
		
		Component panel = SupportObj.GetComponent<UIPanel>();
		if(panel != null)
		{
			GameObject.Destroy(panel);
		}
		
		SupportObj.layer = settingsButton.gameObject.layer;
		
		if(ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
		{
			SupportObj.transform.position += new Vector3(325f, -100f, -1f);
		}
		else
		{
			SupportObj.transform.position += new Vector3(400f, -100f, -1f);
		}

		SupportButton = SupportObj.GetComponent<UIButtonMessage>();
		SupportButton.target = this.gameObject;

		// Hands the button to the support wrapper for its badge, then asks the wrapper to query
		// notifications.
		ACS_Wrapper.Instance.SetSupportBadge(SupportObj);
		ACS_Wrapper.Instance.QueryNotifications();
	}
	
	void onAndroidSupportButtonClick()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		
		// Sprite 10 marks support as opened, and ResetSupportButton puts back sprite 9. Both
		// indices are outside the scaling cases, so the size does not change.
		ChangeButtonSprite(ref SupportObj, 10);
		
		ACS_Wrapper.Instance.SupportButtonClick();
	}

	public void ResetSupportButton()
	{
		ChangeButtonSprite(ref SupportObj, 9);
	}

	void onAndroidGiftingButtonClick()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();

		AAds_Wrapper.Instance.LaunchGifting();
	}
	
	void onAndroidGameServicesButtonClick()
	{
		AppManager.Instance.GameSoundManager.PlayUIClick();
		
		// Sprite 5 marks the pressed state. A signed-in user gets the dialog at once. Otherwise a
		// progress popup shows while the sign-in coroutine runs, and the callback below restores
		// sprite 4 and hides the popup.
		ChangeButtonSprite(ref AgsGameObj, 5);
		
		if(ASocial_Wrapper.Instance.AndroidGameServices.IsSignedIn)
		{
			ShellManager.Instance.ShowAndroidGameServicesDialog();
		}
		else
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			
			StartCoroutine(ASocial_Wrapper.Instance.AndroidGameServices.AmazonInit( AmazonInitFinished ));
		}
	}
	
	void AmazonInitFinished()
	{
		ChangeButtonSprite(ref AgsGameObj, 4);

		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	/// <summary>
	/// Finds childName under gameObj and sets its UISprite to the atlas entry at spriteIndex. For
	/// indices 0 to 5 it also resizes the child: 85x85 for 0, 1, 4 and 5, and 100x73.5 for 2 and 3.
	/// Other indices keep the current scale. If the child or the sprite is missing, it logs and
	/// returns.
	/// </summary>
	void ChangeButtonSprite(ref GameObject gameObj, int spriteIndex, string childName="Background")
	{
		Transform childTransform = gameObj.transform.FindChild(childName);
		if(!childTransform)
		{
			Debug.Log("CommonFooter::ChangeButtonSprite() - childTransform is null!");
			return;
		}
		
		UISprite childSpriteCom = childTransform.gameObject.GetComponent<UISprite>();
		if(!childSpriteCom)
		{
			Debug.Log("CommonFooter::ChangeButtonSprite() - childSpriteCom is null!");
			return;
		}
		
		// spriteIndex indexes the atlas sprite list directly, so it must be below that list's
		// count.
		childSpriteCom.spriteName = childSpriteCom.atlas.spriteList[spriteIndex].name;
		
		switch (spriteIndex)
		{
			case 0:
			case 1:
				childTransform.localScale = new Vector3(85f, 85f, 1f);
				break;
			case 2:
			case 3:
				childTransform.localScale = new Vector3(100f, 73.5f, 1f);
				break;
			case 4:
			case 5:
				childTransform.localScale = new Vector3(85f, 85f, 1f);
				break;
		}
	}
	
	public void UpdateAndroidGameServicesButton()
	{
		if(AgsGameObj == null)
			return;
		
		ChangeButtonSprite(ref AgsGameObj, 4);
	}

	void OnDestroy()
	{
		GameObject.Destroy(AgsGameObj);
		GameObject.Destroy(GiftingButton);
		GameObject.Destroy( SupportObj );
	}
}
