/*
 * Implements the storage manager on top of the Telbeto client. Update runs each frame: it pumps
 * Telbeto.Instance.Think and then advances a State machine from configuration loading, through
 * Telbeto initialization, login and user data loading, to OK and finally Ready. Login,
 * registration and logout are requested by setting State; Update then issues the matching Telbeto
 * call, and that call's callback sets the next State. Purchases, matches, saves and league
 * requests build ActionSequence chains of game actions that end in a trigger calling back the
 * caller. Each kind of operation keeps its callback and parameters in one field, so starting a
 * second operation of the same kind before the first finishes replaces what the first stored.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using System;

using Zenmetor.DataManager;
using Zenmetor.AssetBundles;
using System.IO;
using System.Xml.Serialization;

using ABHTTP = Zenmetor.AssetBundles.AssetBundles.HTTP;
using Zenmetor.Localization;
using System.Linq;


using zenmetor.Telbeto;



// Storage/AppManager/TelbetoStorageManager
public class TelbetoStorageManager : BaseStorageManager
{
	public const float STANDARD_TIMEOUT = 20f;
	private GameData currentNewGame = null;
	
	/// <summary>
	/// Action run once when Update next reaches OK. FacebookConnect sets it. It is cleared after it
	/// runs, and also in the Problem and Stop states and on a failed Facebook login.
	/// </summary>
	private System.Action SavedAction = null;
	
	/// <summary>
	/// Filled by LoadGameDataAction during ExpireGame. SetGameExpirationFields reads only its first
	/// element, and SaveGameDataAction saves the same list instance afterwards.
	/// </summary>
	private List <GameData> gamesToExpire;
	/// <summary>
	/// Caller's callback for ExpireGame, invoked by CallExpireGameCallback at the end of that
	/// sequence.
	/// </summary>
	private System.Action<bool> ExpireGameCallback;
	
	/// <summary>
	/// Callback for StartSimGame. It receives simGameStartParams after the opponent and game
	/// actions have filled that object in.
	/// </summary>
	private System.Action <StartGameParams> SavedSimGameMatchCallback = null;
	/// <summary>
	/// One params object shared by every action in the sim-game sequence, so each step can read
	/// what the previous step wrote into it.
	/// </summary>
	private StartGameParams simGameStartParams = null;
	
	/// <summary>
	/// Callback and game for StartPlayoffGame. PlayoffGameReadyCallback hands the same GameData
	/// object back to the caller.
	/// </summary>
	private System.Action<GameData> SavedPlayoffGameCallback = null;
	private GameData gameDataPlayoff = null;
	
	/// <summary>
	/// Callback and game for StartTournamentGame. The caller receives them only after the bracket
	/// tournament data has been saved.
	/// </summary>
	private System.Action<GameData> SavedTournamentGameCallback = null;
	private GameData gameDataTournament = null;
	
	/// <summary>
	/// Callback and credentials kept between RegisterEmailPlayer and the EmailRegisterRequest case
	/// of Update. RegisterEmailPlayerCallback clears all three.
	/// </summary>
	private System.Action<bool> SavedRegisterEmailPlayerCallback = null;
	private String savedRegisterEmail = null;
	private String savedRegisterPassword = null;
	
	/// <summary>
	/// Callback and credentials kept between LoginEmailPlayer and the EmailLoginPostLogout case of
	/// Update. LoginEmailPlayerCallback clears all three.
	/// </summary>
	private System.Action<bool> SavedLoginEmailPlayerCallback = null;
	private String savedEmail = null;
	private String savedPassword = null;
	
	/// <summary>
	/// Consumable purchase in progress. GiveUserConsumable reads the pack, and either
	/// BuyConsumableCallback or OnApplyConsumablesCurrencyActionFail reports the outcome to the
	/// callback.
	/// </summary>
	private System.Action <StorageManagerReturnCode> SavedBuyConsumableCallback = null;
	private ConsumablePack SavedConsumablePack = null;

    /// <summary>
    /// Callback for BuyTournamentGameRestart. It is given Success or
    /// ConsumablespackFailureNotEnoughCurrency.
    /// </summary>
    private System.Action<StorageManagerReturnCode> SavedBuyTournamentGameRestart = null;

    /// <summary>
    /// Callback for ConvertHardCurrency. ConvertCurrencyCallback invokes it with true.
    /// </summary>
    private System.Action<bool> SavedConvertCurrencyCallback = null;
	
	/// <summary>
	/// Callback and uniform for BuyUniform. GiveUserUniform adds SavedUniform.ID to the owned
	/// uniforms.
	/// </summary>
	private System.Action<bool> SavedBuyUniformCallback = null;
	private Uniform SavedUniform = null;
	
	/// <summary>
	/// Callback for BuyDraftPick. Each failure handler and BuyDraftPickCallback set it to null once
	/// it has been used, so it reports at most once.
	/// </summary>
	private System.Action <bool> SavedBuyDraftPickCallback = null;
	
	/// <summary>
	/// Callback for PurchasePlayerPack. It is cleared after use on both the success path and the
	/// failure paths.
	/// </summary>
	private System.Action <bool> SavedPlayerPackCallback = null;
	
	/// <summary>
	/// Upgrade purchase state. Both costs are reset to 0 and then exactly one is set, so
	/// UpgradeCallback can tell from upgradeHCCost &gt; 0 which currency was spent.
	/// </summary>
	private System.Action <bool> SavedUpgradeCallback = null;
	private int upgraceSCCost;
	private int upgradeHCCost;
	private EUpgradeCategory savedCategory = 0;
	
	/// <summary>
	/// Callback and params for NicknameMatch. The same params object is returned on success and on
	/// a failed nickname lookup.
	/// </summary>
	private System.Action <StartGameParams> SavedNicknameMatchCallback = null;
	private StartGameParams nicknameMatchStartParams = null;
	
	/// <summary>
	/// Callback and params for CreateLeagueGameWithOpponentIDForGivenLeagueID. The Error flag on
	/// the params tells the caller which path ran.
	/// </summary>
	private System.Action <StartGameParams> SavedCreateLeagueGameCallback = null;
	private StartGameParams leagueGameStartParams = null;
	
	/// <summary>
	/// Callback for Rematch. RematchCallback calls it with true.
	/// </summary>
	private System.Action <bool> SavedRematchCallback = null;
	
	/// <summary>
	/// Callback for ApplyCurrencyDelta. ApplyCurrencyDeltaCallback clears it and then invokes it.
	/// </summary>
	private System.Action <bool> SavedApplyCurrencyDeltaCallback = null;

        /// <summary>
        /// These record the latest franchise player purchase for the analytics in
        /// PurchaseFranchisePlayerCallback: whether coins or hard currency paid for it, the amount
        /// paid, and the player ID.
        /// </summary>
        private bool _bFranchisePlayerPurchasedWithCoins = false;
        private int _iFranchisePlayerPrice = 0;
        private string _franchisePlayerPurchasedID = string.Empty;

        /// <summary>
        /// Caller's callback for either franchise player purchase method. The failure handlers and
        /// the success callback null it before invoking it.
        /// </summary>
        private System.Action <bool> savedFranchisePlayerCallback = null;
	
	/// <summary>
	/// Callback for PurchaseFranchiseSlot, handled the same way as the franchise player callback.
	/// </summary>
	private System.Action <bool> savedFranchiseSlotCallback = null;
	
	/// <summary>
	/// Callback and params for EmailMatch. On failure the callback receives whatever params object
	/// the lookup action returns.
	/// </summary>
	private System.Action <StartGameParams> SavedEmailMatchCallback = null;
	private StartGameParams emailMatchStartParams = null;
	
	/// <summary>
	/// Callback for FacebookMatch. It receives the filled params on success and null on a failed
	/// lookup.
	/// </summary>
	private System.Action <StartGameParams> SavedFacebookMatchCallback = null;
	
	/// <summary>
	/// Callback for GoogleMatch. It receives the filled params on success and null on a failed
	/// lookup.
	/// </summary>
	private System.Action <StartGameParams> SavedGoogleMatchCallback = null;
	
	/// <summary>
	/// Callback for AwardSpecialtyPack. AwardSpecialtyPackCallback calls it with true.
	/// </summary>
	private System.Action <bool> SavedAwardSpecialtyPackCallback = null;
	
	/// <summary>
	/// Leaderboard callbacks kept across the custom game server round trip and called from
	/// OnAddToLeaderboardEntry and OnGetLeaderboardEntries.
	/// </summary>
	private System.Action <bool> AddToLeaderboardEntryCallback;
	private System.Action <LeaderboardData> GetLeaderboardEntriesCallback;

    /// <summary>
    /// Shared by JoinLeague and RemoveFromLeague. Whichever of OnLeagueRequestUpdate (on failure)
    /// or OnLeagueRequestSuccess runs first reports to it and then nulls it.
    /// </summary>
    private System.Action <bool> leagueCallback = null;

	/// <summary>
	/// Delimiter used to split the bad-words text asset into separate entries.
	/// </summary>
	private static char[] separator = new char[] { ',' };
	
	public TelbetoStorageManager() : 
		base()
	{
		// The machine stays idle until Init moves it to ConfigurationLoadRequest, so Update does
		// nothing useful before Init runs.
		State = StorageManagerState.NotInitialized;
	}
	
	/// <summary>
	/// Coroutine that starts the chain and then waits one frame at a time until Update has driven
	/// State to Ready or Problem. Stopping states such as NetworkProblem keep it waiting.
	/// </summary>
	public override IEnumerator Init() 
	{		
		Debug.Log("Initializing Telbeto Storage Manager...");
		
		// Update's ConfigurationLoadRequest case picks this up on the next frame and starts
		// LoadConfiguration.
		State = StorageManagerState.ConfigurationLoadRequest;
		
		while( State != StorageManagerState.Ready && State != StorageManagerState.Problem )
		{
			yield return null;
		}
		
		Debug.Log("Storage Manager Initialized");
		
		yield break;
	}
	
	// This function is called after we've loaded the backend config stuff
	private void InitializeTelbeto(Action callback)
	{
		// The store name is also what the FacebookLoginFailed case compares against (APP_STORE /
		// GOOGLE_PLAY) to choose the cross-store message.
		string store = "GOOGLE_PLAY";
		Debug.Log("Initializing " + store + " telbeto account...");

		// The store is fixed to Google Play. The callback runs right after InitTelbeto returns,
		// unless the exception handler has already moved the state.
		Telbeto.Instance.InitTelbeto(Config.GameID, (FacebookWrapper)ASocial_Wrapper.Instance.Facebook, OnLogMessage, OnTelbetoDisconnected, OnTelbetoException, AppManager.Instance.TelbetoStatus.Endpoint, AppManager.Instance.TelbetoStatus.InstanceNumber, store, true, true);
		callback();
	}
	
	/// <summary>
	/// Passed to InitializeTelbeto as its callback and run synchronously inside it.
	/// TelbetoInitializeCompleted makes Update move on to TelbetoLogin on the next frame.
	/// </summary>
	private void OnInitializeTelbeto()
	{
		Debug.Log("Telbeto Initialized.");
		
		State = StorageManagerState.TelbetoInitializeCompleted;
	} 

    /// <summary>
    /// Registered with InitTelbeto. Any Telbeto exception sets TelbetoInitializeProblem, whatever
    /// the current state, and Update turns that into NetworkProblem on the next frame.
    /// </summary>
    public void OnTelbetoException (Exception e, List<System.Diagnostics.StackFrame> stack)      
    {
        Debug.LogError("TelbeToHandler::Exception(): " + e);
        State = StorageManagerState.TelbetoInitializeProblem;
        StateDescription = "Telbeto Exception";
    }
    
    /// <summary>
    /// Registered with InitTelbeto. Only a disconnect while Ready is turned into the Disconnected
    /// state; during login or loading the state is left as it is and the event is only logged.
    /// </summary>
    public void OnTelbetoDisconnected (DisconnectReason reason, string description)
    {    	
    	Debug.Log("TelbeToHandler::OnDisconnected(): " + description);
    	
		if (State == StorageManagerState.Ready)
		{
			StateDescription = "Telbeto Disconnected";
			State = StorageManagerState.Disconnected;
		}
		else
		{
			Debug.Log("Telbeto disconnected while storage manager is not in 'Ready' state");
		}
    }
	
	/// <summary>
	/// Starts the Facebook SDK. OnInitializeFBPlugin runs when initialization finishes, and
	/// OnHideUnity receives the SDK's visibility changes.
	/// </summary>
	private void InitializeFBPlugin()
	{
		FB.Init(OnInitializeFBPlugin, OnHideUnity);
	}
	
	private void OnInitializeFBPlugin()
	{
		// The PlayerPrefs key is written before publishing, so the install report is sent once for
		// as long as the stored preference exists.
		if (!PlayerPrefs.HasKey("FBInstallReported"))
		{
			PlayerPrefs.SetInt("FBInstallReported", 1);
			FB.PublishInstall(null);
		}
		
		Debug.Log("Facebook Init Is Complete");
		
		// Update's switch has no case for this state, so it stays here until something else sets
		// State.
		State = StorageManagerState.FacebookPluginInitializeCompleted;
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("OnHideUnity: " + isGameShown);
	}
	
	/// <summary>
	/// Builds the load chain: user data first, then the nested new-user sequence (nickname,
	/// currencies, attributes), then division rank, currencies and the waiting-for-match check, and
	/// finally OnDataLoadComplete, which sets LoadDataCompleted.
	/// </summary>
	private void LoadData()
	{
		// A new UserData object replaces the old one, so a reload after switching accounts does
		// not reuse the previous user's object.
		UserData = new UserData();
		
		// If user hasn't declared their nickname, or has never been initialized, do it
		ActionSequence newUserSequence = new ActionSequence();		
		// Each step reports through OnLoadDataStepComplete. A failure sets NetworkProblem; a
		// success changes nothing there.
		newUserSequence.Add(new InitializeNewUserNicknameAction(OnLoadDataStepComplete));
		newUserSequence.Add(new InitializeNewUserCurrenciesAction(OnLoadDataStepComplete));
		newUserSequence.Add(new InitializeNewUserAttributesAction(OnLoadDataStepComplete));
		
		// Pull any data that the user has already made
		ActionSequence loadDataSequence = new ActionSequence();		
		loadDataSequence.Add(new LoadUserDataAction(OnLoadDataStepComplete));
		// The new-user sequence is added as a single step, after LoadUserDataAction, so its three
		// initializers run only at this point in the chain.
		loadDataSequence.Add(newUserSequence);
		// The rank is set after user data and the new-user initialization, so it can use the
		// loaded values.
		loadDataSequence.Add(new SetDivisionRankForBonusGameMatchmakingAction(OnLoadDataStepComplete));
		loadDataSequence.Add(new GetCurrenciesAction(OnLoadDataStepComplete));
		loadDataSequence.Add(new CheckIfUserIsWaitingForAMatchAction(OnLoadDataStepComplete));
		// Final trigger. Update turns LoadDataCompleted into OK on the next frame.
		loadDataSequence.Add(new ActionTrigger(OnDataLoadComplete));
		
		loadDataSequence.Start();
	}
	
	/// <summary>
	/// Step callback for LoadData. Only a failure changes state, to NetworkProblem. Success does
	/// nothing here, because completion comes from OnDataLoadComplete.
	/// </summary>
	private void OnLoadDataStepComplete(bool success)
	{
		if (!success)
		{
			State = StorageManagerState.NetworkProblem;
		}

	}

	/// <summary>
	/// Coroutine started from Update. It reads the Configuration XML, the PlayerDataList XML and
	/// the bad-words text from the asset bundles. A missing asset is only logged and leaves the
	/// previous value in place. ConfigurationLoadComplete is set in every case, so the machine
	/// moves on even when nothing loaded.
	/// </summary>
	private IEnumerator LoadConfiguration()
	{	
        TextAsset ta = (TextAsset)AssetBundles.Load("Assets/Configs/XML/Configuration.xml");

        if (ta != null)
        {
            // Read-only stream over the asset's bytes. It is closed once deserialization finishes.
            MemoryStream stream = new MemoryStream(ta.bytes, false);

            XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
            this.Configuration = serializer.Deserialize(stream) as Configuration;

            stream.Close();
        }
        else
        {
            Debug.Log("Assets/Configs/XML/Configuration.xml TextAsset is NULL");
        }

        ta = (TextAsset)AssetBundles.Load("Assets/Configs/XML/PlayerDataList.xml");
        if (ta != null)
        {
            MemoryStream stream = new MemoryStream(ta.bytes, false);
            XmlSerializer serializer = new XmlSerializer(typeof(PlayerDataList));

            // The player list is stored through AppManager.Instance.StorageManager rather than
            // through this.
            AppManager.Instance.StorageManager.PlayerDataList = serializer.Deserialize(stream) as PlayerDataList;

            stream.Close();
        }
        else
        {
            Debug.Log("Assets/Configs/XML/PlayerDataList.xml TextAsset is NULL");
        }


        ta = (TextAsset)AssetBundles.Load("Assets/Configs/BadWordsList.txt");

        if (ta != null)
        {
            // Entries are split on commas only, so spaces stay part of each word; for example "a,
            // b" gives "a" and " b".
            BadWords = ta.text.Split(separator);

        }
        else
        {
            Debug.Log("Assets/Configs/BadWordsList.txt TextAsset is NULL");
        }

        State = StorageManagerState.ConfigurationLoadComplete;
		
		yield return null;
	}
	
	/// <summary>
	/// Last trigger of the LoadData sequence. It returns true like the file's other ActionTrigger
	/// methods.
	/// </summary>
	public bool OnDataLoadComplete()
	{
		Debug.Log("LoadData completed!");
		
		// The popup manager is checked for null because this can run when no NetworkPopupsManager
		// instance exists.
		if(NetworkPopupsManager.Instance != null)
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
		
		State = StorageManagerState.LoadDataCompleted;
		
		return true;
	}
	
	/// <summary>
	/// Called every frame. Think gives the Telbeto client its time slice before the switch. Each
	/// case either waits (the InProgress and Pending states), starts work after first moving to an
	/// InProgress state so the work is not started twice, or hops to the next state, so a plain
	/// chain advances one state per frame.
	/// </summary>
	public override void Update()
	{	
		Telbeto.Instance.Think();
		
		switch( State ) 
		{
			case StorageManagerState.ConfigurationLoadRequest:
			{
				// The state is moved to InProgress before the coroutine starts, so the next frame
				// does not launch a second load.
				State = StorageManagerState.ConfigurationLoadInProgress;
				
				AppManager.Instance.StartCoroutine(LoadConfiguration());

                break;
			}
			case StorageManagerState.ConfigurationLoadInProgress:
			{
				break;
			}
			// Nothing in this file sets ConfigurationLoadProblem. If something does, this case
			// turns it into Problem.
			case StorageManagerState.ConfigurationLoadProblem:
			{
				State = StorageManagerState.Problem;
				break;
			}
			case StorageManagerState.ConfigurationLoadComplete:
			{
				Debug.Log("Loading configuration is complete.");
				
				State = StorageManagerState.TelbetoInitializeRequest;
				
				break;				
			}
			case StorageManagerState.TelbetoInitializeRequest:
			{
				// InProgress must be set before InitializeTelbeto, because that method calls
				// OnInitializeTelbeto synchronously, which sets TelbetoInitializeCompleted.
				// Reversing the two lines would overwrite Completed with InProgress and stall the
				// machine.
				State = StorageManagerState.TelbetoInitializeInProgress;
				InitializeTelbeto(OnInitializeTelbeto);
				break;
			}
			case StorageManagerState.TelbetoInitializeCompleted:
			{
				State = StorageManagerState.TelbetoLogin;
				break;
			}
			case StorageManagerState.TelbetoInitializeProblem:
			{
				State = StorageManagerState.NetworkProblem;
				break;
			}
			case StorageManagerState.TelbetoInitializeInProgress:
			{
				break;
			}
			case StorageManagerState.TelbetoLogin:
			{			
				// Login returns at once. LOGIN_PENDING means OnTelbetoLogin will choose the next
				// state. ALREADY_LOGGED_IN goes straight to data loading. Any other result counts
				// as failure and ends in Problem.
				LoginState loginState = Telbeto.Instance.Login(OnTelbetoLogin);
				
				if( loginState == LoginState.LOGIN_PENDING )
				{
					State = StorageManagerState.TelbetoLoginRequestPending;
				}
				else 
				{
					if( loginState == LoginState.ALREADY_LOGGED_IN )
					{
						State = StorageManagerState.TelbetoLoginRequestCompleted;
					}
					else 
					{
						State = StorageManagerState.TelbetoLoginRequestFailed;
					}
				}
				break;
			}
			// TelbetoLoginOnly logs in without reloading user data. On success it refreshes the game
			// list and goes straight to OK.
			case StorageManagerState.TelbetoLoginOnly:
			{			
				// Uses the same pending state as TelbetoLogin, but the outcome is decided by
				// OnTelbetoLoginOnly, which refreshes the game list instead of reloading user
				// data.
				LoginState loginState = Telbeto.Instance.Login(OnTelbetoLoginOnly);
				
				if( loginState == LoginState.LOGIN_PENDING )
				{
					State = StorageManagerState.TelbetoLoginRequestPending;
				}
				else 
				{
					if( loginState == LoginState.ALREADY_LOGGED_IN )
					{
						State = StorageManagerState.OK;
					}
					else 
					{
						State = StorageManagerState.TelbetoLoginRequestFailed;
					}
				}
				break;
			}
			case StorageManagerState.TelbetoLoginRequestPending:
			{
				break;
			}
			case StorageManagerState.TelbetoLoginRequestCompleted:
			{
				// Immediate login leads to data loading. A pending login reaches LoadData through
				// OnTelbetoLogin instead.
				State = StorageManagerState.LoadData;
				break;
			}
			case StorageManagerState.TelbetoLoginRequestFailed:
			{
				// Problem is one of the two states that end Init's wait loop.
				State = StorageManagerState.Problem;
				break;
			}
			case StorageManagerState.LoadData:
			{
				// LoadingData holds until OnDataLoadComplete sets LoadDataCompleted, or until a
				// failing step sets NetworkProblem.
				State = StorageManagerState.LoadingData;
				LoadData();
				break;
			}
			case StorageManagerState.LoadingData:
			{
				break;
			}
			// Generic wait used by logout, email login, Facebook pre-register and Facebook
			// register. Their callbacks set the next state.
			case StorageManagerState.TaskInProgress:
			{
				break;
			}
			case StorageManagerState.LoadDataCompleted:
			{
				State = StorageManagerState.OK;
				break;
			}
			case StorageManagerState.FacebookLoginRequest:
			{
				// FacebookLoginInProgress holds through the logout. OnPreFacebookLogin then moves
				// the machine to FacebookLoginPostLogout.
				State = StorageManagerState.FacebookLoginInProgress;
				Telbeto.Instance.Logout(OnPreFacebookLogin); // Logout must be called before login since we might try to login twice
				break;
			}
			case StorageManagerState.FacebookLoginPostLogout:
			{                           
				Debug.Log("Login with Facbeook requested...");

				// Same result handling as TelbetoLogin. With LOGIN_PENDING, OnLoginFacebook picks
				// completed, failed or the pre-register path.
				LoginState LoginState = Telbeto.Instance.LoginFacebookPlayer(OnLoginFacebook);
				
				Debug.Log("Login state = " + LoginState);
				
				if( LoginState == LoginState.LOGIN_PENDING )
				{
					State = StorageManagerState.FacebookLoginInProgress;
				}
				else
				{
					if( LoginState == LoginState.ALREADY_LOGGED_IN )
					{
						State = StorageManagerState.FacebookLoginCompleted;
					}
					else
					{
						State = StorageManagerState.FacebookLoginFailed;
					}
				}
				
				break;
			}
			// Reached when a Facebook login reports CREDENTIAL_NOT_FOUND. A plain Login runs
			// first, and its callback moves on to FacebookRegisterRequest whatever the result.
			case StorageManagerState.FacebookLoginPreRegisterRequest:
			{
				State = StorageManagerState.TaskInProgress;
				
		    	Telbeto.Instance.Login(OnFacebookLoginPreRegisterRequest);
				break;
			}
			case StorageManagerState.FacebookRegisterRequest:
			{
				State = StorageManagerState.TaskInProgress;
				Debug.Log("Register with Facbeook requested...");

				// TaskInProgress was set just above. RegisterFacebook's immediate result then
				// replaces it with InProgress, Completed or Failed, and a pending result is
				// finished by OnRegisterFacebook.
				LoginState LoginState = Telbeto.Instance.RegisterFacebook(OnRegisterFacebook);
				
				Debug.Log("Login state = " + LoginState);
				
				if( LoginState == LoginState.LOGIN_PENDING )
				{
					State = StorageManagerState.FacebookRegisterInProgress;
				}
				else
				{
					if( LoginState == LoginState.ALREADY_LOGGED_IN )
					{
						State = StorageManagerState.FacebookRegisterCompleted;
					}
					else
					{
						State = StorageManagerState.FacebookRegisterFailed;
					}
				}
				
				break;
			}
			// Chooses the message from loginError. An account bound to another store gets a
			// store-specific text. Afterwards the post-connect action is dropped and the machine
			// falls back to the plain Telbeto login.
			case StorageManagerState.FacebookLoginFailed:
			{
				Debug.Log("Facebook Login Error!");
				String message;
				// The APP_STORE and GOOGLE_PLAY comparisons use the store string given to
				// InitTelbeto. Any other value takes the generic different-system text.
				if(Telbeto.Instance.loginError == ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE)
				{
					if(Telbeto.Instance.store == "APP_STORE")
					{
						message = Strings.GetString("This account has been previously used on a non-iOS system and can’t be accessed from this iOS device");
					}
					else if(Telbeto.Instance.store == "GOOGLE_PLAY")
					{
						message = Strings.GetString("This account has been previously used on a non-Android system and can’t be accessed from this Android device");
					}
					else
					{
						message = Strings.GetString("This account has been previously used on a different system and can’t be accessed from this device");
					}
				}
				else
				{
					message = "Login to Facebook failed";
				}
				ShellManager.Instance.ShowErrorMessageDialog(message, null);
				
				// SavedAction is cleared here so that the fallback login reaching OK does not run
				// the Facebook post-connect action.
				SavedAction = null;
				State = StorageManagerState.TelbetoLogin;
				break;
			}
			case StorageManagerState.FacebookRegisterFailed:
			{
				Debug.Log("Facebook Register Error!");
				// A failed registration is final: Problem ends Init's wait, and Update never
				// leaves Problem by itself.
				State = StorageManagerState.Problem;
				break;
			}
			case StorageManagerState.FacebookLoginCompleted:
			{
				Debug.Log("Successfully logged into facebook account.");
				
				State = StorageManagerState.LoadData;
				
				break;
			}
			case StorageManagerState.FacebookRegisterCompleted:
			{
				Debug.Log("Successfully registered facebook account.");
				
				State = StorageManagerState.LoadData;
				
				break;
			}
			case StorageManagerState.FacebookLogoutRequest:
			{
				// This case acts only when the current login type is Facebook. Otherwise it only
				// logs and leaves State unchanged.
				if(Telbeto.Instance.loginType == LoginType.FACEBOOK)
				{
					Debug.Log("FacebookLogout: LoginType = " + Telbeto.Instance.loginType);
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					State = StorageManagerState.TaskInProgress;
					// The logout callback returns the machine to TelbetoLogin, which logs in again
					// and reloads data.
					Telbeto.Instance.Logout(OnFacebookLogout);
				}
				else
				{
					Debug.Log("FacebookLogout called but LoginType = " + Telbeto.Instance.loginType);
				}
				break;
			}
			case StorageManagerState.EmailLogoutRequest:
			{
				// Same guard as the Facebook logout, applied to the email login type.
				if(Telbeto.Instance.loginType == LoginType.EMAIL)
				{
					Debug.Log("EmailLogout: LoginType = " + Telbeto.Instance.loginType);
					NetworkPopupsManager.Instance.ShowNetworkProgress();
					State = StorageManagerState.TaskInProgress;
					Telbeto.Instance.Logout(OnEmailLogout);
				}
				else
				{
					Debug.Log("EmailLogout called but LoginType = " + Telbeto.Instance.loginType);
				}
				break;
			}
			case StorageManagerState.EmailLoginRequest:
			{
				// The popup is shown before the logout. None of the email login states in Update
				// hides it.
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				State = StorageManagerState.TaskInProgress;
				// OnPreEmailLogin then moves the machine to EmailLoginPostLogout, which uses the
				// credentials stored by LoginEmailPlayer.
				Telbeto.Instance.Logout(OnPreEmailLogin); // Logout must be called before login since we might try to login twice
				break;
			}
			case StorageManagerState.EmailLoginPostLogout:
			{
				State = StorageManagerState.EmailLoginInProgress;
				Debug.Log("Login with Email requested...");
				// The saved email is lower-cased before sending, so "User" and "user" log in the
				// same way, while the password is sent unchanged. savedEmail must have been set by
				// LoginEmailPlayer, because ToLower is called on it directly.
				LoginState LoginState = Telbeto.Instance.LoginEmailPlayer(savedEmail.ToLower(), savedPassword, LoginEmailPlayerCallback);
				
				Debug.Log("Login state = " + LoginState);
				
				if( LoginState == LoginState.LOGIN_PENDING )
				{
					State = StorageManagerState.EmailLoginInProgress;
				}
				else
				{
					if( LoginState == LoginState.ALREADY_LOGGED_IN )
					{
						State = StorageManagerState.EmailLoginCompleted;
					}
					else
					{
						State = StorageManagerState.EmailLoginFailed;
					}
				}
				
				break;
			}
			case StorageManagerState.EmailLoginInProgress:
			{
				break;
			}
			case StorageManagerState.EmailLoginCompleted:
			{
				State = StorageManagerState.LoadData;
				break;
			}
			case StorageManagerState.EmailLoginFailed:
			{
				// A failed email login falls back to the plain Telbeto login so the user still
				// ends up signed in.
				State = StorageManagerState.TelbetoLogin;
				break;
			}
			case StorageManagerState.EmailRegisterRequest:
			{
				// InProgress is set before the call, and the result check below sets it again on
				// LOGIN_PENDING.
				State = StorageManagerState.EmailRegisterInProgress;
							
				
				Debug.Log("Register with Email requested...");
				// Lower-cased like the login email, so registration and later logins store and
				// match the same form.
				LoginState RegisterState = Telbeto.Instance.RegisterEmail(savedRegisterEmail.ToLower(), savedRegisterPassword, RegisterEmailPlayerCallback);
				
				Debug.Log("Login state = " + RegisterState);
				
				if( RegisterState == LoginState.LOGIN_PENDING )
				{
					State = StorageManagerState.EmailRegisterInProgress;
				}
				else
				{
					if( RegisterState == LoginState.ALREADY_LOGGED_IN )
					{
						State = StorageManagerState.EmailRegisterCompleted;
					}
					else
					{
						State = StorageManagerState.EmailRegisterFailed;
					}
				} 
				
				break;
			}
			case StorageManagerState.EmailRegisterInProgress:
			{
				break;
			}
			case StorageManagerState.EmailRegisterCompleted:
			{
				State = StorageManagerState.LoadData;
				break;
			}
			case StorageManagerState.EmailRegisterFailed:
			{
				// A failed registration falls back to the plain Telbeto login, like a failed email
				// login.
				State = StorageManagerState.TelbetoLogin;
				break;
			}
			case StorageManagerState.Reboot:
			{
				// Reboots the app and restarts the whole chain from configuration loading on the
				// next frame.
				AppManager.Instance.Reboot();

				State = StorageManagerState.ConfigurationLoadRequest;
	
				break;			
			}
			case StorageManagerState.Problem:
			{
				// Problem and Stop are final within Update. Each frame only drops any pending
				// post-connect action.
				SavedAction = null;
				break;
			}
			case StorageManagerState.Stop:
			{
				SavedAction = null;
				break;
			}
			case StorageManagerState.NetworkProblem:
			{
				// Update never leaves NetworkProblem on its own; it only keeps setting the
				// description for display.
				StateDescription = "Check your network!";
				break;
			}
			case StorageManagerState.Disconnected:
			{
				Debug.Log("Storage manager state changed to Disconnected");
				// The progress popup stays up after the change to NetworkProblem, because that
				// state never hides it.
				State = StorageManagerState.NetworkProblem;
				if(NetworkPopupsManager.Instance != null)
				{
					NetworkPopupsManager.Instance.ShowNetworkProgress();
				}
				break;
			}
			case StorageManagerState.Reconnecting:
			{
				// Logs once every 100 frames, when frameCount is divisible by 100, so a long
				// reconnect does not flood the log. OnLoginDuringReconnect changes the state.
				if(Time.frameCount % 100 == 0)
				{
					Debug.Log("Reconnecting...");
				}
				break;
			}
			// Runs once for each arrival in OK. It refreshes the shell menus unless loading, hides
			// progress, runs and clears SavedAction, registers for push notifications, reads the
			// Android leaderboard values, sets the analytics user ID and then settles in Ready.
			case StorageManagerState.OK:
			{
				if(ShellManager.Instance != null && !ShellManager.Instance.IsLoading() )
				{
					ShellManager.Instance.RefreshAll();
				}
				if(NetworkPopupsManager.Instance != null)
				{
					NetworkPopupsManager.Instance.HideNetworkProgress();
				}
				if(SavedAction != null)
				{
					// The saved action runs while State is still OK, before push registration and
					// before State becomes Ready.
					SavedAction();
					SavedAction = null;
				}
				
				List<string> channels = new List < string >{ "baseball" };
				// Registration happens on every arrival in OK, so each login or reconnect
				// registers again.
				PushNotification.Register(channels, true);
				ASocial_Wrapper.Instance.AndroidGameServices.GetCurrentLeaderboardValues();
				
				ACS_Wrapper.Instance.SetUserId(AppManager.Instance.StorageManager.UserData.ID);
				
				State = StorageManagerState.Ready;
				break;
			}
			case StorageManagerState.Ready:
			{
				// RefreshGameData runs on each Ready frame for as long as RefreshRequested stays
				// true.
				if( RefreshRequested == true )
				{
					RefreshGameData();
				}
                // Pending ad rewards are claimed on any Ready frame while UnclaimedRewards is
                // true.
                if (AAds_Wrapper.Instance != null && AAds_Wrapper.Instance.UnclaimedRewards)
                {
                    AAds_Wrapper.Instance.ClaimRewards();
                }
				break;
			}
		}
	}
	
	/// <summary>
	/// Callback for a reconnect login. Success goes back through OK, which repeats the OK work.
	/// Failure goes to Disconnected, which Update turns into NetworkProblem.
	/// </summary>
	void OnLoginDuringReconnect(bool success)
	{
		if(success)
		{
			State = StorageManagerState.OK;
		}
		else
		{
			State = StorageManagerState.Disconnected;
		}
	}
		
	/// <summary>
	/// Refreshes the game list and also fetches pending game invites, so accepting invites happens
	/// as part of every refresh.
	/// </summary>
	private void RefreshGameData()
	{
		Debug.Log("Refresh Game Data called at " + Telbeto.Instance.GetUtcTime().Value.ToString());
		
		RefreshGameList(null);

		// A timeout argument of 0 is passed here, as on the file's other Telbeto request calls.
		Telbeto.Instance.GetMyReceivedGroupInvites("Game", GameInvitationCallback, 0f);
	}

	public override void AcceptGameInvites()
	{
		Debug.Log("Accepting game invites at " + Telbeto.Instance.GetUtcTime().Value.ToString());
		Telbeto.Instance.GetMyReceivedGroupInvites("Game", GameInvitationCallback, 0f);
	}
	
	/// <summary>
	/// Accepts every received invite, except one sent by the user to themselves and except while
	/// not logged in (loginType NONE). A response that is not OK is ignored without logging.
	/// </summary>
	void GameInvitationCallback(GetMyReceivedGroupInvitesMessage message)
	{
		if(message.response.status == ResponseStatus.RESPONSE_OK)
		{
			foreach(ReceivedGroupInvite invite in message.response.receivedGroupInvites)
			{
				Debug.Log("Received game invite from " + invite.senderPlayerInfo.playerId);
				
				if(invite.senderPlayerInfo.playerId != UserData.ID && Telbeto.Instance.loginType != LoginType.NONE)
				{
					Telbeto.Instance.AcceptJoinGroupInvite(invite.invitationId, GroupType_v2.GROUP_BY_PLAYER, AcceptJoinGroupInviteCallback, 0f);
				}
			}
		}
	}
	
	void AcceptJoinGroupInviteCallback(AcceptJoinGroupInviteMessage message)
	{
		// WantsToPlay is cleared before the status is checked, so it is false even when the accept
		// failed.
		UserData.WantsToPlay = false;

		if(message.response.status == ResponseStatus.RESPONSE_OK)
		{
			Debug.Log("Accepted game invitation: " + message.response.invitationId);
		}
		else
		{
			Debug.Log("Could not accept game invitation: " + message.response.description);
		}
	}
	
	/// <summary>
	/// Callback for a pending TelbetoLogin. Success continues to data loading. Failure goes to
	/// NetworkProblem, not to Problem as an immediate login failure does.
	/// </summary>
	private void OnTelbetoLogin(bool success)
	{
		if(success)
		{
			Debug.Log("Logged in successfully.");
			
			State = StorageManagerState.LoadData;
		}
		else
		{
			Debug.Log("Could not login user: " + Telbeto.Instance.playerInfo.playerId);
			State = StorageManagerState.NetworkProblem;
		}
	}
	
	/// <summary>
	/// Callback for a pending TelbetoLoginOnly. Success refreshes the game list, and only when that
	/// refresh reports does OnRefreshGameListAfterLogin move the machine to OK.
	/// </summary>
	private void OnTelbetoLoginOnly(bool success)
	{
		if(success)
		{
			Debug.Log("Logged in successfully.");
			
			RefreshGameList(OnRefreshGameListAfterLogin);			
		}
		else
		{
			Debug.Log("Could not login user: " + Telbeto.Instance.playerInfo.playerId);
			State = StorageManagerState.NetworkProblem;
		}
	}
	
	
	private void OnRefreshGameList(bool success)
	{
	}
	
	private void OnRefreshGameListAfterLogin(bool success)
	{
		// The success flag is ignored, so a failed refresh still reaches OK.
		State = StorageManagerState.OK;
	}
	
	/// <summary>
	/// After an email logout the machine logs in again the plain way and reloads user data.
	/// </summary>
	private void OnEmailLogout()
	{
		State = StorageManagerState.TelbetoLogin;
	}
	
	private void OnFacebookLogout()
	{
		State = StorageManagerState.TelbetoLogin;
	}
	
	public override void FacebookConnect(Action postConnectAction)
	{
		// The action is kept until the state next reaches OK after a successful login; a failed
		// login drops it.
		SavedAction = postConnectAction;
		State = StorageManagerState.FacebookLoginRequest;
	}
	
	public override void FacebookLogout()
	{
		State = StorageManagerState.FacebookLogoutRequest;
	}
	
	public override void EmailLogout()
	{
		State = StorageManagerState.EmailLogoutRequest;
	}
	
	/// <summary>
	/// Ignores success. Registration is attempted after the plain login whatever that login
	/// returned.
	/// </summary>
	private void OnFacebookLoginPreRegisterRequest(bool success)
	{
		State = StorageManagerState.FacebookRegisterRequest;	
	}
	
	private void OnPreFacebookLogin()
	{
		State = StorageManagerState.FacebookLoginPostLogout;
	}
	
	private void OnPreEmailLogin()
	{
		State = StorageManagerState.EmailLoginPostLogout;
	}
	
	/// <summary>
	/// A missing credential leads to registration through FacebookLoginPreRegisterRequest. Every
	/// other failure, including an account on a separate store, sets FacebookLoginFailed, and that
	/// case reads loginError again to pick the message.
	/// </summary>
	private void OnLoginFacebook(bool success)
	{
		if(success)
		{
			State = StorageManagerState.FacebookLoginCompleted;
		}
		else
		{
			if(Telbeto.Instance.loginError == ErrorType.CREDENTIAL_NOT_FOUND)
			{
				State = StorageManagerState.FacebookLoginPreRegisterRequest;
			}
			else if(Telbeto.Instance.loginError == ErrorType.PLAYER_EXISTS_ON_SEPARATE_STORE)
			{
				State = StorageManagerState.FacebookLoginFailed;
			}
			else
			{
				State = StorageManagerState.FacebookLoginFailed;
			}
		}
	}
	
	/// <summary>
	/// Callback for a pending Facebook registration. Both results go through the Completed or
	/// Failed cases of Update.
	/// </summary>
	private void OnRegisterFacebook(bool success)
	{
		if(success)
		{
			State = StorageManagerState.FacebookRegisterCompleted;
		}
		else
		{
			State = StorageManagerState.FacebookRegisterFailed;
		}
	}
	
	// Attempts to change a user's Nickname.
	// Input:	
	//		newNickname -	The name that the user would like to be called from now on
	//		callback 		A delegate function that fires after completing the change.  Bool is success of change, List is profanity error messages
	public override void ChangeNickname(string newNickname, Action<bool, List<string>> callback)
	{
		new ChangeNameAction(newNickname, callback).Start();
	}
	
	// Stores the current Roster data of the userData to telbeto
	public override void SaveRosterData(System.Action <bool> callback)
	{
		new SaveRosterAction(callback).Start();
	}
	
	// Stores the inactive players of the userData to telbeto
	public override void SaveInactivePlayersData(System.Action <bool> callback)
	{
		new SaveInactivePlayersAction(callback).Start();
	}
	
	// Saves updates to user stats to telbeTo.
	public override void SaveUserStatsData(System.Action <bool> callback = null)
	{
		// A one-step sequence is built, so the save runs through ActionSequence like the
		// multi-step saves.
		ActionSequence loadDataSequence = new ActionSequence();		
		loadDataSequence.Add(new SaveUserStatsAction(callback));		
		loadDataSequence.Start();
	}
	
	// Saves the user's IAP amount spent to telbeTo.
	public override void SaveIAPAmountSpent(System.Action <bool> callback)
	{
		ActionSequence loadDataSequence = new ActionSequence();		
		loadDataSequence.Add(new SaveUserIAPAmountSpentAction(callback));		
		loadDataSequence.Start();
	}
	
	// Saves updates to user progression to telbeTo.
	public override void SaveUserProgressionData(System.Action <bool> callback)
	{
		// The division rank for bonus-game matchmaking is updated first, with no callback of its
		// own. Only the progression save reports to the caller.
		ActionSequence loadDataSequence = new ActionSequence();			
		loadDataSequence.Add(new SetDivisionRankForBonusGameMatchmakingAction(null));		
		loadDataSequence.Add(new SaveUserProgressionAction(callback));		
		
		loadDataSequence.Start();
	}
	
	// Saves updates to user achievements to telbeTo.
	public override void SaveUserAchievementData(System.Action <bool> callback)
	{
		ActionSequence loadDataSequence = new ActionSequence();		
		loadDataSequence.Add(new SaveUserAchievementsAction(callback));		
		loadDataSequence.Start();
	}
	
	public override void FindRandomMatch(System.Action <GameData> callback)
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		new FindRandomMatchAction(callback).Start();
	}
	
	// Clears out the active game for the given game meta data.
	public override void ExpireGame(GameMetaData gameMetaData, Action<bool> callback)
	{
		// Loads the game named by the metadata into a fresh list, expires it for the opponent,
		// saves the list and reports. CallExpireGameCallback passes true and does not look at the
		// earlier steps' results.
		Debug.Log("Calling ExpireGame");
		this.ExpireGameCallback = callback;
		// A new list is assigned on each call, so overlapping ExpireGame calls share this single
		// field.
		this.gamesToExpire = new List<GameData>();
		
		ActionSequence actionSequence = new ActionSequence();		
		
		actionSequence.Add(new LoadGameDataAction(gameMetaData, this.gamesToExpire));
		actionSequence.Add(new ActionTrigger(this.SetGameExpirationFields));
		actionSequence.Add( new SaveGameDataAction(this.gamesToExpire));
		actionSequence.Add(new ActionTrigger(this.CallExpireGameCallback));

		actionSequence.Start();
	}
	
	/// <summary>
	/// Acts only on gamesToExpire[0]. An empty list is skipped, and the step still returns true.
	/// </summary>
	public bool SetGameExpirationFields()
	{
		Debug.Log("Games to expire: " + this.gamesToExpire.Count);
		if(this.gamesToExpire.Count > 0)
		{
			AppManager.Instance.GameManager.ExpireGameForOpponent(this.gamesToExpire[0]);
		}
		return true;
	}
	
	public bool CallExpireGameCallback()
	{
		if(this.ExpireGameCallback != null)
		{
			this.ExpireGameCallback(true);
		}
		return true;
	}
	
	/// <summary>
	/// Builds Simulation params with FullSimulation taken from full. Three actions fill them in: a
	/// random opponent, that opponent's attributes, and a game created from both. The same object
	/// is then handed to the caller.
	/// </summary>
	public override void StartSimGame(bool full, System.Action<StartGameParams> callback)
	{
		this.SavedSimGameMatchCallback = callback;
		this.simGameStartParams = new StartGameParams();
		this.simGameStartParams.MatchType = MatchType.Simulation;
		this.simGameStartParams.FullSimulation = full;
				
		ActionSequence actionSequence = new ActionSequence();			
		actionSequence.Add(new FindRandomOpponentAction(this.simGameStartParams));
		actionSequence.Add(new GetOpponentAttributesAction(this.simGameStartParams));
		actionSequence.Add(new CreateGameFromAttributesAction(this.simGameStartParams));
		actionSequence.Add(new ActionTrigger(this.SimGameReadyCallback));
		
		actionSequence.Start();
	}
	
	private bool SimGameReadyCallback()
	{
		Debug.Log("Finished creating sim game");

		if(this.SavedSimGameMatchCallback != null)
		{
			this.SavedSimGameMatchCallback(this.simGameStartParams);
		}
		
		return true;
	}
	
	/// <summary>
	/// The playoff game object passed in is handed to the creation action and returned unchanged to
	/// the caller afterwards.
	/// </summary>
	public override void StartPlayoffGame(GameData newGame, System.Action<GameData> callback)
	{
		this.SavedPlayoffGameCallback = callback;
		this.gameDataPlayoff = newGame;
				
		ActionSequence actionSequence = new ActionSequence();			
		actionSequence.Add(new CreatePlayoffGameFromAttributesAction(newGame));
		actionSequence.Add(new ActionTrigger(this.PlayoffGameReadyCallback));
		
		actionSequence.Start();
	}
	
	private bool PlayoffGameReadyCallback()
	{
		Debug.Log("Finished creating sim game");
		if(this.SavedPlayoffGameCallback != null)
		{
			this.SavedPlayoffGameCallback(this.gameDataPlayoff);
		}
		return true;
	}
	
	
	/// <summary>
	/// The tournament game is created first. The caller receives it only from
	/// BracketTourneyInfoUpdateReadyCallback, after the bracket data save has answered.
	/// </summary>
	public override void StartTournamentGame(GameData newGame, System.Action<GameData> callback)
	{
		this.SavedTournamentGameCallback = callback;
		this.gameDataTournament = newGame;
				
		ActionSequence actionSequence = new ActionSequence();			
		actionSequence.Add(new CreateTournamentGameFromAttributesAction(newGame));

		actionSequence.Add(new ActionTrigger(this.TournamentGameReadyCallback));
		
		actionSequence.Start();
	}
	
	private bool TournamentGameReadyCallback()
	{
		Debug.Log("Finished creating tournament game");
		
		// Saves the user's BracketTournamentData as a player attribute. The caller's callback
		// waits for this save.
		SaveUserAttribute(UserData.BracketTournamentData, this.BracketTourneyInfoUpdateReadyCallback);
		
		return true;
	}
	
	/// <summary>
	/// The game is reported to the caller whether the bracket save succeeded or not; success is not
	/// checked.
	/// </summary>
	private void BracketTourneyInfoUpdateReadyCallback(bool success)
	{
		Debug.Log("Finished saving Bracket Tourney Info on update");
		if(this.SavedTournamentGameCallback != null)
		{
			this.SavedTournamentGameCallback(this.gameDataTournament);
		}
	}
	
	public override void SavePitchingRotationData(System.Action <bool> callback)
	{
		new SavePitchingRotationAction(callback).Start();
	}

	
	//Cancel matchmaking for our user
	public override void CancelRandomMatching(System.Action <bool> callback)
	{
		// Marks the user as no longer wanting to play. The meaning of the second false is defined
		// by MarkUserAsWantsToPlayAction.
		new MarkUserAsWantsToPlayAction(false, false, callback).Start();
	}
	
	//Refresh the user's game list, may be triggered by pull-to-refresh
	//Callback can be null!
	public override void RefreshGameList(System.Action <bool> callback = null)
	{
		// The refresh action reports to the caller, which may be null. OnGamesRefreshed then
		// updates the menus unless the shell is loading.
		ActionSequence actionSequence = new ActionSequence();
		actionSequence.Add( new RefreshGameListAction(callback) );
		actionSequence.Add( new ActionCall(OnGamesRefreshed) );
		actionSequence.Start();
	}
	
	/// <summary>
	/// Skips the menu update while the shell is loading or missing, because nothing would be shown
	/// then.
	/// </summary>
	private void OnGamesRefreshed()
	{
		if( ShellManager.Instance != null && !ShellManager.Instance.IsLoading() )
		{
			ShellManager.Instance.UpdateMenusAfterGamesListChange();
		}
	}
	
	// Loads a ActiveGame data object from zenmetor with a given gameId
	public override void LoadActiveGame( GameMetaData gameMetaData, System.Action <bool> callback)
	{
		new LoadActiveGameAction(gameMetaData, callback).Start();
	}
	
	// Saves update to a game
	public override void SaveActiveGame( System.Action <bool> callback)
	{
		new SaveActiveGameAction(callback).Start();
	}	
	
	public override void SaveActiveGameHitResult( System.Action <bool> callback)
	{
		new SaveHitResultAction(callback).Start();
	}
	
	// User's consumable inventory
	public override void SaveConsumablesOwned( System.Action <bool> callback)
	{
		new SaveConsumablesAction(callback).Start();
	}
		
	// Mark user as having clicked the "no, thang you" button, so we don't prompt them again for a while.
	public override void MarkUserAsCannotRate(System.Action <bool> callback)
	{
		// The flag is cleared in memory before the save starts, so it stays false locally even if
		// the save fails.
		this.UserData.CanRate = false;
		new SaveCanRateAction(callback).Start();
	}
	
	// A/B Test group 
	public override void SaveABTestGroupInfo( System.Action <bool> callback)
	{
		new SaveABTestGroupAction(callback).Start();
	}
	
	// User miscellaneous data
	public override void SaveMiscUserData( System.Action <bool> callback = null)
	{
		new SaveMiscUserDataAction(callback).Start();
	}
	
	// User spending 
	public override void SaveUserTieredSpendingData( System.Action <bool> callback)
	{
		new SaveUserTieredSpendingDataAction(callback).Start();
	}
	
	// Roster inactive players & franchise roster & Maybe also User spending
	public override void SaveRosterInactivePlayersFranchiseRosterAndMaybeUserTieredSpendingData(bool bSaveUserTieredSpendingData, System.Action<bool> callback)
	{
		new SaveRosterInactivePlayersAndUserTieredSpendingDataAction(bSaveUserTieredSpendingData, callback).Start();
	}
	
	// User leaderboard rewards claimed
	public override void SaveLeaderboardRewardsClaimed( System.Action <bool> callback)
	{
		new SaveLeaderboardRewardsClaimedAction(callback).Start();
	}

	public override void RegisterEmailPlayer(string email, string password, System.Action <bool> callback)
	{
		// The popup is hidden in RegisterEmailPlayerCallback once the registration answers.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		this.SavedRegisterEmailPlayerCallback = callback;
		this.savedRegisterEmail = email;
		this.savedRegisterPassword = password;
		// The request is not sent here. Update's EmailRegisterRequest case sends it on the next
		// frame, using the fields stored above.
		State = StorageManagerState.EmailRegisterRequest;
	}
	
	private void RegisterEmailPlayerCallback(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(success)
		{
			State = StorageManagerState.EmailRegisterCompleted;
		}
		else
		{
			State = StorageManagerState.EmailRegisterFailed;
		}
		// Called without a null check, so RegisterEmailPlayer must be given a non-null callback.
		// The stored state is set before the caller runs.
		this.SavedRegisterEmailPlayerCallback(success);
		
		this.savedRegisterEmail = null;
		this.savedRegisterPassword = null;
		this.SavedRegisterEmailPlayerCallback = null;
	}
	
	
	public override void LoginEmailPlayer(string email, string password, System.Action <bool> callback)
	{
		this.SavedLoginEmailPlayerCallback = callback;
		this.savedEmail = email;
		this.savedPassword = password;
		// As with registration, Update sends the request through a logout first, then
		// EmailLoginPostLogout.
		State = StorageManagerState.EmailLoginRequest;
	}
	
	private void LoginEmailPlayerCallback(bool success)
	{
		if(success)
		{
			State = StorageManagerState.EmailLoginCompleted;
		}
		else
		{
			State = StorageManagerState.EmailLoginFailed;
		}
		// Called without a null check, so LoginEmailPlayer must be given a non-null callback.
		this.SavedLoginEmailPlayerCallback(success);
		
		this.savedEmail = null;
		this.savedPassword = null;
		this.SavedLoginEmailPlayerCallback = null;
	}
	
	
	
	public override void SaveFreeAgentData(System.Action<bool> callback)
	{
		new SaveFreeAgentDataAction(callback).Start();
	}
	
	public override void SaveActiveUniform(System.Action<bool> callback)
	{
		new SaveActiveUniformAction(callback).Start();
	}
	
	public override void SaveDraftPicksOwned(System.Action<bool> callback)
	{
		new SaveDraftPicksOwnedAction(callback).Start();
	}
	
	// Gets a list of free agents
	public override void LoadFreeAgentData(System.Action<bool> callback)
	{
		new LoadFreeAgentDataAction(callback).Start();
	}
	
	// Saves the user's current level of upgrades
	public override void SaveUpgradesData(System.Action <bool> callback)
	{
		new SaveUpgradesAction(callback).Start();
	}
	
	public override void SaveGameplanData(System.Action <bool> callback)
	{
		new SaveGameplanAction(callback).Start();
	}
	
	// Buys a consumable pack for the user
	public override void BuyConsumablePack(ConsumablePack consumablePack, System.Action <StorageManagerReturnCode> callback,
										   bool bSupressInsufficientFundsPopup=false, bool bUseInFlowAlternatePrice=false)
	{
		// Picks one price: the in-flow alternate price when it is requested and positive,
		// otherwise the normal price, each in its own currency. The sequence checks funds, adds
		// the items, saves consumables, deducts the price, records hard spending and reports
		// Success.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		this.SavedBuyConsumableCallback = callback;
		this.SavedConsumablePack = consumablePack;
		
		// ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
		ActionSequence actionSequence = new ActionSequence();	
		actionSequence.OnTerminate += OnActionTerminate;
		
		// Have we enough currency?
		int softPrice = 0;
		int hardPrice = 0;
		bool bUserMadeHardCurrencyPurchase = false;
		bool bUserMadeAnyCurrencyPurchase = false;
		// For example, with an alternate price of 5 in HARD, hardPrice is 5, softPrice is 0, and 5
		// is later recorded as tiered spending. If the alternate price is 0, the normal price is
		// used instead.
		if (bUseInFlowAlternatePrice && consumablePack.GetInFlowAlternativePriceForUser() > 0)
		{
			// Making an in-flow purchase if possible
			bUserMadeAnyCurrencyPurchase = true;
			if (consumablePack.InFlowAlternatePriceCurrencyType == ECurrencyType.HARD)
			{
				hardPrice = consumablePack.GetInFlowAlternativePriceForUser();
				bUserMadeHardCurrencyPurchase = true;
			}
			else
			{
				softPrice = consumablePack.GetInFlowAlternativePriceForUser();
			}
		}
		else
		{
			// Otherwise making a regular consumable pack purchase
			if (consumablePack.PriceCurrencyType == ECurrencyType.HARD)
			{
				hardPrice = consumablePack.GetPriceForUser();
				bUserMadeHardCurrencyPurchase = true;
			}
			else
			{
				softPrice = consumablePack.GetPriceForUser();
			}
		}
		
				
		// Both the soft and hard shortfall paths report NotEnoughCurrency to the saved callback. The
		// not-enough-currency dialogs are attached below only when the popup is not suppressed.
		CheckIfUserHasEnoughMoneyAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(softPrice, hardPrice, OnApplyConsumablesCurrencyActionFail, OnApplyConsumablesCurrencyActionFail);
					
				
		// The check runs before any item is added, so the grant, save and deduction actions all
		// come after it.
		actionSequence.Add(checkIfUserHasEnoughMoneyAction);
		
		if (!bSupressInsufficientFundsPopup)
		{
			// These handlers are added to the ones given in the constructor, so a shortfall first
			// reports NotEnoughCurrency and then opens the dialog for the missing currency.
			checkIfUserHasEnoughMoneyAction.notEnoughHCCallback += OnApplyHardCurrencyActionFail;
			checkIfUserHasEnoughMoneyAction.notEnoughSCCallback += OnApplySoftCurrencyActionFail;
		}
		
		// The consumables are added in memory and saved before the currency is deducted.
		actionSequence.Add( new ActionTrigger(GiveUserConsumable) );

		actionSequence.Add( new SaveConsumablesAction() );	
		
		GameAction applyCurrencyDeltaAction;
		// bUserMadeAnyCurrencyPurchase is set only on the in-flow path, so the deduction uses the
		// same price that was checked. Multiplying by -1 makes it a debit; a price of 250 becomes
		// a delta of -250.
		if (bUserMadeAnyCurrencyPurchase)
		{
			// Using the in-flow alternate price
			applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(consumablePack.InFlowAlternatePriceCurrencyType, -1 * consumablePack.GetInFlowAlternativePriceForUser());
		}
		else
		{
            // Regular ol' consumable pack pricing
			applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(consumablePack.PriceCurrencyType, -1 * consumablePack.GetPriceForUser());
		}
		actionSequence.Add(applyCurrencyDeltaAction);
		
        // Tiered Spending
        if (bUserMadeHardCurrencyPurchase)
        {
            // Only a hard-currency price is recorded for tiered spending, using the amount that
            // was checked.
            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(hardPrice);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }
            
		actionSequence.Add( new ActionTrigger(BuyConsumableCallback) );
		
		actionSequence.Start();
	}
	
	// Adds the purchased consumables to the user's inventory
	public bool GiveUserConsumable()
	{
		// Adds the configured consumable for the pack's category Quantity times; Quantity 3 adds
		// the same Consumable object as three entries. The whole inventory is then logged.
		int quantity = this.SavedConsumablePack.Quantity;
		Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(this.SavedConsumablePack.Category);
		
		for(int i = 0; i < quantity; i++)
		{
			this.UserData.ConsumablesOwned.Items.Add(consumable);	
		}
		
		Debug.Log("Current list of consumables in user inventory");
		foreach(Consumable item in this.UserData.ConsumablesOwned.Items)
		{
			Debug.Log(" - " + item.Category);	
		}
		
		return true;
	}
	
	// Finishes the consumable pack purchase
	public bool BuyConsumableCallback()
	{
		// Final trigger of the consumable sequence. Success is reported only here, after the save
		// and deduction actions.
		NetworkPopupsManager.Instance.HideNetworkProgress();

		if(this.SavedBuyConsumableCallback != null)
		{
			this.SavedBuyConsumableCallback(StorageManagerReturnCode.Success);
		}

		return true;
	}
	
	/// <summary>
	/// Same check, deduct and record pattern with one price in one currency. Both shortfall
	/// callbacks report ConsumablespackFailureNotEnoughCurrency, and no store dialog is shown.
	/// </summary>
	public override void BuyTournamentGameRestart(int iPrice, bool bHardCurrency, System.Action <StorageManagerReturnCode> callback)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        this.SavedBuyTournamentGameRestart = callback;

        ActionSequence actionSequence = new ActionSequence();
        actionSequence.OnTerminate += OnActionTerminate;

        int softPrice = 0;
        int hardPrice = 0;
        bool bPurchaseWasThroughHC = false;
        ECurrencyType currencyType;
        if (bHardCurrency)
        {
            hardPrice = iPrice;
            bPurchaseWasThroughHC = true;
            currencyType = ECurrencyType.HARD;
        }
        else
        {
            softPrice = iPrice;
            bPurchaseWasThroughHC = false;
            currencyType = ECurrencyType.SOFT;
        }

        CheckIfUserHasEnoughMoneyAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction
            (softPrice, hardPrice, this.OnTournamentGameRestartFailed,
             this.OnTournamentGameRestartFailed);

        actionSequence.Add(checkIfUserHasEnoughMoneyAction);

        // iPrice is debited in whichever currency bHardCurrency selected; 30 becomes -30.
        GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(currencyType, -1 * iPrice);
        actionSequence.Add(applyCurrencyDeltaAction);

        // Tiered Spending
        if (bPurchaseWasThroughHC)
        {
            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(hardPrice);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }

        actionSequence.Add(new ActionTrigger(this.BuyTournamentGameRestartCallback));

        actionSequence.Start();
    }

    private void OnTournamentGameRestartFailed()
    {
        // Hides the progress popup and reports the shortfall through the saved restart callback.
        NetworkPopupsManager.Instance.HideNetworkProgress();

        if (this.SavedBuyTournamentGameRestart != null)
        {
            this.SavedBuyTournamentGameRestart(StorageManagerReturnCode.ConsumablespackFailureNotEnoughCurrency);
        }
    }

    // Allow the player to restart.
    public bool BuyTournamentGameRestartCallback()
    {
        // Final trigger of the restart sequence. It reports Success after the deduction and
        // spending actions.
        NetworkPopupsManager.Instance.HideNetworkProgress();

        if (this.SavedBuyTournamentGameRestart != null)
        {
            this.SavedBuyTournamentGameRestart(StorageManagerReturnCode.Success);
        }

        return true;
    }

    /// <summary>
    /// Debits pack.HardCost of hard currency and credits pack.SoftAmount of soft currency as two
    /// actions. Each action's OnTerminate handler opens the not-enough dialog for its own currency.
    /// No separate funds-check action is queued.
    /// </summary>
    public override void ConvertHardCurrency(HardToSoftConversionPack pack, System.Action <bool> callback)
	{
		this.SavedConvertCurrencyCallback = callback;
		
		// ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
		ActionSequence actionSequence = new ActionSequence();	
			
		GameAction applyHardCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, -1 * pack.HardCost);
		applyHardCurrencyDeltaAction.OnTerminate += OnApplyHardCurrencyTerminate;
		actionSequence.Add(applyHardCurrencyDeltaAction);
		
		GameAction applySoftCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, pack.SoftAmount);
		applySoftCurrencyDeltaAction.OnTerminate += OnApplySoftCurrencyTerminate;
		actionSequence.Add(applySoftCurrencyDeltaAction);
		
		actionSequence.Add( new ActionTrigger(ConvertCurrencyCallback) );
		
		actionSequence.Start();

	}
	
	/// <summary>
	/// Reports true and does not inspect the two currency actions.
	/// </summary>
	public bool ConvertCurrencyCallback()
	{
		if(this.SavedConvertCurrencyCallback != null)
		{
			this.SavedConvertCurrencyCallback(true);
		}
		
		return true;
	}
	
	// Buys a uniform for the user
	public override void BuyUniform(Uniform uniform, System.Action <bool> callback)
	{
		// Price and currency come from the UniformCosts entry for the uniform's type. The funds
		// check is given only the store dialog handlers, so a shortfall shows a dialog but does
		// not call the caller's callback.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		this.SavedBuyUniformCallback = callback;
		this.SavedUniform = uniform;
		UniformCost uniCost = AppManager.Instance.StorageManager.Configuration.UniformCosts.GetByType(uniform.Type);
		ECurrencyType uniCurrencyType = uniCost.PriceCurrencyType;
		
		// ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
		ActionSequence actionSequence = new ActionSequence();	
		actionSequence.OnTerminate += OnActionTerminate;
		
		// Have we enough currency?
		int softPrice = 0;
		int hardPrice = 0;
		bool bPurchaseWasThroughHC = false;
		if (uniCost.PriceCurrencyType == ECurrencyType.HARD)
		{
			hardPrice = uniCost.GetPriceForUser();
			bPurchaseWasThroughHC = true;
		}
		else
		{
			softPrice = uniCost.GetPriceForUser();
		}
		
		CheckIfUserHasEnoughMoneyAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(softPrice, hardPrice, OnApplySoftCurrencyActionFail, OnApplyHardCurrencyActionFail);
		
				
		actionSequence.Add(checkIfUserHasEnoughMoneyAction);
		
		// Give the user a uniform
		actionSequence.Add( new ActionTrigger(GiveUserUniform) );
		// The owned-uniform list is saved before the currency is deducted.
		actionSequence.Add( new SaveUniformsOwnedAction() );	
		
		// Update the user's cash counts & save	
		GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(uniCurrencyType, -1 * uniCost.GetPriceForUser());
		actionSequence.Add(applyCurrencyDeltaAction);
		
        // Tiered Spending
        if (bPurchaseWasThroughHC)
        {
            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(hardPrice);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }
            
		// Callback
		actionSequence.Add( new ActionTrigger(BuyUniformCallback) );
		
		actionSequence.Start();
	}
	
	// Adds the purchased uniform to the user's owned uniforms
	public bool GiveUserUniform()
	{
		// Adds the uniform ID without checking for an existing entry, so buying the same uniform
		// twice stores the ID twice.
		this.UserData.UniformsOwned.Items.Add(this.SavedUniform.ID);	
		return true;
	}
	
	// Finishes the uniform purchase
	public bool BuyUniformCallback()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();

		if(this.SavedBuyUniformCallback != null)
		{
			this.SavedBuyUniformCallback(true);
		}

		return true;
	}
	
	/// <summary>
	/// Shared OnTerminate handler for purchase sequences. It only hides the progress popup.
	/// </summary>
	private void OnActionTerminate(GameAction action)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
	}
	
	// Buys a draft pick for the user
	public override void BuyDraftPick(DraftPick draftPick, System.Action <bool> successCallback)
	{
		// Sequence order: funds check, add the pick, record hard spending (hard prices only),
		// deduct the price, then BuyDraftPickCallback.
		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		this.SavedBuyDraftPickCallback = successCallback;
		
		// ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
		ActionSequence actionSequence = new ActionSequence();	
		actionSequence.OnTerminate += OnActionTerminate;
		
		int softPrice = 0;
		int hardPrice = 0;
		bool bPurchaseWasThroughHC = false;
		if (draftPick.PriceCurrencyType == ECurrencyType.HARD)
		{
			hardPrice = draftPick.GetPriceForUser();
			bPurchaseWasThroughHC = true;
		}
		else 
		{
			softPrice = draftPick.GetPriceForUser();
		}
		
		// A shortfall goes to the draft-pick handlers, which report false to the caller and then
		// show the store dialog.
		GameAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(softPrice, hardPrice, OnDraftPickApplySoftCurrencyActionFail, OnDraftPickApplyHardCurrencyActionFail);

		actionSequence.Add(checkIfUserHasEnoughMoneyAction);
		
		// Give the user a draft pick
		actionSequence.Add( new AddDraftPickToOwnedAction(draftPick) );	
		
		// Update the user's cash counts & save	
		GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(draftPick.PriceCurrencyType, -1 * draftPick.GetPriceForUser());
		
        // Tiered Spending
        if (bPurchaseWasThroughHC)
        {
            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(hardPrice);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }
		
        actionSequence.Add(applyCurrencyDeltaAction);
		
		// Callback
		actionSequence.Add( new ActionTrigger(BuyDraftPickCallback) );
		
		actionSequence.Start();
	}
	
	private void OnDraftPickApplyHardCurrencyActionFail()
	{
		// Reports false once and clears the callback, so BuyDraftPickCallback cannot report again,
		// then opens the hard-currency store dialog.
		if(this.SavedBuyDraftPickCallback != null)
		{
			this.SavedBuyDraftPickCallback(false);
		}
		this.SavedBuyDraftPickCallback = null;
		OnApplyHardCurrencyActionFail();
	}

	private void OnDraftPickApplySoftCurrencyActionFail()
	{
		// Same as the hard handler, but for the soft-currency dialog.
		if(this.SavedBuyDraftPickCallback != null)
		{
			this.SavedBuyDraftPickCallback(false);
		}
		this.SavedBuyDraftPickCallback = null;
		OnApplySoftCurrencyActionFail();
	}
	
	/// <summary>
	/// Used for both shortfalls of BuyConsumablePack. It calls the saved callback without a null
	/// check, so that method needs a non-null callback.
	/// </summary>
	private void OnApplyConsumablesCurrencyActionFail()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		this.SavedBuyConsumableCallback(StorageManagerReturnCode.NotEnoughCurrency);
	}
	
	/// <summary>
	/// OnTerminate handler for a hard-currency delta action. It shows the same dialog as a hard
	/// shortfall.
	/// </summary>
	private void OnApplyHardCurrencyTerminate(GameAction action)
	{
		OnApplyHardCurrencyActionFail();
		
	}
	
	private void OnApplySoftCurrencyTerminate(GameAction action)
	{
		OnApplySoftCurrencyActionFail();
	}
	
	/// <summary>
	/// Opens the not-enough dialog, which can lead to the hard-currency store. It also shows the
	/// insufficient_funds_hc ad placement when the user has never monetized (HasMonetizedCount 0)
	/// or in debug builds.
	/// </summary>
	private void OnApplyHardCurrencyActionFail()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.ShowNotEnoughCurrencyDialog(true, this.ShowStoreHard);
		
        if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())
        {
            AAds_Wrapper.Instance.ShowPlacementAd("insufficient_funds_hc");
        }
		
	}
	
	/// <summary>
	/// Soft shortfall: it opens the dialog leading to the soft-currency store. Unlike the hard
	/// path, no ad is shown.
	/// </summary>
	private void OnApplySoftCurrencyActionFail()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		ShellManager.Instance.ShowNotEnoughCurrencyDialog(false, this.ShowStoreSoft);
	}
	
	private void OnApplyCurrencyActionFailWithoutInsufficientFunds()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
	}
	
	/// <summary>
	/// Dialog callback. It ignores success and opens the hard-currency purchase dialog.
	/// </summary>
	private void ShowStoreHard(bool success)
	{
		Debug.Log("Showing store");
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.HardCurrencyMode);
	}
	
	private void ShowStoreSoft(bool success)
	{
		Debug.Log("Showing store");
		ShellManager.Instance.ShowPurchaseCurrencyDialog(EDialogPurchaseCurrencyMode.SoftCurrencyMode);
	}
	
	
	/// <summary>
	/// Returns false when the callback was already used by a failure handler, or when none was
	/// given. Otherwise it reports true and clears the callback.
	/// </summary>
	public bool BuyDraftPickCallback()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		if(this.SavedBuyDraftPickCallback != null)
		{
			this.SavedBuyDraftPickCallback(true);
			this.SavedBuyDraftPickCallback = null;
			return true;
		}
		
		return false;
	}

	public override void AddDraftPickToOwned(DraftPick dp, System.Action <bool> callback)
	{
		new AddDraftPickToOwnedAction(dp, callback).Start();
	}
	
	
	// Starter for the user consuming a consumable
	public override void UseConsumable(string category, System.Action <bool> callback)
	{
		// Saves only when Use returns true. Otherwise it reports false, if a callback was given,
		// and saves nothing.
		if(this.UserData.ConsumablesOwned.Use(category) == true)
		{
			new SaveConsumablesAction(callback).Start();
		}
		else if(callback != null)
		{
			callback(false);
		}
	}
	
	// User purchased a player, pitcher pack, or combination of both
	public override void PurchasePlayerPack(List<PlayerData> playersToAdd,List<DraftPick> draftPicksToAdd,List<DraftPick> draftPicksToRemove , int priceSC, int priceHC, System.Action <bool> callback)
	{
        // Either price may be zero. A deduction is queued only for a positive price, and hard
        // spending is recorded only with a positive hard price. AwardReward calls this with both
        // prices 0, so only the funds check, the apply action and the callback are queued.
        NetworkPopupsManager.Instance.ShowNetworkProgress();

		this.SavedPlayerPackCallback = callback;
		
		// ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
		ActionSequence actionSequence = new ActionSequence();	
		actionSequence.OnTerminate += OnActionTerminate;
		
		int softPrice = priceSC;
		int hardPrice = priceHC;
		
		GameAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(softPrice, hardPrice, OnPlayerPackApplySoftCurrencyActionFail, OnPlayerPackApplyHardCurrencyActionFail);
		
		actionSequence.Add(checkIfUserHasEnoughMoneyAction);
		
		// Give the user a player
		actionSequence.Add( new ApplyPlayersAndDraftPicksAction(playersToAdd,draftPicksToAdd, draftPicksToRemove) );	
		
        //Update the user's cash counts & save
        //ONLY   if user actually provided currency   .  Can't subtract by zero
        if(priceSC > 0)
        {
            // Positive prices are turned into debits; priceSC 100 gives a soft delta of -100.
            GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, -1 * priceSC );
            actionSequence.Add(applyCurrencyDeltaAction);
        }
        if(priceHC > 0)
        {
            GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, -1 * priceHC );
            actionSequence.Add(applyCurrencyDeltaAction);

            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(priceHC);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }

		
		// Callback
		actionSequence.Add( new ActionTrigger(PlayerPackCallback) );
		
		actionSequence.Start();
	}
	
	private void OnPlayerPackApplyHardCurrencyActionFail()
	{
		// Reports false, opens the hard store dialog, then clears the callback so
		// PlayerPackCallback returns false.
		if(this.SavedPlayerPackCallback != null)
		{
			this.SavedPlayerPackCallback(false);
		}
		OnApplyHardCurrencyActionFail();
		this.SavedPlayerPackCallback = null;
	}
	
	private void OnPlayerPackApplySoftCurrencyActionFail()
	{
		if(this.SavedPlayerPackCallback != null)
		{
			this.SavedPlayerPackCallback(false);
		}
		OnApplySoftCurrencyActionFail();
		this.SavedPlayerPackCallback = null;
	}
	
	/// <summary>
	/// The field is cleared before the callback is invoked, so a callback that starts another pack
	/// purchase keeps its newly stored callback.
	/// </summary>
	public bool PlayerPackCallback()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		if(this.SavedPlayerPackCallback != null)
		{
			Action <bool> savedAction = this.SavedPlayerPackCallback;
			this.SavedPlayerPackCallback = null;
			savedAction(true);
			return true;
		}
		
		return false;
	}
	
	// Buy an upgrade
	public override void PurchaseUpgrade(EUpgradeCategory category, ECurrencyType currencyType, System.Action <bool> callback)
	{
        // Proceeds only when the current level is below the configured maximum and an Upgrade
        // exists for the category. Otherwise nothing more is queued after the progress popup is
        // shown.
        UpgradesOwned upgrades = this.UserData.UpgradesOwned;

		NetworkPopupsManager.Instance.ShowNetworkProgress();
		
		this.SavedUpgradeCallback = callback;
		
		int upgradeLevel = upgrades.GetUpgradeLevel(category);
        int maxUpgradeLevel = this.Configuration.UpgradeCosts.GetMaxLevel();

		// Are we already at max?
		if(upgradeLevel < maxUpgradeLevel)
		{
			// Next level & pricing
			int nextUpgradeLevel = upgrades.GetUpgradeLevel(category) + 1;
			// Prices come from the next level's UpgradeCost: at level 2 the level-3 entry is used.
			// Hard purchases use the per-user hard price; soft purchases use the plain
			// SoftCurrencyPrice.
			Upgrade upgrade = this.Configuration.Upgrades.GetByCategory(category);
			UpgradeCost price = this.Configuration.UpgradeCosts.GetByLevel(nextUpgradeLevel);
			
			if(upgrade != null)
			{
				this.savedCategory = category;
				ActionSequence actionSequence = new ActionSequence();	
				actionSequence.OnTerminate += OnActionTerminate;
				
				// Both costs are reset so the analytics in UpgradeCallback never report an amount
				// left from an earlier upgrade.
				upgraceSCCost = 0;
				upgradeHCCost = 0;
				if (currencyType == ECurrencyType.HARD)
				{
					upgradeHCCost = price.GetHardCurrencyPriceForUser();
				}
				else
				{
					upgraceSCCost = price.SoftCurrencyPrice;
				}
				
				GameAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(upgraceSCCost, upgradeHCCost, OnUpgradeApplySoftCurrencyActionFail, OnUpgradeApplyHardCurrencyActionFail);
				
				actionSequence.Add(checkIfUserHasEnoughMoneyAction);
				
				// Give the user the upgrade
				actionSequence.Add( new ApplyUpgradeLevelAction(category, nextUpgradeLevel) );	
				
				// Update the user's cash counts & save	

                // keep these action orders as they are!!!!
				if (currencyType == ECurrencyType.HARD)
				{
					// The deduction is followed here by the hard spending record for the same
					// amount.
					GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, -1 * upgradeHCCost);
					actionSequence.Add(applyCurrencyDeltaAction);

                    GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(upgradeHCCost);
                    actionSequence.Add(updateUserTieredSpendingEventAction);
				}
				else
				{
					GameAction applyCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, -1 * upgraceSCCost);
					actionSequence.Add(applyCurrencyDeltaAction);
				}
				
				// Callback
				actionSequence.Add( new ActionTrigger(UpgradeCallback) );
				
				actionSequence.Start();
			}
		}
	}
	
	private void OnUpgradeApplyHardCurrencyActionFail()
	{
		if(this.SavedUpgradeCallback != null)
		{
			this.SavedUpgradeCallback(false);
		}
		OnApplyHardCurrencyActionFail();
		this.SavedUpgradeCallback = null;
	}
	
	private void OnUpgradeApplySoftCurrencyActionFail()
	{
		if(this.SavedUpgradeCallback != null)
		{
			this.SavedUpgradeCallback(false);
		}
		OnApplySoftCurrencyActionFail();
		this.SavedUpgradeCallback = null;
	}
	
	/// <summary>
	/// Analytics report the hard cost when it is positive, otherwise the soft cost; HC 0 and SC 400
	/// reports 400 as a soft spend. The callback is cleared before it is invoked.
	/// </summary>
	public bool UpgradeCallback()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();

        GameAnalytics.ReportCurrencySpentOnAnItem(upgradeHCCost > 0, upgradeHCCost > 0 ? upgradeHCCost : upgraceSCCost, this.savedCategory.ToString(), "Upgrade");
		
		if(this.SavedUpgradeCallback != null)
		{
			Action <bool> savedAction = this.SavedUpgradeCallback;
			this.SavedUpgradeCallback = null;
			savedAction(true);			
		}
		
		return true;
	}

	public override void ApplyFacebookReward(DraftPick dp, Action <bool> callback)
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		// Combining delegates makes the action's single callback first notify the caller and then
		// hide the popup. A null callback combines to just the finish handler.
		callback += ApplyFacebookRewardFinish;
		new ApplyFacebookRewardAction(dp, callback).Start();
	}
	
	void ApplyFacebookRewardFinish(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();		
	}

	// Starts a match based on a player's nickname.
	public override void NicknameMatch(string nickname, Action <StartGameParams> callback)
	{		
		// Friend match: find the opponent by nickname, fetch their attributes, create the game,
		// invite them, then return the params. A failed lookup calls NicknameFailureCallback.
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		this.SavedNicknameMatchCallback = callback;
		this.nicknameMatchStartParams = new StartGameParams();
		this.nicknameMatchStartParams.MatchType = MatchType.Friend;
		ActionSequence actionSequence = new ActionSequence();			
		actionSequence.Add(new FindOpponentByNicknameAction(nickname, this.nicknameMatchStartParams, this.NicknameFailureCallback));		
		actionSequence.Add(new GetOpponentAttributesAction(this.nicknameMatchStartParams));
		actionSequence.Add(new CreateGameFromAttributesAction(this.nicknameMatchStartParams));
		actionSequence.Add(new InviteOpponentToGameAction(this.nicknameMatchStartParams));
		actionSequence.Add(new ActionTrigger(this.NicknameMatchCallback));
		
		actionSequence.Start();
	}

	/// <summary>
	/// Ignores the success flag and returns the shared params object as far as it has been filled.
	/// </summary>
	private void NicknameFailureCallback(bool success)
	{
		if(this.SavedNicknameMatchCallback != null)
		{
			this.SavedNicknameMatchCallback(nicknameMatchStartParams);
		}		
	}
	
	private bool NicknameMatchCallback()
	{
		Debug.Log("Finished matching by nickname");
		if(this.SavedNicknameMatchCallback != null)
		{
			this.SavedNicknameMatchCallback(this.nicknameMatchStartParams);
		}		
		return true;
	}
	
	// Creates a league game against the given opponent.
	public override void CreateLeagueGameWithOpponentIDForGivenLeagueID(string strOpponentID, string strLeagueID, string strOpponentLeagueName, System.DateTime dateTimeLeagueExpires, System.Action<StartGameParams> callback)
	{
		// Builds LeagueSimulation params for the given opponent and league, with an optional name
		// override and an expiry time. The terminate handler reports Error true and the final
		// trigger reports Error false; each clears the callback, so only one of them reports.
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		this.SavedCreateLeagueGameCallback = callback;
		this.leagueGameStartParams = new StartGameParams();
		this.leagueGameStartParams.OpponentID = strOpponentID;
		this.leagueGameStartParams.MatchType = MatchType.LeagueSimulation;
		this.leagueGameStartParams.LeagueID = strLeagueID;
		// A null name leaves OverrideOpponentName at the value a new StartGameParams has.
		if(strOpponentLeagueName != null)
		{
			this.leagueGameStartParams.OverrideOpponentName = strOpponentLeagueName;
		}
		
		this.leagueGameStartParams.DateTimeAutoExpire =  dateTimeLeagueExpires;

		ActionSequence actionSequence = new ActionSequence();
		// A failing step calls this handler, which reports the same params object with Error set
		// to true.
		actionSequence.OnTerminate += this.LeagueGameMatchFailureCallback;
		actionSequence.Add(new GetOpponentAttributesAction(this.leagueGameStartParams));
		actionSequence.Add(new CreateGameFromAttributesAction(this.leagueGameStartParams));
		actionSequence.Add(new ActionTrigger(this.LeagueGameMatchCallback));
		
		actionSequence.Start();
	}
	
	private bool LeagueGameMatchCallback()
	{
		Debug.Log("Finished matching a league game");
		NetworkPopupsManager.Instance.HideNetworkProgress();	
		if(this.SavedCreateLeagueGameCallback != null)
		{
			// Error is set explicitly to false because the terminate path sets it to true on this
			// same object.
			this.leagueGameStartParams.Error = false;
			this.SavedCreateLeagueGameCallback(this.leagueGameStartParams);
			this.SavedCreateLeagueGameCallback = null;
		}		
		return true;
	}

	private void LeagueGameMatchFailureCallback(GameAction action)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(this.SavedCreateLeagueGameCallback != null)
		{
			this.leagueGameStartParams.Error = true;
			this.SavedCreateLeagueGameCallback(this.leagueGameStartParams);
			this.SavedCreateLeagueGameCallback = null;
		}
	}

	// Starts a rematch
	public override void Rematch(string opponentId, System.Action <bool> callback)
	{		
		// Rematch params carry only the opponent ID. The game is created and the invite sent
		// before the caller hears back, and it only ever receives true.
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		this.SavedRematchCallback = callback;
		StartGameParams startGameParams = new StartGameParams();
		startGameParams.MatchType = MatchType.Rematch;
		{
			ActionSequence actionSequence = new ActionSequence();	
			
			startGameParams.OpponentID = opponentId;
			actionSequence.Add(new GetOpponentAttributesAction(startGameParams));
			actionSequence.Add(new CreateGameFromAttributesAction(startGameParams));
			actionSequence.Add(new InviteOpponentToGameAction(startGameParams));
			actionSequence.Add(new ActionTrigger(this.RematchCallback));
			
			actionSequence.Start();
		}
	}
	
	private bool RematchCallback()
	{
		// Tells AppManager that a game is being set up before the caller is notified.
		AppManager.Instance.SettingUpGame = true;
		Debug.Log("Rematched");
		NetworkPopupsManager.Instance.HideNetworkProgress();	
		if(this.SavedRematchCallback != null)
		{
			// Game is prepared; will come back to this callback to get game
			this.SavedRematchCallback(true);
		}		
		return true;
	}
	
	// Subtracts value from a player's currency balance.  Note:  Negative value to subtract!
	public override void ApplyCurrencyDelta(ECurrencyType type, int delta, System.Action <bool> callback = null, bool suppressCurrencyFailDialog=false)
	{		
		// A negative delta spends and a positive delta credits. Unless suppressed, the action's
		// termination opens the not-enough dialog for its currency. A negative hard delta also
		// records tiered spending of its size: -50 HARD records 50, while +50 HARD or any SOFT
		// delta records nothing.
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		this.SavedApplyCurrencyDeltaCallback = callback;
		StartGameParams startGameParams = new StartGameParams();

		{
			ActionSequence actionSequence = new ActionSequence();	
			
			GameAction pAction = new ApplyCurrencyDeltaAction(type, delta);
			if (!suppressCurrencyFailDialog)
			{
				if (type == ECurrencyType.HARD)
				{
					pAction.OnTerminate += OnApplyHardCurrencyTerminate;
				}
				else
				{
					pAction.OnTerminate += OnApplySoftCurrencyTerminate;
				}
			}
			
            bool bUserMadeHardCurrencyPurchase = false;
            if ((type == ECurrencyType.HARD) && (delta < 0))
                bUserMadeHardCurrencyPurchase = true;
                                      
            actionSequence.Add(pAction);

            if (bUserMadeHardCurrencyPurchase)
            {
                // -delta turns the negative hard delta into the positive amount the spending
                // record expects.
                GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(-delta);
                actionSequence.Add(updateUserTieredSpendingEventAction);
            }
           
			
            actionSequence.Add(new ActionTrigger(this.ApplyCurrencyDeltaCallback));
			
			actionSequence.Start();
		}
	}
	
	/// <summary>
	/// Hides progress and then reports true. The field is cleared before the call, so a nested
	/// ApplyCurrencyDelta in the callback keeps its new callback.
	/// </summary>
	private bool ApplyCurrencyDeltaCallback()
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();	
		
		Debug.Log("Applied currency delta");
		if(this.SavedApplyCurrencyDeltaCallback != null)
		{
			Action<bool> saved = this.SavedApplyCurrencyDeltaCallback;
			this.SavedApplyCurrencyDeltaCallback = null;
			saved(true);
		}		
		return true;
	}

	/// <summary>
	/// Each currency's fail path is the caller's failCallback combined with that currency's store
	/// dialog handler, run in that order. A null failCallback combines to just the dialog. On
	/// success, ActionCall runs successCallback.
	/// </summary>
	public override void CheckIfUserHasEnoughCurrency(int soft, int hard, System.Action successCallback, System.Action failCallback)
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		
		ActionSequence actionSequence = new ActionSequence();	
		GameAction action = new CheckIfUserHasEnoughMoneyAction(soft, hard, failCallback + OnApplySoftCurrencyActionFail, failCallback + OnApplyHardCurrencyActionFail);
		actionSequence.Add(action);
		actionSequence.Add(new ActionCall(successCallback));
		actionSequence.Start();	
	}



    /// <summary>
    /// Pays with 'Franchise Player Coin' consumables instead of currency. With at least PriceCoins
    /// coins owned, DoPurchasePlayer uses them and adds or extends the player, then roster and
    /// consumables are saved together. Otherwise the coins dialog is shown and the callback gets
    /// false.
    /// </summary>
    public override void PurchaseFranchisePlayerForCoins(FranchisePlayer player , System.Action<bool> callback)
    {
        ConsumablesOwned conOwned = UserData.ConsumablesOwned;

        int coinsNeeded = player.PriceCoins;
        _bFranchisePlayerPurchasedWithCoins = true;
        _iFranchisePlayerPrice = coinsNeeded;
        _franchisePlayerPurchasedID = player.ID;

        // For example, a price of 3 coins with 2 owned takes the dialog branch, and no sequence is
        // started.
        if ( coinsNeeded <= conOwned.HowManyOwned("Franchise Player Coin") )
        {
            this.savedFranchisePlayerCallback = callback;

            NetworkPopupsManager.Instance.ShowNetworkProgress();

            // ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
            ActionSequence actionSequence = new ActionSequence();
            actionSequence.OnTerminate += OnActionTerminate;
            
            // The lambda captures player and coinsNeeded, so the coins are used only when the
            // sequence reaches this step, not when it is built.
            actionSequence.Add(new ActionTrigger(()=> { DoPurchasePlayer(player , coinsNeeded ); return true; } ));
            
            GameAction saveAction = new SaveFranchiseRosterAndConsumablesAction();
            actionSequence.Add(saveAction);
            
            // Callback
            actionSequence.Add(new ActionTrigger(this.PurchaseFranchisePlayerCallback));
            
            actionSequence.Start();
        }
        else
        {
			if(ShellManager.Instance != null)
			{
            	ShellManager.Instance.ShowNotEnoughFranchiseCoinsDialog();
			}
			if(callback != null)
			{
            	callback(false);
			}
        }
    }

    /// <summary>
    /// Hard-currency purchase at PriceHC. softPrice is fixed at 0, so only the hard deduction can
    /// be queued. DoPurchasePlayer gets 0 coins and only updates the roster.
    /// </summary>
    public override void PurchaseFranchisePlayerForCurrency(FranchisePlayer player ,System.Action<bool> callback)
    {
        ConsumablesOwned conOwned = UserData.ConsumablesOwned;

        this.savedFranchisePlayerCallback = callback;

        NetworkPopupsManager.Instance.ShowNetworkProgress();

        // ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
        ActionSequence actionSequence = new ActionSequence();
        actionSequence.OnTerminate += OnActionTerminate;

        int softPrice = 0;
        int hardPrice = player.PriceHC;

        _bFranchisePlayerPurchasedWithCoins = false;
        _iFranchisePlayerPrice = hardPrice;
        _franchisePlayerPurchasedID = player.ID;

        GameAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(
            softPrice, hardPrice, OnFranchisePlayerApplySoftCurrencyActionFail,
            OnFranchisePlayerApplyHardCurrencyActionFail);

        actionSequence.Add(checkIfUserHasEnoughMoneyAction);

        actionSequence.Add(new ActionTrigger(()=> { DoPurchasePlayer(player , 0 ); return true; } ));

        // ApplyCurrencyDeltaAction... just wraps SaveUserAttribute so we don't need to call it again
        GameAction saveAction = new SaveFranchiseRosterAndConsumablesAction();
        // The roster and consumables are saved before the currency deduction is queued.
        actionSequence.Add(saveAction);

        // Update the user's cash counts & save	
        if (softPrice > 0)
        {		
            GameAction applySoftCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, -1 * softPrice);
            actionSequence.Add(applySoftCurrencyDeltaAction);
        }
        // With a PriceHC of 0, no deduction or spending record is queued, and the player is
        // granted after the funds check.
        if (hardPrice > 0)
        {		
            GameAction applyHardCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, -1 * hardPrice);
            actionSequence.Add(applyHardCurrencyDeltaAction);

            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(hardPrice);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }

        // Callback
        actionSequence.Add(new ActionTrigger(this.PurchaseFranchisePlayerCallback));

        actionSequence.Start();
    }

    private void OnFranchisePlayerApplySoftCurrencyActionFail()
    {
        // Copies and clears the callback before invoking it, then shows the soft store dialog.
        if (this.savedFranchisePlayerCallback != null)
        {
            Action<bool> saved = this.savedFranchisePlayerCallback;
            this.savedFranchisePlayerCallback = null;
            saved(false);
        }
        OnApplySoftCurrencyActionFail();
    }

    private void OnFranchisePlayerApplyHardCurrencyActionFail()
    {
        // Same as the soft handler, but shows the hard store dialog.
        if (this.savedFranchisePlayerCallback != null)
        {
            Action<bool> saved = this.savedFranchisePlayerCallback;
            this.savedFranchisePlayerCallback = null;
            saved(false);
        }
        OnApplyHardCurrencyActionFail();
    }

    /// <summary>
    /// Calls Use once per coin. A player not yet on the franchise roster is added with player.Games
    /// games; an existing one has Games added to GamesLeft, so 2 left plus a 5-game purchase gives
    /// 7.
    /// </summary>
    private void DoPurchasePlayer(FranchisePlayer player , int coins )
    {
        ConsumablesOwned conOwned = UserData.ConsumablesOwned;

        // With coins 0 (the currency path) this loop does not run.
        for (int i = 0; i < coins; i++)
        {
            conOwned.Use("Franchise Player Coin");
        }

        FranchiseRosterPlayer pFranchiseRosterPlayer = this.UserData.FranchiseRosterData.GetByID(player.ID);
        if (pFranchiseRosterPlayer == null)
        {
            this.UserData.FranchiseRosterData.Players.Add(new FranchiseRosterPlayer(player.ID, player.Games));
        }
        else
        {
            pFranchiseRosterPlayer.GamesLeft += player.Games;
        }

            
    }

    private bool PurchaseFranchisePlayerCallback()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();

        // The flag set by the purchase method selects which analytics event is reported: a coin
        // use, or a hard spend of _iFranchisePlayerPrice.
        if (_bFranchisePlayerPurchasedWithCoins)
        {
            GameAnalytics.ReportConsumableUsed(false, false, false, true);
        }
        else
        {
            GameAnalytics.ReportCurrencySpentOnAnItem(true, _iFranchisePlayerPrice,
                _franchisePlayerPurchasedID , "Franchise Player");
        }

        GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(_franchisePlayerPurchasedID);

        //if user has/had a franchise player, then stop showing the popup now.
        if (!this.UserData.MiscUserData.HasGottenFranchisePlayer)
        {
            // The first franchise purchase sets the flag and saves misc data in the background
            // with no callback. Later purchases skip the save.
            this.UserData.MiscUserData.HasGottenFranchisePlayer = true;
            SaveMiscUserData(null);
        }

        if (this.savedFranchisePlayerCallback != null)
        {
            System.Action<bool> savedAction = this.savedFranchisePlayerCallback;
            this.savedFranchisePlayerCallback = null;
            savedAction(true);
        }

        return true;
    }

    public override void PurchaseFranchiseSlot(System.Action<bool> callback)
    {
        FranchiseRosterData frd = UserData.FranchiseRosterData;
        FranchisePlayers FPlayerConfigData = Configuration.FranchisePlayers;

        // HardCurrencyCost is indexed by the number of slots already unlocked, so slots can be
        // bought until UnlockedSlots equals the array length. With costs {100, 200} and 1 unlocked
        // slot the price is 200; with 2 unlocked the callback gets false.
        if (frd.UnlockedSlots < FPlayerConfigData.HardCurrencyCost.Length)
        {
            
            this.savedFranchiseSlotCallback = callback;

            NetworkPopupsManager.Instance.ShowNetworkProgress();

            // ApplyCurrency action wraps SaveUserAttribute so we don't need to call it again
            ActionSequence actionSequence = new ActionSequence();
            actionSequence.OnTerminate += OnActionTerminate;

            int softPrice = 0;
            // The price is read before IncrementFranchiseSlotsAction runs, so it matches the slot
            // being bought.
            int hardPrice = FPlayerConfigData.HardCurrencyCost[frd.UnlockedSlots];

            GameAction checkIfUserHasEnoughMoneyAction = new CheckIfUserHasEnoughMoneyAction(
                softPrice, hardPrice, OnFranchiseSlotApplySoftCurrencyActionFail,
                OnFranchiseSlotApplyHardCurrencyActionFail);

            actionSequence.Add(checkIfUserHasEnoughMoneyAction);

            actionSequence.Add(new IncrementFranchiseSlotsAction());

            // Update the user's cash counts & save	
            if (softPrice > 0)
            {		
                GameAction applySoftCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, -1 * softPrice);
                actionSequence.Add(applySoftCurrencyDeltaAction);
            }
            if (hardPrice > 0)
            {		
                GameAction applyHardCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, -1 * hardPrice);
                actionSequence.Add(applyHardCurrencyDeltaAction);

                GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(hardPrice);
                actionSequence.Add(updateUserTieredSpendingEventAction);
            }

            // Callback
            actionSequence.Add(new ActionTrigger(this.PurchaseFranchiseSlotCallback));

            actionSequence.Start();

        }
        else if (callback != null)
        {
            callback(false);
        }
    }

    private void OnFranchiseSlotApplySoftCurrencyActionFail()
    {
        // Copies and clears the slot callback before reporting false, then opens the soft store
        // dialog.
        if (this.savedFranchiseSlotCallback != null)
        {
            Action<bool> saved = this.savedFranchiseSlotCallback;
            this.savedFranchiseSlotCallback = null;
            saved(false);
        }
        OnApplySoftCurrencyActionFail();
    }

    private void OnFranchiseSlotApplyHardCurrencyActionFail()
    {
        // Same as the soft slot handler, but opens the hard store dialog.
        if (this.savedFranchiseSlotCallback != null)
        {
            Action<bool> saved = this.savedFranchiseSlotCallback;
            this.savedFranchiseSlotCallback = null;
            saved(false);
        }
        OnApplyHardCurrencyActionFail();
    }

    /// <summary>
    /// Runs after IncrementFranchiseSlotsAction. Index UnlockedSlots - 1 gives the price charged if
    /// that action raised UnlockedSlots by one, and the item name uses the new count, for example
    /// FP_SLOT_2 after going from 1 to 2.
    /// </summary>
    private bool PurchaseFranchiseSlotCallback()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();

        FranchiseRosterData frd = UserData.FranchiseRosterData;
        FranchisePlayers FPlayerConfigData = Configuration.FranchisePlayers;

        int iFranchiseSlotPriceinHC = FPlayerConfigData.HardCurrencyCost[ frd.UnlockedSlots - 1];

        string strThingPurchased = "FP_SLOT_" + frd.UnlockedSlots;

        string category = "FP_Slot";
        GameAnalytics.ReportCurrencySpentOnAnItem(true, iFranchiseSlotPriceinHC,
            strThingPurchased , category);


        if (this.savedFranchiseSlotCallback != null)
        {
            System.Action<bool> savedAction = this.savedFranchiseSlotCallback;
            this.savedFranchiseSlotCallback = null;
            savedAction(true);
        }

        return true;
    }



    // Starts a match based on a player's email.
	public override void EmailMatch(string email, System.Action <StartGameParams> callback)
	{		
		// Same friend-match chain as NicknameMatch, using an email lookup. The failure handler
		// receives the params object from the lookup action and hides the progress popup.
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		this.SavedEmailMatchCallback = callback;
		this.emailMatchStartParams = new StartGameParams();
		this.emailMatchStartParams.MatchType = MatchType.Friend;
		ActionSequence actionSequence = new ActionSequence();	
		
		actionSequence.Add(new FindOpponentByEmailAction(email, this.emailMatchStartParams, this.EmailFailureCallback));		
		actionSequence.Add(new GetOpponentAttributesAction(this.emailMatchStartParams));
		actionSequence.Add(new CreateGameFromAttributesAction(this.emailMatchStartParams));
		actionSequence.Add(new InviteOpponentToGameAction(this.emailMatchStartParams));
		actionSequence.Add(new ActionTrigger(this.EmailMatchCallback));
		
		actionSequence.Start();
	}
	
	private bool EmailMatchCallback()
	{
		Debug.Log("Finished matching by email");
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(this.SavedEmailMatchCallback != null)
		{
			this.SavedEmailMatchCallback(emailMatchStartParams);
		}		
		return true;
	}
	
	/// <summary>
	/// Hides progress and forwards the params given by the lookup action to the saved callback.
	/// </summary>
	void EmailFailureCallback(StartGameParams pars)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(this.SavedEmailMatchCallback != null)
		{
			this.SavedEmailMatchCallback(pars);
		}

	}
	
	// Starts a match based on a player's facebook ID.
	// Input:	
	//		facebookId -			The facebook ID of the other player
	//		callback					A delegate function that fires after the match is complete.  Receives null if not successful;
	public override void FacebookMatch(string facebookId, Action <StartGameParams> callback)
	{		
		// Unlike the nickname and email matches, the params are local and reach the final step
		// through ActionTriggerWithParam, and MatchType is not set here. A failed lookup reports
		// null.
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		
		this.SavedFacebookMatchCallback = callback;
		
		StartGameParams startGameinfo = new StartGameParams();
		ActionSequence actionSequence = new ActionSequence();	
		actionSequence.Add(new FindOpponentByFacebookAction(facebookId, startGameinfo, this.FacebookFailureCallback));		
		actionSequence.Add(new GetOpponentAttributesAction(startGameinfo));
		actionSequence.Add(new CreateGameFromAttributesAction(startGameinfo));
		actionSequence.Add(new InviteOpponentToGameAction(startGameinfo));
		actionSequence.Add(new ActionTriggerWithParam(this.FacebookMatchCallback, startGameinfo));
		
		actionSequence.Start();
	}

	/// <summary>
	/// Same chain as FacebookMatch, using a Google ID lookup. A failed lookup reports null.
	/// </summary>
	public void GoogleMatch(string googleID, Action <StartGameParams> callback)
	{		
		NetworkPopupsManager.Instance.ShowNetworkProgress();			
		
		this.SavedGoogleMatchCallback = callback;
		
		StartGameParams startGameinfo = new StartGameParams();
		ActionSequence actionSequence = new ActionSequence();	
		actionSequence.Add(new FindOpponentByGoogleAction(googleID, startGameinfo, this.GoogleFailureCallback));		
		actionSequence.Add(new GetOpponentAttributesAction(startGameinfo));
		actionSequence.Add(new CreateGameFromAttributesAction(startGameinfo));
		actionSequence.Add(new InviteOpponentToGameAction(startGameinfo));
		actionSequence.Add(new ActionTriggerWithParam(this.GoogleMatchCallback, startGameinfo));
		
		actionSequence.Start();
	}

	
	/// <summary>
	/// Acts only on failure: it hides progress and reports null. A success here lets the chain
	/// continue.
	/// </summary>
	private void GoogleFailureCallback(bool success)
	{
		if(!success)
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			if(this.SavedGoogleMatchCallback != null)
			{
				this.SavedGoogleMatchCallback(null);
			}
		}
	}
	
	private void GoogleMatchCallback(object param)
	{
		// The param is the same StartGameParams object created in GoogleMatch, filled in by the
		// chain.
		StartGameParams startGameInfo = (StartGameParams)param;
		
		Debug.Log ("Finished matching by google+");
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(this.SavedGoogleMatchCallback != null)
		{
			this.SavedGoogleMatchCallback(startGameInfo);
		}		
	}
	
	
	
	

	// Delegate to nudge the opponent in the given game, if the game allows.
	// Input:
	//		gameMetaData -	The game to nudge
	public override void NudgeOpponent(GameMetaData gameMetaData, Action <bool> callback)
	{		
		new NudgeOpponentAction(gameMetaData, callback).Start();
	}
	
	public override StorageManagerLoginType GetLoginType()
	{
		// Maps the Telbeto login type to the storage enum. NONE and any type without a case both
		// map to Local.
		switch(Telbeto.Instance.loginType)
		{
			case LoginType.DEVICE:
			{
				return StorageManagerLoginType.Device;
			}
			case LoginType.EMAIL:
			{
				return StorageManagerLoginType.Email;
			}
			case LoginType.FACEBOOK:
			{
				return StorageManagerLoginType.Facebook;
			}
			case LoginType.NONE:
			{
				return StorageManagerLoginType.Local;
			}
			default:
			{
				return StorageManagerLoginType.Local;
			}
		}
	}
	
	public override string GetLoggedInEmailAddress()
	{
		// Returns an empty string, never null, for every non-email login.
		if(Telbeto.Instance.loginType == LoginType.EMAIL)
		{
			return Telbeto.Instance.emailAddress;
		}
		else
		{
			return string.Empty;
		}
	}
	
	public override void SetCurrencies(int hard, int soft, Action <bool> callback)
	{
		new SetCurrenciesAction(hard, soft, callback).Start();
	}
	
	public override void GetCurrencies(Action <bool> callback)
	{
		new GetCurrenciesAction(callback).Start();
	}
	
	void FacebookMatchCallback(object param)
	{
		// The param is the StartGameParams object created in FacebookMatch.
		StartGameParams startGameInfo = (StartGameParams)param;
		
		Debug.Log ("Finished matching by email");
		NetworkPopupsManager.Instance.HideNetworkProgress();
		if(this.SavedFacebookMatchCallback != null)
		{
			this.SavedFacebookMatchCallback(startGameInfo);
		}		
	}
	
	void FacebookFailureCallback(bool success)
	{
		// Acts only on failure: it hides progress and reports null.
		if(!success)
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			if(this.SavedFacebookMatchCallback != null)
			{
				this.SavedFacebookMatchCallback(null);
			}
		}
		
	}
	
	// Status string for the current connection, to be displayed on screen
	public override string LoginStatus()
	{	 
		// NONE and any other unlisted type fall to "Not Logged In".
		switch( Telbeto.Instance.loginType )
		{
		case LoginType.EMAIL:
			{
				return "Email Login";
			}
		case LoginType.DEVICE:
			{
				return "Device Login.";
			}
		case LoginType.FACEBOOK:
			{
				return "Facebook Login.";
			}
		default:
			{
				return "Not Logged In";
			}
		}
	}
	
	public UserDataList UserDataList()
	{
		return null;
	}
	
	public void OnSaveNewUserData(SetAttributesMessage message)
	{
		if(message.response.status == ResponseStatus.RESPONSE_OK)
		{
		}
	}
	
	/// <summary>
	/// Builds a list with the roster attribute and a TelbetoInitialized attribute named by its enum
	/// member's name.
	/// </summary>
	private List <PlayerAttribute> SetupUserAttributes(UserData _userData)
	{
		List <PlayerAttribute> attribs = new List <PlayerAttribute>();
		attribs.Add(TelbeToAttribute.RosterAttribute(_userData));
		
		
		PlayerAttribute att = new PlayerAttribute();
		att.name = ETelbeToPlayerAttributeKey.TelbetoInitialized.ToString();
		att.value = _userData.TelbetoInitialized;
		attribs.Add(att);
		
		return attribs;
	}
	
	private bool IsNewUser()
	{
		bool check = true;
		// A user is new unless TelbetoInitialized is true.
		return (UserData.TelbetoInitialized == check)?false:true;
	}
	
	
	/// <summary>
	/// Searches for one player by nickname, and only while logged in. OnFindUser logs the first
	/// result.
	/// </summary>
	public void FindUser(string name)
	{
		List <string> crit = new List <string>();
		crit.Add(name);
		
		if(Telbeto.Instance.loginType != LoginType.NONE)
		{
			Telbeto.Instance.SearchForPlayers(PlayerCredentialType.NICKNAME, crit, 1, OnFindUser, 0f);		
		}
	}
	
	public void OnFindUser(SearchForPlayersMessage message)
	{
		Debug.Log(message.response.players[0]);
	}
	
	/// <summary>
	/// Registered as Telbeto's log handler in InitializeTelbeto. It discards every message.
	/// </summary>
	public void OnLogMessage(string message, LogLevel level, int systemId)
	{
	}
	
	// Get current telbeto date and time
	public override DateTime CurrentDateTime()
	{
		// Uses the server time when it is available and not default(DateTime); otherwise it uses
		// the device's DateTime.UtcNow. GetUtcTime is called up to three times.
		DateTime currentDateTime; 
		
		if(Telbeto.Instance.GetUtcTime() == null || Telbeto.Instance.GetUtcTime().Value == default(DateTime))
		{
			currentDateTime = DateTime.UtcNow;
		}
		else
		{
			currentDateTime = Telbeto.Instance.GetUtcTime().Value;
		}

		return currentDateTime;
	}

    // Award rewards
    public override RewardData AwardReward(RewardData reward, Action<bool> callback)
    {
        // Handles one reward kind. A free-agent ID takes precedence over a consumable ID. The
        // returned RewardData records what was granted and stays empty when neither ID is set.
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        RewardData returnValue = new RewardData();

        ActionSequence actionSequence = new ActionSequence();
        if (!string.IsNullOrEmpty(reward.FreeAgentID))
        {
            // Get list of free agents, this playerID should be unique for individual rewards
            returnValue.FreeAgentID = reward.GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();
            // The free agent is granted through PurchasePlayerPack at price 0, which runs its own
            // sequence and reports to callback. No grant and no callback happen if the ID is not
            // in PlayerDataList.
            PlayerData playerData = this.PlayerDataList.getByID(returnValue.FreeAgentID);

            if(playerData != null)
            {
                this.PurchasePlayerPack(new List<PlayerData>() {playerData}, null, null, 0,0, callback);
            }
        }
        else if (!string.IsNullOrEmpty(reward.ConsumableID))
        {
            returnValue.ConsumableID = reward.ConsumableID;
            returnValue.ConsumableCount = reward.ConsumableCount;
            Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory(reward.ConsumableID);

            // ConsumableCount copies of the configured consumable are added in memory before the
            // save action is queued.
            for (int i = 0; i < reward.ConsumableCount; i++)
            {
                this.UserData.ConsumablesOwned.Items.Add(consumable);
            }
            actionSequence.Add(new SaveConsumablesAction(callback));
        }
        actionSequence.Start();

        return returnValue;
    }
	
	/// <summary>
	/// Maps each item's type string to a grant. The four consumable types add Quantity copies,
	/// DraftPick is added through an action, and the two currencies are credited by a positive
	/// delta. Unknown types are logged and skipped.
	/// </summary>
	public override void AwardSpecialtyPack(SpecialtyPack pack , Action <bool> callback)
    {
        this.SavedAwardSpecialtyPackCallback = callback;
        bool bNeedToSaveConsumables = false;
        ActionSequence actionSequence = new ActionSequence();
        foreach(SpecialtyPackItem item in pack.Items)
        {
            if(item.Type == "BonusGame")
            {
                Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Bonus Game");
                for (int i = 0; i < item.Quantity; i++)
                {
                    this.UserData.ConsumablesOwned.Items.Add(consumable);
                }
              
                // The save action is queued at most once. Every consumable is added in memory
                // during this loop, before the sequence starts, so that one save covers the whole
                // inventory.
                if (!bNeedToSaveConsumables)
                {
                    actionSequence.Add(new SaveConsumablesAction());
                    bNeedToSaveConsumables = true;
                }
                
            }
            else if(item.Type == "EnergyBar")
            {
                Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Energy Bar");
                for (int i = 0; i < item.Quantity; i++)
                {
                    this.UserData.ConsumablesOwned.Items.Add(consumable);
                }
                
                if (!bNeedToSaveConsumables)
                {
                    actionSequence.Add(new SaveConsumablesAction());
                    bNeedToSaveConsumables = true;
                }
            }
            else if(item.Type == "IceWrap")
            {
                Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Ice Wrap");
                for (int i = 0; i < item.Quantity; i++)
                {
                    this.UserData.ConsumablesOwned.Items.Add(consumable);
                }
                if (!bNeedToSaveConsumables)
                {
                    actionSequence.Add(new SaveConsumablesAction());
                    bNeedToSaveConsumables = true;
                }
            }
            else if (item.Type == "FranchisePlayerCoin")
            {
                Consumable consumable = AppManager.Instance.StorageManager.Configuration.Consumables.FindByCategory("Franchise Player Coin");
                for (int i = 0; i < item.Quantity; i++)
                {
                    this.UserData.ConsumablesOwned.Items.Add(consumable);
                }
                if (!bNeedToSaveConsumables)
                {
                    actionSequence.Add(new SaveConsumablesAction());
                    bNeedToSaveConsumables = true;
                }
            }
            else if (item.Type == "DraftPick")
            {
                DraftPick dp = AppManager.Instance.StorageManager.Configuration.GetDraftPick(item.ID);
                // The draft pick action gets the item's Quantity and no callback of its own; only
                // the final trigger reports.
                actionSequence.Add(new AddDraftPickToOwnedAction(dp, item.Quantity, null));
            }
            else if (item.Type == "HardCurrency")
            {		
                // Quantity is credited as a positive delta; 100 adds 100.
                GameAction applyHardCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.HARD, item.Quantity);
                actionSequence.Add(applyHardCurrencyDeltaAction);
            }
            else if (item.Type == "SoftCurrency")
            {		
                GameAction applySoftCurrencyDeltaAction = new ApplyCurrencyDeltaAction(ECurrencyType.SOFT, item.Quantity);
                actionSequence.Add(applySoftCurrencyDeltaAction);
            }
            else
            {
                Debug.LogError("Unknown item type in a specialty pack.  Skipping: " + item.Type);
            }
        }
        actionSequence.Add( new ActionTrigger(AwardSpecialtyPackCallback) );
        actionSequence.Start();
    }
	
	public bool AwardSpecialtyPackCallback()
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();

        if(this.SavedAwardSpecialtyPackCallback != null)
        {
            this.SavedAwardSpecialtyPackCallback(true);
        }

        return true;
    }
    
//	CGS / leaderboards
    public static string CGS_ID = "DEMOBASEBALL_CGS";
	/// <summary>
	/// Sends hits, runs and wins to the custom game server identified by CGS_ID, but only when CGS
	/// is enabled; otherwise it reports false. The Android game services leaderboards are
	/// incremented in both cases.
	/// </summary>
	public override void AddToLeaderboardEntry(int hits, int runs, int wins, Action <bool> callback)
	{	
		if(AppManager.Instance.TelbetoStatus.CGSEnabled)
		{
			this.AddToLeaderboardEntryCallback = callback;

			UpdateLeaderboardEntriesRequest request = new UpdateLeaderboardEntriesRequest();
			request.Hits = hits;
			request.Runs = runs;
			request.Wins = wins;
			Telbeto.Instance.CustomGameServerMessage(JSON.Encode(request), CGS_ID, OnAddToLeaderboardEntry, 0f);
		}
		else if(callback != null)
		{
			callback(false);
		}
		
		ASocial_Wrapper.Instance.AndroidGameServices.IncrementLeaderboardScore(ELeaderboardType.Hits, hits);
		ASocial_Wrapper.Instance.AndroidGameServices.IncrementLeaderboardScore(ELeaderboardType.Runs, runs);
		ASocial_Wrapper.Instance.AndroidGameServices.IncrementLeaderboardScore(ELeaderboardType.Wins, wins);
	}
	
	/// <summary>
	/// Reports the server status through the saved callback. Errors are logged with their type and
	/// description.
	/// </summary>
	public void OnAddToLeaderboardEntry(CustomGameServerMessageMessage message)
	{	
		if(message.response.status == ResponseStatus.RESPONSE_OK)
		{
			if(this.AddToLeaderboardEntryCallback != null)
			{
				this.AddToLeaderboardEntryCallback(true);
			}			
		}
		else
		{
			Debug.Log (
				"Error updating leaderboards: " + 
				message.response.errorType + " " + 
				message.response.description);
			
			if(this.AddToLeaderboardEntryCallback != null)
			{
				this.AddToLeaderboardEntryCallback(false);
			}
		}
	}
	
	/// <summary>
	/// Requests one leaderboard from the custom game server. The callback receives null when CGS is
	/// disabled or when the server returns an error.
	/// </summary>
	public override void GetLeaderboardEntries(ELeaderboardType leaderboardType, ELeaderboardScope scope, ELeaderboardRecency leaderboardRecency, System.Action <LeaderboardData> callback)
	{		
		if(AppManager.Instance.TelbetoStatus.CGSEnabled)
		{
			this.GetLeaderboardEntriesCallback = callback;
			
			GetLeaderboardEntriesRequest request = new GetLeaderboardEntriesRequest();
			request.LeaderboardType = leaderboardType;
			request.LeaderboardScope = scope;
			request.LeaderboardRecency = leaderboardRecency;
			
			Telbeto.Instance.CustomGameServerMessage(
				JSON.Encode(request), 
				CGS_ID, 
				OnGetLeaderboardEntries);
		}
		else if(callback != null)
		{
			callback(null);
		}
	}
	
	public void OnGetLeaderboardEntries(CustomGameServerMessageMessage message)
	{		
		if(message.response.status == ResponseStatus.RESPONSE_OK)
		{
			// The response payload is parsed as JSON into the leaderboard data that is passed to
			// the callback.
			GetLeaderboardEntriesResponse leaderboardResponse = BaseResponse<GetLeaderboardEntriesResponse>.FromJSON(message.response.payload.ToString());
			LeaderboardData leaderboardData = leaderboardResponse.LeaderboardData;
			
			if(this.GetLeaderboardEntriesCallback != null)
			{
				this.GetLeaderboardEntriesCallback(leaderboardData);
			}			
		}
		else
		{
			Debug.Log(
				message.response.errorType + " " + 
				message.response.description);
			
			
			if(this.GetLeaderboardEntriesCallback != null)
			{
				this.GetLeaderboardEntriesCallback(null);
			}
		}
	}
	
    public override void RemoveLeaderboardEntry(ELeaderboardType leaderboardType, Action <bool> callback)
    {
        new RemoveLeaderboardEntryAction(leaderboardType, callback).Start();        
    }
	
	public override void GetOpponentsForTournament(BracketTournament bracketTournament, Action<List<UserDataForTournament>> callback)
	{
		new GetOpponentsForTournamentAction(bracketTournament, callback).Start();
	}
	
	/// <summary>
	/// Asks Telbeto to handle a forgotten password for this game. The callback gets the email back,
	/// plus null on success or the server's description on failure.
	/// </summary>
	public override void ForgotEmailPassword(string email, System.Action <bool ,string, string> callback)
	{			
		Telbeto.Instance.ForgotEmailPassword(email, Config.GameID, 
			delegate(ForgotEmailPasswordMessage forgotEmailPasswordMessage)
			{
				if(forgotEmailPasswordMessage.response.status == ResponseStatus.RESPONSE_OK)
				{
					callback(true, email, null);
				}
				else
				{
					callback(false, email, forgotEmailPasswordMessage.response.description);
				}
			}, 0f);
	}
	
	public override void UpdateEmailPassword(string email, string oldPassword, string newPassword, System.Action <bool, string> callback)
	{			
		// The callback gets null on success or the server's description on failure.
		Telbeto.Instance.UpdateEmailPassword(email, oldPassword, newPassword, Config.GameID, 
			delegate(UpdateEmailPasswordMessage updateEmailPasswordMessage)
			{
				if(updateEmailPasswordMessage.response.status == ResponseStatus.RESPONSE_OK)
				{
					callback(true, null);
				}
				else
				{
					callback(false, updateEmailPasswordMessage.response.description);
				}
			}, 0f);
	}
    
    /// <summary>
    /// Sends only when CGS is enabled. The callback, if given, receives whether the server answered
    /// OK.
    /// </summary>
    public override void SendTurnPushNotification(string recepientId,string message,bool forNewGame, System.Action <bool> callback)
    {
        if(AppManager.Instance.TelbetoStatus.CGSEnabled)
        {
            SendTurnPushNotificationRequest request = new SendTurnPushNotificationRequest();
            request.recepientId = recepientId;
            request.message = message;
            request.forNewGame = forNewGame;
            Telbeto.Instance.CustomGameServerMessage(
                JSON.Encode(request), 
                CGS_ID, 
                delegate(CustomGameServerMessageMessage customGameServerMessageMessage)
                {
                    if (callback == null)
                    {
                        return;
                    }
                    if(customGameServerMessageMessage.response.status == ResponseStatus.RESPONSE_OK)
                    {
                       callback(true);
                    }
                    else 
                    {
                       callback(false);
                    }
                });
        }   
    }
	
	/// <summary>
	/// Stores one serializable object as a player attribute, named after its runtime type and
	/// holding its XML. When not logged in (loginType NONE) it reports false at once and sends
	/// nothing.
	/// </summary>
	public override void SaveUserAttribute<T>(Serializable<T> attribute, System.Action <bool> callback = null)
	{
		if(Telbeto.Instance.loginType == LoginType.NONE)
		{
            if (callback != null)
            {
                callback(false);
            }
			return;
		}
		
		PlayerAttribute att = new PlayerAttribute();
	
		// GetType() gives the runtime type, so a subclass instance is saved under the subclass's
		// name, not under T.
		att.name = attribute.GetType().Name;
		att.value = attribute.ToXML();
		
		List <PlayerAttribute> attributes = new List <PlayerAttribute>();
		attributes.Add(att);

		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributes, delegate(SetAttributesMessage message)
		{
			if(message.response.status == ResponseStatus.RESPONSE_OK)
			{
                if (callback != null)
                {
                    callback(true);
                }
			}
			else
			{
                if (callback != null)
                {
                    callback(false);
                }
			}
		
		}, 0f); 
	}

	/// <summary>
	/// Starts the single player tournament:
	///    Gets the list of opponents, charges the user the entry fee,
	///    then initializes and saves the user's bracket tournament data.
	/// </summary>
	/// <param name='bracketTournament'>
	/// Bracket tournament.
	/// </param>
	/// <param name='callback'>
	/// Delegate function
	/// </param>
	public override void StartSinglePlayerTournament(BracketTournament bracketTournament, Action<bool> callback)
	{
		// Holds the opponent list between the opponents callback and the currency callback, which
		// needs it after the fee is charged.
		List<UserDataForTournament> savedUserDataForTournamentList = null;

		Action<bool> saveUserAttributeDelegate = delegate(bool success) {
			
			if(callback != null)
			{
				callback(success);
			}
    	};
		
		// Runs after the entry fee is applied. The bracket data is initialized and saved only
		// after a successful charge.
		System.Action<bool> applyCurrencyDeltaDelegate = delegate(bool success) {
			
			if(success)
			{
				this.UserData.InitBracketTournamentData(bracketTournament.ID, savedUserDataForTournamentList);
				this.SaveUserAttribute<BracketTournamentData>(this.UserData.BracketTournamentData, saveUserAttributeDelegate);
			}
			else if(callback != null)
			{
				callback(false);
			}
			
    	};
		
		System.Action <List<UserDataForTournament>> getOppenentsCallback = delegate(List<UserDataForTournament> pUserDataForTournamentList) {
			
			// A null opponent list ends the flow with false before any fee is charged.
			if(pUserDataForTournamentList == null)
			{
				callback(false);
			}
			else
			{
				savedUserDataForTournamentList = pUserDataForTournamentList;
				// EntryFeeCurrencyType is parsed by enum member name, so "HARD" gives
				// ECurrencyType.HARD. A string that names no member makes Enum.Parse throw.
				ECurrencyType eCurrencyType = (ECurrencyType) System.Enum.Parse(typeof(ECurrencyType), bracketTournament.EntryFeeCurrencyType);
				// The fee is negated so ApplyCurrencyDelta debits it; this also records hard
				// spending when the fee is in hard currency.
				ApplyCurrencyDelta(eCurrencyType, -1 * bracketTournament.EntryFeeAmount , applyCurrencyDeltaDelegate);
			}
		};
		
		this.GetOpponentsForTournament(bracketTournament, getOppenentsCallback);
		
	}

    // Adds a user to a league (dependent on configuration)
    // Will fail if user is already playing in this league or any league of the same type
    public override void JoinLeague(string LeagueTypeId, ECurrencyType currencyType, string strBucket , System.Action <bool> callback)
    {
        // Builds the join request and the user's league entry, then queues the server request, the
        // fee deduction with hard spending, the league list refresh, and the success handler. Each
        // network step reports to OnLeagueRequestUpdate, which turns any failure into a single
        // false.
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        leagueCallback = callback;

        JoinLeagueRequest request = new JoinLeagueRequest();
        request.LeagueTypeId = LeagueTypeId;
        request.UserId = AppManager.Instance.StorageManager.UserData.ID;
        request.UserBucket = strBucket;

        // New Entry --> LeagueUserData:
        LeagueUserData userData = new LeagueUserData();
        userData.ID = AppManager.Instance.StorageManager.UserData.ID;
        userData.Name = AppManager.Instance.StorageManager.UserData.Name;
        userData.RewardCollected = false;
        
        userData.PrimaryDarkColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryDarkColor;
        userData.PrimaryLightColor = AppManager.Instance.StorageManager.UserData.ActiveUniform.PrimaryLightColor;
        userData.JoinedLeagueTime = CurrentDateTime();
        userData.LastUpdateTime = CurrentDateTime();
        userData.CurrencyTypeEntry = currencyType;

        // set entry fee from league config:
        LeagueConfig leagueConfig = AppManager.Instance.StorageManager.Configuration.LeagueConfigs.GetByID(LeagueTypeId);
        // A fee is recorded only when one is configured as positive for the chosen currency.
        // Joining with HARD when EntryFeeHardCurrency is 0 records 0, even if a soft fee exists.
        if (leagueConfig != null)
        {
            if (currencyType == ECurrencyType.HARD && (leagueConfig.EntryFeeHardCurrency > 0))
            {
                userData.EntryFeeAmount = leagueConfig.EntryFeeHardCurrency;
            }
            else if (currencyType == ECurrencyType.SOFT && (leagueConfig.EntryFeeSoftCurrency > 0))
            {
                userData.EntryFeeAmount = leagueConfig.EntryFeeSoftCurrency;
            }
            else
            {
                userData.EntryFeeAmount = 0;
            }
        }
        else
        {
            userData.EntryFeeAmount = 0;
        }

        request.LeagueUserDataXML = userData.ToXML();

        // The following details are for newly created leagues only (the CGS won't update league info):
        if (leagueConfig != null)
        {
            // These values matter only when the server creates a new league. Without a config
            // entry the defaults are 2 days and 8 users.
            request.TimeLimitInDays = leagueConfig.TimeLimitInDays;
            request.TotalUsers = leagueConfig.TotalUsers; 
        }
        else
        {
            request.TimeLimitInDays = 2;
            request.TotalUsers = 8;
        }

        ActionSequence actionSequence = new ActionSequence();

        // send league request to server and update local data:
        actionSequence.Add(new CGSMessageAction(JSON.Encode(request), CGS_ID, this.OnLeagueRequestUpdate));

        // charge the user if needed:
        if (currencyType == ECurrencyType.HARD && leagueConfig != null && leagueConfig.EntryFeeHardCurrency > 0)
        {
            // The recorded fee is charged in the chosen currency, and hard fees are also recorded
            // as tiered spending.
            actionSequence.Add(new ApplyCurrencyDeltaAction(currencyType, -leagueConfig.EntryFeeHardCurrency, this.OnLeagueRequestUpdate));

            GameAction updateUserTieredSpendingEventAction = new UpdateUserTieredSpenderEventAction(leagueConfig.EntryFeeHardCurrency, this.OnLeagueRequestUpdate);
            actionSequence.Add(updateUserTieredSpendingEventAction);
        }
        else if (currencyType == ECurrencyType.SOFT && leagueConfig != null && leagueConfig.EntryFeeSoftCurrency > 0)
        {
            // Soft fees are deducted without a spending record.
            actionSequence.Add(new ApplyCurrencyDeltaAction(currencyType, -leagueConfig.EntryFeeSoftCurrency, this.OnLeagueRequestUpdate));
        }

        actionSequence.Add(new RefreshLeagueListAction(this.OnLeagueRequestUpdate));

        actionSequence.Add(new ActionCall(OnLeagueRequestSuccess));

        actionSequence.Start();
    }
    
    /// <summary>
    /// Ignores success. On a failure it hides progress, reports false once, clears the callback and
    /// refreshes the league list with no callback.
    /// </summary>
    private void OnLeagueRequestUpdate(bool success)
    {
        if (!success)
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            if (this.leagueCallback != null)
            {
                this.leagueCallback(false);
                this.leagueCallback = null;
            }
            this.RefreshLeagues(null);
        }
    }
    
    void OnLeagueRequestSuccess()
    {
        // Final step of the join and remove sequences. It reports true only if no failure already
        // consumed the callback.
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (this.leagueCallback != null)
        {
            this.leagueCallback(true);
            this.leagueCallback = null;
        }
    }
    
    // Removes a user from a league that has not yet begun
    // Will fail if league is in progress
    public override void RemoveFromLeague(LeagueData leagueData, System.Action <bool> callback)
    {              
        // A null result from GetLeagueUserDataForID(null) logs an error and reports false without
        // contacting the server.
        LeagueUserData leagueUserData = leagueData.GetLeagueUserDataForID(null);
        if (leagueUserData != null)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();

            this.leagueCallback = callback;

            RemoveFromLeagueRequest request = new RemoveFromLeagueRequest();
            request.LeagueId = leagueData.LeagueId;

            ActionSequence actionSequence = new ActionSequence();
            actionSequence.Add(new CGSMessageAction(JSON.Encode(request), CGS_ID, this.OnLeagueRequestUpdate));   // CGS &bucket updates
            
            if (leagueUserData.EntryFeeAmount > 0)
            {
                // Refunds the recorded entry fee as a positive delta in the currency that was
                // paid.
                actionSequence.Add(new ApplyCurrencyDeltaAction(leagueUserData.CurrencyTypeEntry, leagueUserData.EntryFeeAmount, this.OnLeagueRequestUpdate));
            }

            actionSequence.Add(new RefreshLeagueListAction(this.OnLeagueRequestUpdate));

            actionSequence.Add(new ActionCall(this.OnLeagueRequestSuccess));

            actionSequence.Start();
        }
        else
        {
            Debug.LogError("RemoveFromLeague: the current user was not found in this league! LeagueId:" + leagueData.LeagueId);
            if (callback != null)
            {
                callback(false);
            }
        }
    }
    
    // Updates the current user's leaderboard data
    public override void UpdateLeagueUserData(LeagueData LeagueData, System.Action <bool> callback)
    {
        // Finds the user's entry by UserData.ID, stamps LastUpdateTime, and sends the entry as
        // XML. With no entry, it reports false without a request.
        UpdateLeagueUserDataRequest request = new UpdateLeagueUserDataRequest();
        request.LeagueId = LeagueData.LeagueId;

        LeagueUserData leagueUserData;
        bool foundMe = LeagueData.LeagueUserDataDictionary.TryGetValue(this.UserData.ID, out leagueUserData);
        if (foundMe)
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();

            // The update time is set before serializing, so the server receives the new timestamp.
            leagueUserData.LastUpdateTime = CurrentDateTime();
            request.LeagueUserDataXML = leagueUserData.ToXML();

            Telbeto.Instance.CustomGameServerMessage(
                JSON.Encode(request), 
                                                                                    CGS_ID, 
                delegate(CustomGameServerMessageMessage customGameServerMessageMessage)
                {
                    NetworkPopupsManager.Instance.HideNetworkProgress();
                    if(customGameServerMessageMessage.response.status == ResponseStatus.RESPONSE_OK)
                    {
                       if (callback != null)
                       {
                           callback(true);
                       }
                    }
                    else 
                    {
                       if (callback != null)
                       {
                           callback(false);
                       }
                    }
                });
        }
        else if (callback != null)
        {
            callback(false);
        }
    }
    
    public override void RefreshLeagues(System.Action <bool> callback = null)
    {
        // The refresh action reports to the caller, which may be null. OnLeaguesRefreshed then
        // updates the league-dependent menus unless the shell is loading.
        ActionSequence actionSequence = new ActionSequence();
        actionSequence.Add(new RefreshLeagueListAction(callback));
        actionSequence.Add(new ActionCall(OnLeaguesRefreshed));
        actionSequence.Start();
    }
    
    private void OnLeaguesRefreshed()
    {
        if( ShellManager.Instance != null && !ShellManager.Instance.IsLoading() )
        {
            // and update menus dependent on leagues:
            ShellManager.Instance.UpdateMenusAfterLeaguesListChange();
        }
    }
}
