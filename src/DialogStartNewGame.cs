/*
 * Builds and runs a dialog for picking a new game. Setup fills a vertical table with headers and
 * option rows for finding an opponent and for playing bonus games right away. Each row is enabled
 * or grayed by whether the stored user data allows that kind of game. Button handlers first ask
 * the shell manager to accept the click, then usually dismiss the dialog's controller and hand off
 * to shell or storage manager calls, whose callbacks come back to this class. Short and full bonus
 * games share one flow: spend an owned "Bonus Game" consumable, or else offer a purchase popup
 * whose buy callback reruns the same execute method.
 */
using UnityEngine;

public class DialogStartNewGame : UIDialog
{
	/// <summary>
	/// Prebuilt row objects that Setup adds to Table directly, unlike the header and challenge
	/// rows, which are instantiated from prefabs.
	/// </summary>
	public GameObject RandomButton;
	public GameObject FullSimButton;
	public GameObject ShortSimButton;
	public GameObject FacebookButton;
	public UIVTable Table;

	/// <summary>
	/// Start, arrow and icon parts of each bonus or random row; Setup turns start and arrow on when
	/// the row is allowed and off when it is not.
	/// </summary>
	public GameObject FullSimButtonStart;
	public GameObject FullSimButtonArrow;
	public GameObject FullSimButtonIcon;

	public GameObject ShortSimButtonStart;
	public GameObject ShortSimButtonArrow;
	public GameObject ShortSimButtonIcon;

	public GameObject RandomButtonStart;
	public GameObject RandomButtonArrow;
	public GameObject RandomButtonIcon;

	/// <summary>
	/// Prefab that AddHeader instantiates once per header.
	/// </summary>
	public GameObject StartGameHeader;

	/// <summary>
	/// Prefab that AddChallengeUserButton instantiates once per call; Setup makes one for nickname
	/// and, unless the login type is Facebook, one for Google+.
	/// </summary>
	public GameObject StartNewGameNicknameOrEmailButton;

	public UILabel FacebookName;
	public UILabel FacebookDescription;
	public UILabel FacebookStartLabel;

	public UILabel RandomName;
	public UILabel RandomDescription;
	public UILabel RandomStartLabel;

	public UILabel BonusName;
	public UILabel BonusDescription;
	public UILabel BonusStartLabel;

	public UILabel QuickBonusName;
	public UILabel QuickBonusDescription;
	public UILabel QuickBonusStartLabel;

	/// <summary>
	/// Parent location handed to the shell manager when the bonus-game help item is created.
	/// </summary>
	public Transform StartNewGameHelpLocation;

	/// <summary>
	/// Help item that Setup creates only while this field is null; Update then shows or hides it
	/// each frame.
	/// </summary>
	public GameObject helpItem;

	/// <summary>
	/// Set by the purchase starters just before BuyConsumablePack and read in the buy callbacks. It
	/// picks which price and currency to report and which currency dialog to open. Short and full
	/// sim flows share it, so the most recent purchase start decides.
	/// </summary>
	private bool bBonusGamePurchaseUsingAlternatePrice;
	private System.Action _callback;

	/// <summary>
	/// Rebuilds the table in display order: find-an-opponent header, Facebook row, random row,
	/// nickname row, optional Google+ row, play-right-now header, then the full and quick bonus
	/// rows. A disallowed row is still added, but grayed, with a red reason, an empty start label,
	/// and its start and arrow parts turned off.
	/// </summary>
	public void Setup(System.Action callback)
	{
		_callback = callback;
		// Cleared before any AddItem, so the order of AddItem calls below sets the order of the
		// rows.
		Table.Clear();
		
		AddHeader( Zenmetor.Localization.Strings.GetString("FIND AN OPPONENT"));


		if (FacebookName != null)
		{
			FacebookName.text = Zenmetor.Localization.Strings.GetString("FACEBOOK");
		}
		
		if (FacebookDescription != null)
		{
			FacebookDescription.text = Zenmetor.Localization.Strings.GetString("Connect with your Facebook friends and play!");
		}
		
		if (FacebookStartLabel != null)
		{
			FacebookStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
		}
		
		// The Facebook row is offered to every login type except email; device-login users see it
		// too, and StartGameWithFacebook sends them to connect first.
		if (AppManager.Instance.StorageManager.GetLoginType() != StorageManagerLoginType.Email)
		{
			Table.AddItem(FacebookButton, null);
			// Points every UIForwardEvents in the row at the table's object, so the row's events
			// reach the table.
			SetForwardEventsTarget(FacebookButton, Table.gameObject);
		}

		    // Allowed case: labels filled and the start, arrow and icon parts shown. The else
		    // branch adds the same row, styled as unavailable.
		    if (AppManager.Instance.StorageManager.UserData.AllowedToStartRandomOpponentGame() == true)
		    {
		      if (RandomName != null)
		      {
		        RandomName.text = Zenmetor.Localization.Strings.GetString("RANDOM OPPONENT");
		      }
		      
		      if (RandomDescription != null)
		      {
		        RandomDescription.text = Zenmetor.Localization.Strings.GetString("We'll find a game or two for you automatically.");
		      }
		      
		      if (RandomStartLabel != null)
		      {
		        RandomStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
		      }
		      
		      if (RandomButtonStart != null)
		      {
		        RandomButtonStart.SetActive(true);
		      }

		      if (RandomButtonArrow != null)
		      {
		        RandomButtonArrow.SetActive(true);
		      }

		      if (RandomButtonIcon != null)
		      {
					RandomButtonIcon.SetActive(true);
		      }

		      Table.AddItem(RandomButton, null);
		      SetForwardEventsTarget(RandomButton, Table.gameObject);
			}
			else
			{
			    if (RandomName != null)
			    {
			      RandomName.text = Zenmetor.Localization.Strings.GetString("RANDOM OPPONENT");
				  RandomName.color = Color.gray;
			    }
			    
			    if (RandomDescription != null)
			    {
			    	var stringToShow = Zenmetor.Localization.Strings.GetString("Finish other Random Opponent games in progress");

			      // The localized text is used as a format string with 20 as argument {0}; a
			      // translation without a placeholder is shown unchanged.
			      RandomDescription.text = string.Format(stringToShow, 20);

			      RandomDescription.color = Color.red;
			    }
			    
			    if (RandomStartLabel != null)
			    {
	      			RandomStartLabel.text = string.Empty;
			    }
			    
			    if (RandomButtonStart != null)
			    {
			      RandomButtonStart.SetActive(false);
			    }

			    if (RandomButtonArrow != null)
			    {
			      RandomButtonArrow.SetActive(false);
			    }

			    if (RandomButtonIcon  != null)
			    {
			    }

			    // Added even when disallowed so the row stays visible; StartRandomGame rechecks
			    // the same permission before acting on a press.
			    Table.AddItem(RandomButton, null);
			    SetForwardEventsTarget(RandomButton, Table.gameObject);
			}


		// The nickname row is always added; its action ChallengeByNickname receives the text the
		// row passes in.
		AddChallengeUserButton(Zenmetor.Localization.Strings.GetString("NICKNAME"), Zenmetor.Localization.Strings.GetString("Play a friend by entering their team nickname."), true,
		ChallengeByNickname);
		
		// The Google+ row is skipped only when this login type is Facebook. This reads a different
		// object than the StorageManager login checks above.
		if (zenmetor.Telbeto.Telbeto.Instance.loginType != zenmetor.Telbeto.LoginType.FACEBOOK) 
		{
			AddChallengeUserButton(Zenmetor.Localization.Strings.GetString("GOOGLE+"), Zenmetor.Localization.Strings.GetString("Play a friend from Google+."), true,
			StartGameWithGoogle);
		}


		AddHeader(Zenmetor.Localization.Strings.GetString("PLAY RIGHT NOW"));


    // One permission gates both bonus rows, so full and quick rows are always enabled or disabled
    // as a pair.
    if (AppManager.Instance.StorageManager.UserData.AllowedToStartSimGame() == true)
    {
      if (BonusName != null)
      {
        BonusName.text = Zenmetor.Localization.Strings.GetString("BONUS GAME");
      }
      
      if (BonusDescription != null)
      {
        BonusDescription.text = Zenmetor.Localization.Strings.GetString("Play a full 9-inning game with no waiting!"); 
      }
      
      if (BonusStartLabel != null)
      {
        BonusStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
      }

      if (FullSimButtonStart != null)
      {
        FullSimButtonStart.SetActive(true);
      }

      if (FullSimButtonArrow != null)
      {
        FullSimButtonArrow.SetActive(true);
      }

      if (FullSimButtonIcon  != null)
      {
			FullSimButtonIcon.SetActive(true);
      }


      Table.AddItem(FullSimButton, null);
      SetForwardEventsTarget(FullSimButton, Table.gameObject);




      if (QuickBonusName != null)
      {
        QuickBonusName.text = Zenmetor.Localization.Strings.GetString("QUICK BONUS GAME");
      }
      
      if (QuickBonusDescription != null)
      {
        QuickBonusDescription.text = Zenmetor.Localization.Strings.GetString("Jump to the 9th inning, then play with no wait!"); 
      }
      
      if (QuickBonusStartLabel != null)
      {
        QuickBonusStartLabel.text = Zenmetor.Localization.Strings.GetString("Start");
      }

      if (ShortSimButtonStart != null)
      {
        ShortSimButtonStart.SetActive(true);
      }

      if (ShortSimButtonArrow != null)
      {
        ShortSimButtonArrow.SetActive(true);
      }

      if (ShortSimButtonIcon  != null)
      {
			ShortSimButtonIcon.SetActive(true);
      }

      // Created only while the user still needs bonus-game help and no item exists yet, so calling
      // Setup again does not make a second one.
      if (AppManager.Instance.StorageManager.UserData.DoesUserNeedBonusGameHelp() == true  && helpItem == null)
      {
						helpItem = ShellManager.Instance.SetupHelpItem( StartNewGameHelpLocation);
			
			}
      Table.AddItem(ShortSimButton, null);
      SetForwardEventsTarget(ShortSimButton, Table.gameObject);
    }
    else
    {
      // Disallowed case: both bonus rows get the same red reason text.
      if (BonusName != null)
      {
        BonusName.text = Zenmetor.Localization.Strings.GetString("BONUS GAME");
        BonusName.color = Color.gray;
      }
      
      if (BonusDescription != null)
      {
        BonusDescription.text = Zenmetor.Localization.Strings.GetString("Finish other Bonus Games or Playoffs in progress");
        BonusDescription.color = Color.red;
      }
      
      if (BonusStartLabel != null)
      {
      	BonusStartLabel.text = string.Empty;
      }
      
      if (FullSimButtonStart != null)
      {
        FullSimButtonStart.SetActive(false);
      }

      if (FullSimButtonArrow != null)
      {
        FullSimButtonArrow.SetActive(false);
      }

      if (FullSimButtonIcon  != null)
      {
      }

      Table.AddItem(FullSimButton, null);
      SetForwardEventsTarget(FullSimButton, Table.gameObject);


      if (QuickBonusName != null)
      {
        QuickBonusName.text = Zenmetor.Localization.Strings.GetString("QUICK BONUS GAME");
        QuickBonusName.color = Color.gray;
      }
      
      if (QuickBonusDescription != null)
      {
        QuickBonusDescription.text = Zenmetor.Localization.Strings.GetString("Finish other Bonus Games or Playoffs in progress");
        QuickBonusDescription.color = Color.red;
      }
      
      if (QuickBonusStartLabel != null)
      {
      	QuickBonusStartLabel.text = string.Empty;
      }
      
      if (ShortSimButtonStart != null)
      {
        ShortSimButtonStart.SetActive(false);
      }

      if (ShortSimButtonArrow != null)
      {
        ShortSimButtonArrow.SetActive(false);
      }

      if (ShortSimButtonIcon  != null)
      {
      }

      Table.AddItem(ShortSimButton, null);
      SetForwardEventsTarget(ShortSimButton, Table.gameObject);
    }




	}

	
	/// <summary>
	/// Re-reads the help flag every frame, so the help item hides or reappears as soon as the user
	/// data changes.
	/// </summary>
	void Update()
	{
		if (helpItem != null)
		{
			helpItem.SetActive( AppManager.Instance.StorageManager.UserData.DoesUserNeedBonusGameHelp() );
		}
	}
	
	/// <summary>
	/// A rejected ProposeClick ends the call before anything changes. Device-login users are sent
	/// to email registration. Others with a non-null email start an email match whose result goes
	/// to OnNicknameOrEmailMatch. A null email does nothing beyond the dismiss.
	/// </summary>
	public void ChallengeByEmail(string email) 
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (controller)
		{
			controller.Dismiss();
		}

		if (AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device) 
		{
			ShellManager.Instance.ShowEmailRegistrationDialog();
		} 
		else
		{
			if (email != null) 
			{
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				// The progress overlay shown just above is hidden again in OnNicknameOrEmailMatch.
				AppManager.Instance.StorageManager.EmailMatch(email, OnNicknameOrEmailMatch);
			}
		}
	}

	/// <summary>
	/// Unlike email, nickname matching does not depend on login type; a null nickname only
	/// dismisses the dialog.
	/// </summary>
	public void ChallengeByNickname(string nickname) {

		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (controller)
		{
			controller.Dismiss();
		}
		
		if (nickname != null) {
			NetworkPopupsManager.Instance.ShowNetworkProgress();
			AppManager.Instance.StorageManager.NicknameMatch(nickname, OnNicknameOrEmailMatch);
		}
	}

	/// <summary>
	/// Shared result handler for nickname and email matching. It always hides the progress overlay
	/// first. On success it loads the returned game and switches to gameplay through
	/// OnLoadGameplay; on error it shows the description in an error dialog. A null result is only
	/// logged.
	/// </summary>
	public void OnNicknameOrEmailMatch(StartGameParams pars){
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if (pars == null){
			Debug.Log("Should not happen...");
		} else if (!pars.Error){
			AppManager.Instance.StorageManager.LoadActiveGame(pars.GameData.ToMetaData(),OnLoadGameplay);
		} else {
			Debug.Log("ERROR: " + pars.ErrorDescription);
			ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
		}
	}

	/// <summary>
	/// Only a successful load switches to gameplay; a failed load does nothing here.
	/// </summary>
	private void OnLoadGameplay(bool success)
	{
		if(success)
		{
			Loading.LoadGameplay();
		}
	}



	/// <summary>
	/// Instantiates a challenge row, adds it to the table, then configures it. bUseLoginLabel is
	/// true only for a non-nickname row when the user logged in by device. Setup passes true for
	/// bNickname on both of its rows, so it gets false for each.
	/// </summary>
	private void AddChallengeUserButton(string label, string description, bool bNickname, System.Action<string> action)
	{
		GameObject buttonObj = (GameObject)Instantiate(StartNewGameNicknameOrEmailButton);
		
		if (buttonObj != null)
		{

			Table.AddItem(buttonObj, null);
			
			StartNewGameNicknameOrEmail challengeUserButton = buttonObj.GetComponent<StartNewGameNicknameOrEmail>();

			bool bUseLoginLabel = false;

			if (bNickname == false && AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
			{
				bUseLoginLabel = true;
			}

			challengeUserButton.Setup(label, description, bNickname, bUseLoginLabel, action);
			SetForwardEventsTarget(buttonObj, Table.gameObject);
		}
	}
	
	/// <summary>
	/// The true argument includes inactive children, so hidden start or arrow parts are retargeted
	/// too.
	/// </summary>
	private void SetForwardEventsTarget(GameObject original, GameObject target)
	{
		UIForwardEvents[] forwardEventsArray = original.GetComponentsInChildren<UIForwardEvents>(true);
		
		for (int i = 0; i < forwardEventsArray.Length; i++)
		{
			forwardEventsArray[i].target = target;
		}
	}
	
	/// <summary>
	/// The string parameter fits the challenge-row action signature and is not read. Device-login
	/// users are sent to connect with Google first; others go straight to picking a Google friend.
	/// </summary>
	public void StartGameWithGoogle(string stub)
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (controller)
		{
			controller.Dismiss();
		}
		
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		
		if (AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
		{
			ShellManager.Instance.GoogleConnect(true);
		}
		else
		{
			ShellManager.Instance.StartGameWithGoogleFriend();
		}
	}
	
	/// <summary>
	/// Rechecks the random-opponent permission, since Setup adds the row even when disallowed. A
	/// disallowed press does nothing, not even dismiss. The search result arrives in
	/// OnFindRandomMatch.
	/// </summary>
	public void StartRandomGame()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (AppManager.Instance.StorageManager.UserData.AllowedToStartRandomOpponentGame() == true)
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			
			AppManager.Instance.StorageManager.FindRandomMatch(OnFindRandomMatch);
			
			if (controller)
			{
				controller.Dismiss();
			}
		}
	}
	
	/// <summary>
	/// Opens the nickname challenge dialog, then dismisses this one.
	/// </summary>
	public void StartGameWithNickname()
	{

		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		ShellManager.Instance.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.NICKNAME);
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
	
	private void OnStartGame()
	{
		ShellManager.Instance.RefreshMainMenu();
	}
	
	/// <summary>
	/// Starts a playoff game through the shell manager; the callback onStartPlayoffGame only logs
	/// and refreshes the main menu.
	/// </summary>
	public void PlayoffAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}


		ShellManager.Instance.StartPlayoffGame(onStartPlayoffGame);
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
	
	/// <summary>
	/// Dismisses first, then plays the sound. Device-login users are asked to connect Facebook;
	/// others go to picking a Facebook friend.
	/// </summary>
	public void StartGameWithFacebook()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (controller)
		{
			controller.Dismiss();
		}
		
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		
		if (AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
		{
			ShellManager.Instance.FacebookConnect(true);
		}
		else
		{
			ShellManager.Instance.StartGameWithFacebookFriend();
		}
	}

	/// <summary>
	/// Device-login users are sent to email registration, as in ChallengeByEmail; others get the
	/// email challenge dialog.
	/// </summary>
	public void StartGameWithEmail()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (controller)
		{
			controller.Dismiss();
		}
		
		AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
		
		if (AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
		{
			ShellManager.Instance.ShowEmailRegistrationDialog();
		}
		else
		{
			ShellManager.Instance.ShowChallengeUserDialog(DialogChallengeUser.ChallengeType.EMAIL);
		}
	}

    /// <summary>
    /// Plays the slide sound and dismisses; nothing else changes.
    /// </summary>
    public void CancelAction()
    {
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		AppManager.Instance.GameSoundManager.PlayUISlide();
		
		if (controller)
		{
			controller.Dismiss();
		}
    }

	/// <summary>
	/// The log runs before the click gate, so it appears even for rejected clicks; presses while
	/// sim games are disallowed are ignored.
	/// </summary>
	public void ShortSimAction()
	{
		Debug.Log("Short Sim Action Pressed");

		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (AppManager.Instance.StorageManager.UserData.AllowedToStartSimGame() == true)
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			
			ExecuteShortSimAction();
		}
	}

	/// <summary>
	/// Spends an owned bonus game when the count is above zero, and OnUseBonusGameForShortSim
	/// starts the short sim. Otherwise it offers the one-item pack at its normal and in-flow
	/// alternate prices. The dialog is dismissed in both cases. The buy and currency callbacks
	/// re-enter this method, which rechecks the count.
	/// </summary>
	public void ExecuteShortSimAction()
	{
		if(AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
		{
			AppManager.Instance.StorageManager.UseConsumable("Bonus Game", OnUseBonusGameForShortSim);

		}
		else
		{
			ConsumablePack cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");

			if(cp != null)
			{
			string message = Zenmetor.Localization.Strings.GetString("You currently don't have any Bonus Games!");

          
          // Each price counts as hard currency unless its type is SOFT; for example, a SOFT main
          // price and a HARD alternate price pass false then true.
          bool bPurchaseIsUsingHardCurrency = true;

          if (cp.PriceCurrencyType == ECurrencyType.SOFT)
          {
            bPurchaseIsUsingHardCurrency = false;
          }
          
          bool bAlternatePurchaseIsUsingHardCurrency = true;

          if (cp.InFlowAlternatePriceCurrencyType == ECurrencyType.SOFT)
          {
            bAlternatePurchaseIsUsingHardCurrency = false;
          }



		  // Passes the main price and its currency flag, the alternate price and its flag, the
		  // normal-price purchase action, a null argument, and the alternate-price purchase
		  // action.
		  ShellManager.Instance.ShowBuyInGameFlowOuterShellPopup(message, cp.GetPriceForUser(), bPurchaseIsUsingHardCurrency, cp.GetInFlowAlternativePriceForUser(), bAlternatePurchaseIsUsingHardCurrency, PurchaseBonusGameAndUseForShortSim, null, PurchaseBonusGameAndUseForShortSimUsingAlternatePrice);
			}
		}
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
	/// <summary>
	/// Records that the normal price is used before buying, so the shared callback reports the
	/// right currency and picks the right recovery dialog.
	/// </summary>
	public void PurchaseBonusGameAndUseForShortSim()
	{
		ConsumablePack cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		
		if (cp != null)
		{
			bBonusGamePurchaseUsingAlternatePrice = false;
			AppManager.Instance.StorageManager.BuyConsumablePack(cp, OnBuyABonusGameToUseForShortSim, true);
		}
	}
	
	public void PurchaseBonusGameAndUseForShortSimUsingAlternatePrice()
	{
		ConsumablePack cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		
		
		
		if (cp != null)
		{
			
			bBonusGamePurchaseUsingAlternatePrice = true;
			// Differs from the normal-price purchase only in the flag set above and the extra
			// trailing true argument.
			AppManager.Instance.StorageManager.BuyConsumablePack(cp, OnBuyABonusGameToUseForShortSim, true, true);
		}
	}

/// <summary>
/// On success, reruns ExecuteShortSimAction to spend the game, then reports the spend. Price and
/// currency come from the normal price unless the alternate flag is set. For example, with the flag
/// true and a SOFT alternate price, the alternate price is reported with hard set to false.
/// NotEnoughHardCurrency opens the currency dialog in soft mode after an alternate-price purchase,
/// hard mode otherwise; other codes do nothing.
/// </summary>
public void OnBuyABonusGameToUseForShortSim(StorageManagerReturnCode code)
	{
    if (code == StorageManagerReturnCode.Success)
    {
    	ExecuteShortSimAction();

 			ConsumablePack cp = null;

      cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");

      int itemCost = cp.GetPriceForUser();
      bool bItemPurchaseUsingHardCurrency = (cp.PriceCurrencyType == ECurrencyType.HARD);

			if (bBonusGamePurchaseUsingAlternatePrice == true)
			{
				itemCost = cp.GetInFlowAlternativePriceForUser();
				bItemPurchaseUsingHardCurrency = (cp.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD);
			}
			
			GameAnalytics.ReportCurrencySpentOnAnItem(bItemPurchaseUsingHardCurrency,
				itemCost, cp.Name, RewardsManager.GetInternalNameForRewardType(RewardType.BonusGame));
			
	    }
    else if(code == StorageManagerReturnCode.NotEnoughHardCurrency)
    {
    	if (bBonusGamePurchaseUsingAlternatePrice == true)
    	{
			ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode, OnShowPurchaseCurrencyDialogForShortSim);
    	
    	}
		else
		{
			ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnShowPurchaseCurrencyDialogForShortSim);
    	
    	}
    
    }
	}
	
	/// <summary>
	/// Restarts the short-sim flow after a successful currency purchase; otherwise the flow ends
	/// here.
	/// </summary>
	private void OnShowPurchaseCurrencyDialogForShortSim(bool success)
	{
		if(success == true)
		{
			ExecuteShortSimAction();
		}

	}

	/// <summary>
	/// Full-sim twin of OnBuyABonusGameToUseForShortSim, with the same price, report and
	/// currency-dialog choices.
	/// </summary>
	public void OnBuyABonusGameToUseForFullSim(StorageManagerReturnCode code)
	{
    if (code == StorageManagerReturnCode.Success)
    {
    	ExecuteFullSimAction();
    	
 			ConsumablePack cp = null;

      cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");

      	int itemCost = cp.GetPriceForUser();
      	bool bItemPurchaseUsingHardCurrency = (cp.PriceCurrencyType == ECurrencyType.HARD);

			if (bBonusGamePurchaseUsingAlternatePrice == true)
			{
				itemCost = cp.GetInFlowAlternativePriceForUser();
				bItemPurchaseUsingHardCurrency = (cp.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD);
			}
			
			GameAnalytics.ReportCurrencySpentOnAnItem(bItemPurchaseUsingHardCurrency,
				itemCost, cp.Name, RewardsManager.GetInternalNameForRewardType(RewardType.BonusGame));

		}
    else if(code == StorageManagerReturnCode.NotEnoughHardCurrency)
    {
    	if (bBonusGamePurchaseUsingAlternatePrice == true)
    	{
			ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode, OnShowPurchaseCurrencyDialogForFullSim);
    	}
    	else
    	{
			ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode, OnShowPurchaseCurrencyDialogForFullSim);
    	
    	}

    }
	}
	
	/// <summary>
	/// Restarts the full-sim flow after a successful currency purchase; otherwise the flow ends
	/// here.
	/// </summary>
	private void OnShowPurchaseCurrencyDialogForFullSim(bool success)
	{
		if(success == true)
		{
			ExecuteFullSimAction();
		}

	}



	
	/// <summary>
	/// Full-sim twin of ShortSimAction, except that the log runs only after the gate and the
	/// permission check pass.
	/// </summary>
	public void FullSimAction()
	{



		
		if (!ShellManager.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}

		if (AppManager.Instance.StorageManager.UserData.AllowedToStartSimGame() == true)
		{
			AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, true, false);
			Debug.Log("Full Sim Action Pressed");
			ExecuteFullSimAction();
		}
	}

	
	/// <summary>
	/// Same flow as ExecuteShortSimAction, but consuming leads to OnUseBonusGameForFullSim and
	/// purchases go to the full-sim buy methods.
	/// </summary>
	public void ExecuteFullSimAction()
	{
		if(AppManager.Instance.StorageManager.UserData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
		{
			AppManager.Instance.StorageManager.UseConsumable("Bonus Game", OnUseBonusGameForFullSim);

		}
		else
		{
			ConsumablePack cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");

			if(cp != null)
			{
			string message = Zenmetor.Localization.Strings.GetString("You currently don't have any Bonus Games!");

          
					bool bPurchaseIsUsingHardCurrency = true;

					if (cp.PriceCurrencyType == ECurrencyType.SOFT)
					{
						bPurchaseIsUsingHardCurrency = false;
					}
	          
					bool bAlternatePurchaseIsUsingHardCurrency = true;

					if (cp.InFlowAlternatePriceCurrencyType == ECurrencyType.SOFT)
					{
						bAlternatePurchaseIsUsingHardCurrency = false;
					}



					ShellManager.Instance.ShowBuyInGameFlowOuterShellPopup(message, cp.GetPriceForUser(), bPurchaseIsUsingHardCurrency, cp.GetInFlowAlternativePriceForUser(), bAlternatePurchaseIsUsingHardCurrency, PurchaseBonusGameAndUseForFullSim, null, PurchaseBonusGameAndUseForFullSimUsingAlternatePrice);
			}
		}
		
		if (controller)
		{
			controller.Dismiss();
		}
	}
	public void PurchaseBonusGameAndUseForFullSim()
	{
		ConsumablePack cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		
		if (cp != null)
		{
			bBonusGamePurchaseUsingAlternatePrice = false;
			AppManager.Instance.StorageManager.BuyConsumablePack(cp, OnBuyABonusGameToUseForFullSim, true);
		}
	}
	
	public void PurchaseBonusGameAndUseForFullSimUsingAlternatePrice()
	{
		ConsumablePack cp = ConsumablePacks.GetConsumablePackForOneItemForAGivenCategory("Bonus Game");
		
		
		
		if (cp != null)
		{
			
			bBonusGamePurchaseUsingAlternatePrice = true;
			AppManager.Instance.StorageManager.BuyConsumablePack(cp, OnBuyABonusGameToUseForFullSim, true, true);
		}
	}

	/// <summary>
	/// After a successful consume, marks the first bonus game as tried and saves stats only that
	/// first time. It then sets SettingUpGame, refreshes the menu, reports the use and starts the
	/// short sim. OnStartSimGame clears SettingUpGame again.
	/// </summary>
	public void OnUseBonusGameForShortSim(bool success)
	{

		if (success == true)
		{
			if (AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame == false)
			{
				AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame = true;
				AppManager.Instance.StorageManager.SaveUserStatsData(null);
			}
			
			AppManager.Instance.SettingUpGame = true;
			
			ShellManager.Instance.RefreshMainMenu();
			GameAnalytics.ReportConsumableUsed(true, false, false, false);
			
			ShellManager.Instance.StartShortSimGame(OnStartSimGame);
		}
	}
	
	/// <summary>
	/// Full-sim twin of OnUseBonusGameForShortSim, ending in StartFullSimGame with the same
	/// OnStartSimGame callback.
	/// </summary>
	public void OnUseBonusGameForFullSim(bool success)
	{

		if (success == true)
		{
			if (AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame == false)
			{
				AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame = true;
				AppManager.Instance.StorageManager.SaveUserStatsData(null);
			}
			
			AppManager.Instance.SettingUpGame = true;
			
			ShellManager.Instance.RefreshMainMenu();
			GameAnalytics.ReportConsumableUsed(true, false, false, false);
			
			ShellManager.Instance.StartFullSimGame(OnStartSimGame);
		}
	}

	/// <summary>
	/// A null game means no match yet: the menu is refreshed and the user waits. Otherwise the
	/// found game is loaded and gameplay starts through OnLoadGameplay.
	/// </summary>
	public void OnFindRandomMatch(GameData gameData)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		if (gameData != null)
		{
			Debug.Log("Found random opponent to play, loading the game...");
			AppManager.Instance.StorageManager.LoadActiveGame(gameData.ToMetaData(), OnLoadGameplay);		
		}
		else
		{
			Debug.Log("Waiting for an opponent.");
			ShellManager.Instance.RefreshMainMenu();
		}

	}
	
	/// <summary>
	/// Clears SettingUpGame before checking the result, so it is reset on success, on error and on
	/// a null result alike.
	/// </summary>
	public void OnStartSimGame(StartGameParams pars){
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		AppManager.Instance.SettingUpGame = false;
		
		if (pars == null){
			Debug.Log("Should not happen...");
		} else if (!pars.Error){
			AppManager.Instance.StorageManager.LoadActiveGame(pars.GameData.ToMetaData(), OnLoadGameplay);
		} else {
			Debug.Log("ERROR: " + pars.ErrorDescription);
			ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
		}
	}
	
	public void onStartPlayoffGame(GameData gameData)
	{
		Debug.Log("Started Playoff Game");
		ShellManager.Instance.RefreshMainMenu();
	}
	
	/// <summary>
	/// Instantiates a header row from the prefab, adds it to the table, sets its title and
	/// retargets its forwarded events like the other rows.
	/// </summary>
	private void AddHeader(string title)
	{
		GameObject obj = (GameObject)Instantiate(StartGameHeader);
		
		if (obj != null)
		{
			Table.AddItem(obj, null);
			
			StartGameHeader header = obj.GetComponent<StartGameHeader>();
			
			header.Set(title);


			SetForwardEventsTarget(obj, Table.gameObject);
		}
	}
}
