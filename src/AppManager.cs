/*
 * Acts as the persistent root of the app: one MonoBehaviour, started in the Boot scene, that
 * builds the game, store, rewards and storage managers and keeps them alive across scene loads.
 * Its public Init coroutines set up storage, sound, SDKs, the config bundle, localization, IAP and
 * outfits for callers to run. Update pumps the storage and sound managers each frame, and it
 * starts IAP processing once a shell exists and storage is Ready. A purchase goes from a store
 * request through server receipt validation and consumption to an award by the storage manager,
 * and ends in FinalizeTransaction. Ad rewards credit hard currency at once, or hold it until
 * storage is Ready.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

using Zenmetor.Localization;
using Zenmetor.Geolocation;
using Zenmetor.PushNotifications;
using Zenmetor.AssetBundles;
using Zenmetor.UIComponents;
using Zenmetor.SoundManager;
using zenmetor.Telbeto;
using Zenmetor.Plugins.AInAppPurchase;
using APlayHaven;



/// <summary>
/// Only one instance survives. The first Awake claims Instance, and any later copy destroys itself,
/// so other code reaches this object through AppManager.Instance.
/// </summary>
public class AppManager : MonoBehaviour
{
    private float 				notificationTimer		= 10f;

	/// <summary>
	/// Set by the first Awake that runs in the Boot scene. Nothing in this class clears it, and the
	/// object is kept with DontDestroyOnLoad.
	/// </summary>
	public static AppManager		Instance		= null;
	
	public GameManager				GameManager 	{ get; set; }
	
	public StoreManager				StoreManager	{ get; set; }

	public RewardsManager			RewardsManager	{ get; set; }
	
    /// <summary>
    /// Must be assigned before InitOutfitManager runs, because that coroutine starts
    /// OutfitManager.Init directly.
    /// </summary>
    public PlayerOutfitManager	OutfitManager;

	/// <summary>
	/// Public, but kept out of Unity serialization, so it is never saved with the scene or shown in
	/// the inspector.
	/// </summary>
	[NonSerialized]
	public GameData				ActiveGame;

    public bool SettingUpGame;
    public bool SettingUpPlayoffGame;
    public bool SettingUpTournamentGame;

	/// <summary>
	/// If true, and if config productType was set to TestFlight, this app will see updates when the config is updated
	/// on the server.
	/// </summary>
    public bool 				AllowRestart { get; set; }
	
	/// <summary>
	/// Built in Awake and pumped by Update each frame. Most of this class holds back its work until
	/// its State reaches Ready.
	/// </summary>
	public TelbetoStorageManager 	StorageManager;

	/// <summary>
	/// Created and started at most once, on the first InitSDKs call.
	/// </summary>
	Locator						_locator;
	
	/// <summary>
	/// Makes sure InitSDKs builds the analytics client at most once.
	/// </summary>
	bool						zenmetorAnalyticsInitialized;
    Zenmetor.ZenmetorAnalytic.AnalyticsClient _analytics;
    public Zenmetor.ZenmetorAnalytic.AnalyticsClient Analytics { get { return _analytics; } }

    bool 						kontagentInitialized;
	bool						helpshiftInitialized;
	
	public 	GameSoundManager 	GameSoundManager;
	
	private float 				startTime;
	/// <summary>
	/// Holds realtimeSinceStartup from the moment the app last went to the background. On resume,
	/// OnApplicationPause compares it with BACKGROUND_DURATION_TO_RESTART.
	/// </summary>
	private float 				backgroundTime;
	/// <summary>
	/// Guards only the locator setup in InitSDKs. The user-ID and analytics steps after it run on
	/// every call.
	/// </summary>
	private bool 				sdkInitialized;
	private bool				videoAdsInitialized;
	
	//================
	private bool 					IAPProcessing;
	
        //When the user buys stuff without being logged in, the hard currency needs to be applied after they log in.  This is stored until then.
	private int 					HCReceivedOffline = 0;
	/// <summary>
	/// 30*60 = 1800 seconds of real time. Example: backgrounded at 100 s and resumed at 2000 s
	/// gives 100 + 1800 = 1900 &lt; 2000, so the app reboots if AllowRestart is true.
	/// </summary>
	private const float 				BACKGROUND_DURATION_TO_RESTART = 30*60;
    /// <summary>
    /// Always non-null once CheckTelbetoStatus has finished, whichever branch it took.
    /// </summary>
    public TelbetoStatus TelbetoStatus { get; set; }
	
    /// <summary>
    /// UI fonts whose replacement InitLocalization swaps for a locale-specific or dynamic font.
    /// </summary>
    public UIFont					RegularFont;
	public UIFont					BoldFont;

	/// <summary>
	/// Starts as the cache-only "configs" index from Awake. InitConfigBundle replaces it with the
	/// index for Config.AssetBundlesURLs.
	/// </summary>
	Zenmetor.AssetBundles.IndexInfo		configsBundleInfo;
    /// <summary>
    /// Returns the literal string "null" rather than a null reference while no index exists.
    /// </summary>
    public string AssetBundlesTag { get { if (configsBundleInfo != null) { return configsBundleInfo.BuildTag; } return "null"; } }
    /// <summary>
    /// True only in the Succeeded state. It stays false while loading and after Failed.
    /// </summary>
    public bool ConfigBundleLoaded { get { return configsBundleInfo.state == IndexInfo.State.Succeeded; } }
	
	#region Awake
	//
	//NOTE: CATION: Do not start synchronous I/O calls in this function, such as accessing the disk.
	//   Avoid calling Unity functions in this function at all.
	//
	void Awake()
	{
		Debug.Log("AppManager Awake");
		// This branch runs only for the first AppManager ever to awake.
		if (Instance == null)
		{
			// The throw comes before Instance is assigned, so starting from any other scene leaves
			// Instance null and builds no managers.
			if( Application.loadedLevelName != "Boot")
			{
				throw new Exception("Start the game from Boot sceene while in Telbeto mode");	
			}
			
			Instance = this;
			
			//We don't support simducation and any accidental finger presses cause issues.  We will use a plugin if we eventually need multitouch.
			Input.multiTouchEnabled = false;
			
			// The managers are only constructed here. Storage setup itself is started later by
			// InitStorageManager.
			GameManager = new GameManager();			
			StoreManager = new StoreManager();
            RewardsManager = new RewardsManager();
            StorageManager = new TelbetoStorageManager();

			// Reads the "configs" index from cache only, so AssetBundlesTag can report a build tag
			// before InitConfigBundle downloads anything.
			configsBundleInfo = Zenmetor.AssetBundles.AssetBundles.GetOrCreateIndex( "configs" );
			configsBundleInfo.LoadFromCache();
			
            Application.targetFrameRate = 60;
            // Keeps this object, and the managers it owns, alive through scene loads, including
            // Reboot's reload of Boot.
            DontDestroyOnLoad(gameObject);
        }
		else
		{
            // A second AppManager, such as one awakened when Reboot reloads Boot, is removed at
            // once and builds nothing, so the original managers carry on.
            DestroyImmediate(gameObject);
			return;
		}
	}
	#endregion

	IEnumerator Start()
	{
		startTime = Time.realtimeSinceStartup;
		yield return null;////Let the rest of Awake happen before these managers init.

		// The badge is first updated 15 s after Start, then every 5 s for the rest of the object's
		// life.
		this.InvokeRepeating("ComputeAndSetNotifications",15f,5f);
	}
	
	void Update()
	{
		// The storage manager gets no Update of its own, so its state machine advances only
		// through this call.
		StorageManager.Update();
		if( GameSoundManager != null ) GameSoundManager.Update();		
		
		// The flag keeps StartIAPProcessing from being re-entered each frame. Reboot clears it, so
		// processing starts again once the shell and storage come back.
		if( !IAPProcessing)
		{
			if( ShellManager.Instance != null && StorageManager.State == StorageManagerState.Ready)
			{
				StartIAPProcessing();
			}
		}

		//We received HC, but we weren't signed in and initialized at the time.  The HC was stored until now.
		if( ShellManager.Instance != null &&
			StorageManager.State == StorageManagerState.Ready &&
			HCReceivedOffline > 0)
		{
			// Cleared as soon as the request is made, so each stored amount is sent once. The
			// amount is everything saved up by OnVideoReward and OnTrialPayReward while storage
			// was not Ready.
			StorageManager.ApplyCurrencyDelta( ECurrencyType.HARD, HCReceivedOffline, AwardSaved, false );
			HCReceivedOffline = 0;
		}

        // Android-specific helpers get a tick each frame only when their singleton exists.
        if (CustomAndroidUtils.Instance != null)
        {
            CustomAndroidUtils.Instance.HandleUpdates();
        }
	}
	
	/// <summary>
	/// Callers must yield on this coroutine, then read TelbetoStatus. A parsed server reply is
	/// stored as sent. A malformed body gives a default status. A network error gives a default
	/// status with Retry set.
	/// </summary>
	public IEnumerator CheckTelbetoStatus()
	{
        Debug.Log("Checking Telbeto Status");
        string url = Config.TelbetoStatusURL;
        WWW www = new WWW(url);
        yield return www;
		// WWW reports success by leaving error null.
		if( www.error == null)
		{
            MemoryStream wwwStream = new System.IO.MemoryStream(www.bytes, false);
            XmlSerializer wwwSerializer = new XmlSerializer(typeof(TelbetoStatus));
            try
            {
                TelbetoStatus = wwwSerializer.Deserialize(wwwStream) as TelbetoStatus;
            }
            catch (System.Exception e)
            {
                Debug.Log(e.StackTrace);
                // A body that fails to parse gives a default status with Retry left unset, unlike
                // the network-error branch below.
                TelbetoStatus = new TelbetoStatus();
            }
		}
		else
		{
			Debug.Log(www.error);
			Debug.Log(www.text);
            TelbetoStatus = new TelbetoStatus();
            // Retry marks the case where the server could not be reached, as opposed to a reply
            // that could not be parsed.
            TelbetoStatus.Retry = true;
		}
	}

	
	/// <summary>
	/// Stops IAP processing, storage and gameplay, then reloads Boot. Because this object persists,
	/// the same Instance and managers carry into the new boot.
	/// </summary>
	public void Reboot()
	{
		StopIAPProcessing();
		if( StorageManager != null ) StorageManager.Stop();
		if( GameplayManager.Instance != null) GameplayManager.Instance.Stop();
        Application.LoadLevel("Boot");
    }
		
	/// <summary>
	/// Idempotent: repeated calls start processing only once, until StopIAPProcessing resets the
	/// flag.
	/// </summary>
	public void StartIAPProcessing()
	{
		if (!IAPProcessing)
		{

			Zenmetor.IAP.StartProcessing();
			IAPProcessing = true;
		}
	}

	/// <summary>
	/// Stops processing only if it was started, so Reboot may call this at any time.
	/// </summary>
	public void StopIAPProcessing()
	{
		if( IAPProcessing)
		{
			Zenmetor.IAP.StopProcessing();
			
			IAPProcessing = false;
		}
	}	
	
	/// <summary>
	/// Needs a loaded configuration, and without one it logs and ends. It gathers store product IDs
	/// from the hard, soft and specialty pack tables, skipping any null or empty table, and asks
	/// the store about all of them in a single query.
	/// </summary>
	public IEnumerator InitializeIAP()
	{
        if (StorageManager.Configuration == null)
        {
            Debug.LogError("StorageManager.Configuration NULL");
            yield break;
        }
        
        List<string> productList = new List<string>();
        if (StorageManager.Configuration.HardCurrencyPacks != null && 
            StorageManager.Configuration.HardCurrencyPacks.Items != null &&
            StorageManager.Configuration.HardCurrencyPacks.Items.Length > 0)
        {
            productList.AddRange(StorageManager.Configuration.HardCurrencyPacks.Items.Select(a => a.AppleIAPProductID).ToList());
        }
        
        if (StorageManager.Configuration.SoftCurrencyPacks != null && 
            StorageManager.Configuration.SoftCurrencyPacks.Items != null &&
            StorageManager.Configuration.SoftCurrencyPacks.Items.Length > 0)
        {
            productList.AddRange(StorageManager.Configuration.SoftCurrencyPacks.Items.Select(b => b.AppleIAPProductID).ToList());
        }

        if (StorageManager.Configuration.SpecialtyPacks != null &&
            StorageManager.Configuration.SpecialtyPacks.Items != null &&
            StorageManager.Configuration.SpecialtyPacks.Items.Length > 0)
        {
            productList.AddRange(StorageManager.Configuration.SpecialtyPacks.Items.Select(c => c.AppleIAPProductID).ToList());
        }

        // we force the strings to be lowercased because our product keys
        // are lower case while the keys that Apple provides are not necessarily
        // lower case
        for (int i = 0; i < productList.Count; i++)
        {
            // Example: "Com.Game.Gems100" becomes "com.game.gems100". This matches the lowercasing
            // done in IAPStartTransaction and in the pack lookups.
            productList[i] = productList[i].ToLower();
        }
        
        AIAP_Wrapper.Instance.QueryStoreItems(productList);
        
        yield return null;
    }

    /// <summary>
    /// Sets the app badge to the number of the user's incomplete games whose next turn is theirs.
    /// It passes -1 instead whenever storage is not Ready, user data or the game list is missing,
    /// or the count is zero. Example: three games, two of them incomplete with UserNextTurnID equal
    /// to the user's ID, gives a badge of 2.
    /// </summary>
    public void ComputeAndSetNotifications(){
        if(AppManager.Instance.StorageManager.State == StorageManagerState.Ready && 
           AppManager.Instance.StorageManager.UserData != null &&
           AppManager.Instance.StorageManager.UserData.GameList != null &&
           AppManager.Instance.StorageManager.UserData.GameList.ToList().Count > 0)
           {
            int notifications = AppManager.Instance.StorageManager.UserData.GameList.ToList().FindAll(x=>x.Complete == false && x.UserNextTurnID == AppManager.Instance.StorageManager.UserData.ID).Count;
            Debug.Log("Updating notifications: " + notifications);
            if(notifications > 0 )PushNotifications.GetInstance().SetBadgeNumber(notifications);
            else PushNotifications.GetInstance().SetBadgeNumber(-1);
            }
               else
               {
                   PushNotifications.GetInstance().SetBadgeNumber(-1);
               }
    }

    public IEnumerator InitOutfitManager()
    {
        // Start outfit manager (yes, started here even though GameObject initially in MenuExpandedLookView)
        // Reason to start here is because that is, in practice, the first time it's used, and will be started in the background this way
        {
            // Wait for outfit manager to init before continuing, since we want to go ahead and load the player away outfit from the storage
            // manager, which we can't do previously
            yield return StartCoroutine(OutfitManager.Init());
        }
    }

	/// <summary>
	/// Starts storage setup as its own coroutine, then polls each frame until State is OK. There is
	/// no timeout. OK is a different state from the Ready state that Update and the IAP code wait
	/// for.
	/// </summary>
	public IEnumerator InitStorageManager()
	{

		StartCoroutine(StorageManager.Init());
		while(StorageManager.State != StorageManagerState.OK)
		{
			
			yield return null;
		}
		Debug.Log("Storage manager state is " + StorageManager.State);
		yield break;
	}
	
	public IEnumerator InitSoundManager()
	{
		#region SoundManagerInit
		// init sound manager
		Debug.Log("Initializing Sound Manager...");
		QualityManager.SetupQualityCategoryForCurrentDevice();
		Debug.Log(QualityManager.DebugString());
		SoundManager.Init();    // assumptions: QualityManager.SetupQualityCategoryForCurrentDevice must be called before this
		// Runs after Init because it sets volumes through SoundManager.Instance, and applies the
		// saved sound preference.
		UpdateSoundStatus();
		#endregion
		yield return null;
	}
	
	/// <summary>
	/// Must run after storage has loaded user data, since every call reads UserData.ID with no null
	/// check. The locator setup and the analytics client are each created at most once. Analytics
	/// is skipped when there is no configuration or when the configuration disables it.
	/// </summary>
	public IEnumerator InitSDKs()
	{
		if (!sdkInitialized)
		{
			_locator = new Locator("http://engdev.geoservice.example:8025/geoservice/v1/getlocation");
			_locator.Start();
			
			sdkInitialized=true;
			yield return null;
		}

        ACS_Wrapper.Instance.SetUserId(AppManager.Instance.StorageManager.UserData.ID);
		
		if (StorageManager != null && StorageManager.Configuration != null && !StorageManager.Configuration.ZenmetorAnalyticsDisabled && !zenmetorAnalyticsInitialized)
        {
            // The client gets fixed region and stream settings. Once the flag below is set, later
            // calls leave this client in place.
            _analytics = new Zenmetor.ZenmetorAnalytic.AnalyticsClient(
                Zenmetor.ZenmetorAnalytic.AnalyticsClient.AWSRegion.USEast1,
                "YOUR_AWS_ACCOUNT_ID",
                "YOUR_COGNITO_IDENTITY_POOL_ID",
                "YOUR_COGNITO_ROLE_ARN",
                "YOUR_COGNITO_ROLE_ARN",
                "zenmetor_mobile_kinesis_prod",
                "Baseball_IOS_PROD",
                "PROD"
            );
            zenmetorAnalyticsInitialized = true;
			yield return null;
		}
		
        yield return null;
	}

    /// <summary>
    /// Only records that it has run. Repeated calls return early.
    /// </summary>
    public void InitVideoAds()
    {
		if( videoAdsInitialized){ return;}
		
        videoAdsInitialized = true;
	}

	
	private void InitChartBoost()
	{
	}
	
	/// <summary>
	/// Loads the configs index from cache or by download, then waits frame by frame until it
	/// reports Succeeded or Failed. A failure does not throw, so callers should check
	/// ConfigBundleLoaded afterwards.
	/// </summary>
	public IEnumerator InitConfigBundle()
	{
        configsBundleInfo = Zenmetor.AssetBundles.AssetBundles.GetOrCreateIndex(Config.AssetBundlesURLs);
		configsBundleInfo.LoadFromCacheOrDownload();
		
		// Waits until the index reports Succeeded or Failed.
		while( configsBundleInfo.state != IndexInfo.State.Succeeded && configsBundleInfo.state != IndexInfo.State.Failed)
		{
            yield return null;
            
        }
        Debug.Log("Config bundle info " + configsBundleInfo.state);
		yield break;
	}
	
    /// <summary>
    /// Only logs the press. It neither retries nor reboots.
    /// </summary>
    public void TryAgainLaterAction()
    {
        Debug.Log("Try Again Pressed");
    }
	
	/// <summary>
	/// On first run the "sound" preference is set to 1. A value of 1 gives full sound and music
	/// volume, and any other value mutes both. The video-ad handlers call this to restore volume
	/// after an ad.
	/// </summary>
	public void UpdateSoundStatus()
	{
		if (!PlayerPrefs.HasKey("sound"))
		{
			PlayerPrefs.SetInt("sound",1);
		}
	
		if( PlayerPrefs.GetInt("sound") == 1 )
		{
            
			SoundManager.Instance.VolumeSounds = 1.0f;
			SoundManager.Instance.VolumeMusic = 1.0f;
		}
		else
		{
			SoundManager.Instance.VolumeSounds = 0f;
			SoundManager.Instance.VolumeMusic = 0f;
		}
    }

    /// <summary>
    /// Goes through the pause path so that quitting records backgroundTime like any other trip to
    /// the background.
    /// </summary>
    void OnApplicationQuit()
    {
        OnApplicationPause(true);
    }

	// one pause on initial startup, one pause on last quit
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
		{

			if (AllowRestart && backgroundTime + BACKGROUND_DURATION_TO_RESTART < Time.realtimeSinceStartup)
            {
                Reboot();
                return;
            }

			InitChartBoost();
		
			Debug.Log("StorageManager.State = " + StorageManager.State );

			// START BACK FROM BACKGROUND
			
			Instance.StorageManager.RefreshRequested = true;

			// Skipped while State is FacebookLoginInProgress, so resuming in that state neither
			// reboots nor shows the launch ad.
			if (AllowRestart && StorageManager.State != StorageManagerState.FacebookLoginInProgress)
			{
				// Any state other than Ready counts as not fully set up and reboots.
				if (StorageManager.State != StorageManagerState.Ready)
				{
					Debug.Log("StorageManager wasn't initialized fully.  Rebooting");
					//Assert and log should be done in other code.
					Reboot();
				}
				else if ( ShellManager.Instance != null && StorageManager != null && StorageManager.UserData != null && StorageManager.UserData.UserStatData != null && StorageManager.UserData.UserStatData.HasTriedTutorial )
				{
					// show ad on launch if they've already tried the tutorial
					// Only show if they haven't monetized or we are in the debug mode
					if( StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug() )
					{
						// The launch ad is shown only to users who have tried the tutorial. They
						// must also have no purchases, unless this is a debug build.
						AAds_Wrapper.Instance.ShowPlacementAd("game_launch");
					}
				}
			}

            if (CustomAndroidUtils.Instance != null)
            {
                CustomAndroidUtils.Instance.SendQueries();
            }
			
			if(ANM_Wrapper.Instance != null)
			{
				// Both active and scheduled local notifications are cleared each time the app
				// comes to the foreground.
				ANM_Wrapper.Instance.ClearActive();
				ANM_Wrapper.Instance.ClearScheduled();
			}
			
			//We may have shown an ad when they went to the background and came back in.
			if( ShellManager.Instance != null && StorageManager != null && StorageManager.UserData != null && StorageManager.UserData.UserStatData != null )
			{
				// Only show if they haven't monetized or we are in the debug mode
				if( Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug() )
				{
					if( AAds_Wrapper.Instance != null && AAds_Wrapper.Instance.OfferWall)
					{
						// The flag is reset before the ad is shown, so each offer-wall visit
						// brings at most one follow-up ad.
						AAds_Wrapper.Instance.OfferWall = false;
						AAds_Wrapper.Instance.ShowPlacementAd("tj_closed");
					}		
				}
			}
        }
		else
		{
			// Both a real pause and OnApplicationQuit land here.
			backgroundTime = Time.realtimeSinceStartup ;
		}
    }
	#region IAP Code
    #region IAP Code

        public void IAPStartTransaction(string productID)
        {
            // The ID is lowercased to match the lowercase keys that InitIAP queried.
            AIAP_Wrapper.Instance.RequestPurchase(productID.ToLower(), ItemType.PRODUCT, null);//null means nothing in the extra string that is supposed to be sent off to telbeto
            return;
        }
		
		
		private static string PHVGPProductID;

		/// <summary>
		/// Set by CompleteTransaction and read by FinalizeTransaction to find the purchased pack.
		/// It is cleared only on the success path.
		/// </summary>
		private string IAPItemBeingPurchased;
		
		
		/// <summary>
		/// Shows the in-progress popup before starting the store request. One of the transaction
		/// handlers below later hides it.
		/// </summary>
		void PlayHavenPurchaseInitiated(string productId)
		{
			if( NetworkPopupsManager.Instance != null )
			{
				NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Strings.GetString("Purchase In Progress"));
			}
			
			PHVGPProductID = productId;
			IAPStartTransaction(productId);
        }

        /// <summary>
        /// Only logs the outcome. It does not change any state.
        /// </summary>
        void OnProductsValidated(bool success)
        {
            Debug.Log("IAP Products validated: " + success);
        }

        /*************
         * Transaction Results
         ************/
        public static void IAPTransactionCancelled(string productID)
        {

            Debug.Log("Transaction Cancelled for: " + productID);
            if( NetworkPopupsManager.Instance != null ) NetworkPopupsManager.Instance.HideIAPInProgressPopup();
			
            // Each config ID is lowercased before an exact compare, so productID must already be
            // lowercase to match. The first table that matches decides the report: hard currency,
            // then soft currency, then specialty.
            CurrencyPack package = Array.Find<CurrencyPack>(Instance.StorageManager.Configuration.HardCurrencyPacks.Items, delegate(CurrencyPack i) { return i.AppleIAPProductID.ToLower() == productID; } );
            CurrencyPack packageSC = Array.Find<CurrencyPack>(Instance.StorageManager.Configuration.SoftCurrencyPacks.Items, delegate (CurrencyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
            SpecialtyPack packageSP = Array.Find<SpecialtyPack>(Instance.StorageManager.Configuration.SpecialtyPacks.Items, delegate (SpecialtyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
			
            if (package != null)
            {
                GameAnalytics.ReportIAPPurchaseCancelled(package);
            }
            else if (packageSC != null)
            {
                GameAnalytics.ReportIAPPurchaseCancelled(packageSC);
            }
            else if (packageSP != null)
            {
                GameAnalytics.ReportSpecialtyPackIAPPurchaseCancelled(packageSP);
            }
			else
			{
                Debug.LogError("Could not find product: " + productID);
			}
            // As with the other ads in this class, users who have bought something see none,
            // except in debug builds.
            if(Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug()) AAds_Wrapper.Instance.ShowPlacementAd("iap_cancelled_in_store");
        }

        //This function will be called after the app is running again
        public void IAPTransactionCompleted(string arg1, string arg2, string arg3)
        {
            // arg3 is passed on as the receipt. The popup is hidden straight away, because
            // ValidateTransaction only sends a request and returns.
            Debug.Log("Transaction Completed for: " + arg1);
            ValidateTransaction(arg1, arg3);
			if( NetworkPopupsManager.Instance != null ) NetworkPopupsManager.Instance.HideIAPInProgressPopup();
        }

        /// <summary>
        /// Storage calls this when the award has finished. On success it records the purchase,
        /// reports analytics, updates help flags and menus, saves the total spent, confirms the
        /// receipt and shows a dialog. On failure it only hides the popup, which leaves
        /// IAPItemBeingPurchased set and the receipt unconfirmed.
        /// </summary>
        void FinalizeTransaction(bool success)
        {
            if (success)
            {

                // A nonzero HasMonetizedCount stops the launch, cancel and offer-wall ads
                // elsewhere in this class, except in debug builds.
                Instance.StorageManager.UserData.HasMonetizedCount++;
                
                // update stats as well
                CurrencyPack package = Array.Find<CurrencyPack>(Instance.StorageManager.Configuration.HardCurrencyPacks.Items, delegate(CurrencyPack i) { return i.AppleIAPProductID.ToLower() == IAPItemBeingPurchased;} );
                CurrencyPack packageSC = Array.Find<CurrencyPack>(Instance.StorageManager.Configuration.SoftCurrencyPacks.Items, delegate (CurrencyPack i) { return i.AppleIAPProductID.ToLower() == IAPItemBeingPurchased; });
                SpecialtyPack packageSP = Array.Find<SpecialtyPack>(Instance.StorageManager.Configuration.SpecialtyPacks.Items, delegate (SpecialtyPack i) { return i.AppleIAPProductID.ToLower() == IAPItemBeingPurchased; });

                if (package != null)
                {
                    // Example: a pack priced at 499 adds 499 cents to the running total that
                    // SaveIAPAmountSpent stores.
                    Instance.StorageManager.UserData.IAPAmountSpentInCents += package.PriceInCents;

                    // enable any help flags
                    GameAnalytics.ReportCurrencyPurchased(true, package.PriceInCents);
                    Instance.StorageManager.UserData.MiscUserData.UpdateFlagsAfterHardCurrencyPackPurchase(package);
                    if (ShellManager.Instance != null)
                    {
                        ShellManager.Instance.UpdateMenusAfterSpecialtyPackPurchase();
                    }
                }
                else if (packageSC != null)
                {
                    Instance.StorageManager.UserData.IAPAmountSpentInCents += packageSC.PriceInCents;
                    GameAnalytics.ReportCurrencyPurchased(false, packageSC.PriceInCents);
                }
                else if (packageSP != null)
                {
                    Instance.StorageManager.UserData.IAPAmountSpentInCents += packageSP.PriceInCents;
                    GameAnalytics.ReportSpecialtyPackPurchased(packageSP);

                    // enable any help flags
                    Instance.StorageManager.UserData.MiscUserData.UpdateFlagsAfterSpecialtyPackPurchase(packageSP);
                    if (ShellManager.Instance != null)
                    {
                        ShellManager.Instance.UpdateMenusAfterSpecialtyPackPurchase();
                    }
                }
				else
				{
                    Debug.LogError("Could not find product: " + IAPItemBeingPurchased);
                }

                // The new spend total is saved before the receipt is confirmed with the store
                // wrapper.
                AppManager.Instance.StorageManager.SaveIAPAmountSpent(null);

                AIAP_Wrapper.Instance.ConfirmCurrentIapRecipt(IAPItemBeingPurchased);
                IAPItemBeingPurchased = null;

				if( ShellManager.Instance != null )
				{
					if (packageSP != null)
                    {
                        ShellManager.Instance.ShowNotificationDialog(Zenmetor.Localization.Strings.GetString("Pack Purchased!"));
                    }
                    else
                    {
                        ShellManager.Instance.ShowNotificationDialog(Zenmetor.Localization.Strings.GetString("Purchase successful"));
                    }
				}
            }
			if( NetworkPopupsManager.Instance != null ) NetworkPopupsManager.Instance.HideIAPInProgressPopup();
            
        }

        /// <summary>
        /// Only the receipt is sent to the server. The product ID used later comes back in the
        /// server's response.
        /// </summary>
        void ValidateTransaction(string productID, string receipt)
        {
			Telbeto.Instance.ValidateInAppPurchase(receipt, OnValidateInAppPurchase);
			

        }
		
        /// <summary>
        /// On S_OK the purchase is completed with the server's product ID and the original receipt.
        /// Any other status only logs, so nothing is awarded and the receipt is not confirmed.
        /// </summary>
        void OnValidateInAppPurchase(ValidateInAppPurchaseMessage message)
        {
            if (message.response.status == ValidateInAppPurchaseResponse.Status.S_OK)
            {
                CompleteTransaction(message.response.productId, message.request.receipt);
            }
			else
			{
                Debug.Log("Validation of IAP failed!!!");
				//Something went wrong with the telbeto server.  Please try again later!
			}

        }

        /// <summary>
        /// Consumes the receipt on the server, stores the product ID for FinalizeTransaction, and
        /// then asks storage to award the item. Here the lookup checks specialty packs first.
        /// Analytics are reported as soon as the award is requested, before its result is known.
        /// </summary>
        void CompleteTransaction(string productID, string receipt)
        {
			Telbeto.Instance.ConsumeInAppPurchase(receipt, null);
            
            IAPItemBeingPurchased = productID;


            SpecialtyPack pack = Array.Find<SpecialtyPack>(StorageManager.Configuration.SpecialtyPacks.Items, delegate(SpecialtyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
            CurrencyPack packageHC = Array.Find<CurrencyPack>(StorageManager.Configuration.HardCurrencyPacks.Items, delegate(CurrencyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
            CurrencyPack packageSC = Array.Find<CurrencyPack>(StorageManager.Configuration.SoftCurrencyPacks.Items, delegate(CurrencyPack i) { return i.AppleIAPProductID.ToLower() == productID; });

            if (pack != null)
            {
                StorageManager.AwardSpecialtyPack(pack, FinalizeTransaction);
                GameAnalytics.ReportSpecialtyPackIAPComplete(pack);
            }
            else if (packageHC != null)
            {
                // The award result reaches FinalizeTransaction, which reads the
                // IAPItemBeingPurchased value stored just above.
                StorageManager.ApplyCurrencyDelta(ECurrencyType.HARD, packageHC.Amount, FinalizeTransaction, true);
                GameAnalytics.ReportIAPComplete(packageHC);
            }
            else if (packageSC != null)
            {
                StorageManager.ApplyCurrencyDelta(ECurrencyType.SOFT, packageSC.Amount, FinalizeTransaction, true);
                GameAnalytics.ReportIAPComplete(packageSC);
            }
			else
			{
                Debug.Log("Unknown product: " + productID);
                Debug.Log("*** This is bad: user bought something and we can't assign this to him ***");
            }
        }

        /// <summary>
        /// Restored purchases take the same validation and award path as new ones.
        /// </summary>
        void IAPTransactionRestored(string arg1, string arg2, string arg3)
        {
            Debug.Log("Transaction Restored for: " + arg1);
            ValidateTransaction(arg1, arg3);
        }

        /// <summary>
        /// Hides the popup and reports the failure for the first matching pack. The lookups run
        /// lazily: hard currency, then soft, then specialty. The failure dialog is shown even when
        /// no pack matches.
        /// </summary>
        public static void IAPTransactionFailed(string productID, string arg2, int failCode)
        {
            Debug.Log("Transaction Failed for: " + productID);

            if (NetworkPopupsManager.Instance != null) NetworkPopupsManager.Instance.HideIAPInProgressPopup();

            CurrencyPack package = Array.Find<CurrencyPack>(Instance.StorageManager.Configuration.HardCurrencyPacks.Items, delegate(CurrencyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
            if (package != null)
            {
                GameAnalytics.ReportIAPTransactionFailed(package, failCode);
            }
            else
            {
                CurrencyPack packageSC = Array.Find<CurrencyPack>(Instance.StorageManager.Configuration.SoftCurrencyPacks.Items, delegate (CurrencyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
                if (packageSC != null)
                {
                    GameAnalytics.ReportIAPTransactionFailed(packageSC, failCode);
                }
                else
                {
                    SpecialtyPack packageSP = Array.Find<SpecialtyPack>(Instance.StorageManager.Configuration.SpecialtyPacks.Items, delegate (SpecialtyPack i) { return i.AppleIAPProductID.ToLower() == productID; });
                    if (packageSP != null)
                    {
                        GameAnalytics.ReportSpecialtyPackIAPTransactionFailed(packageSP, failCode);
                    }
                }
            }

            if (ShellManager.Instance != null)
            {
                ShellManager.Instance.ShowNotificationDialog(Zenmetor.Localization.Strings.GetString("Purchase failed"));
            }
        }
		
        /// <summary>
        /// Returns the validated store product whose identifier exactly matches the pack's ID, with
        /// case counting. It returns null if validation has not produced a list or nothing matches.
        /// </summary>
        public Zenmetor.IAP.Product GetIAPProduct(CurrencyPack pack)
        {
            if (Zenmetor.IAP.validatedProducts == null) { return null; }
            return Zenmetor.IAP.validatedProducts.Find(prod => prod.productIdentifier.Equals(pack.AppleIAPProductID));
        }

        public Zenmetor.IAP.Product GetIAPProduct(SpecialtyPack pack)
        {
            if (Zenmetor.IAP.validatedProducts == null) { return null; }
            return Zenmetor.IAP.validatedProducts.Find(prod => prod.productIdentifier.Equals(pack.AppleIAPProductID));
        }
		
		
	#endregion
	
	#endregion


    #region Ads
		/// <summary>
		/// Holds only the amount of the most recent reward, and AwardSaved shows it in its dialog.
		/// </summary>
		private int awardedCount = 0;

		/// <summary>
		/// Credits hard currency at once if storage is Ready, or adds it to HCReceivedOffline for
		/// Update to apply later. Example: two rewards of 5 while not Ready give 10, which is
		/// applied as one delta.
		/// </summary>
		void OnVideoReward(uint amount)
		{
			awardedCount = (int)amount;
			if( AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
			{
				StorageManager.ApplyCurrencyDelta( ECurrencyType.HARD, (int)amount, AwardSaved, false );
			}
			else
			{
				HCReceivedOffline += (int)amount;
			}
			GameAnalytics.ReportVideoAdEvent(GameAnalytics.EVIDEOAD_STATUS.SUCCESSFUL_COMPLETION);
			GameAnalytics.ReportVideoAdRewardEarned(true, (int)amount);
		}
		
		void OnVideoAdStarted()
		{
			// Both channels are muted for the ad. OnVideoAdFinished restores them from the saved
			// preference rather than to their earlier values.
			SoundManager.Instance.VolumeSounds = 0f;
			SoundManager.Instance.VolumeMusic = 0f;
			GameAnalytics.ReportVideoAdEvent(GameAnalytics.EVIDEOAD_STATUS.PLAYED);
		}
		
		void OnVideoAdFinished()
		{
			UpdateSoundStatus();
		}

        void PlayHavenContentDidDismiss(string placement)
        {

        }

        /// <summary>
        /// Only logs. No retry is made.
        /// </summary>
        void PlayHavenRequestFailedWithError(string placement, string error)
        {
            Debug.Log("PlayHavenRequestFailedWithError " + placement + " " + error);
        }
		
		void OnTrialPayClosed(){
			// Asks for the "tj_closed" placement, the same follow-up ad used when returning from
			// the offer wall.
			if( StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug() ) AAds_Wrapper.Instance.ShowPlacementAd("tj_closed");		
		}

		/// <summary>
		/// Works the same way as OnVideoReward, but reports no analytics.
		/// </summary>
		void OnTrialPayReward(uint amount)
		{
			awardedCount = (int)amount;
			if( AppManager.Instance.StorageManager.State == StorageManagerState.Ready)
			{
				StorageManager.ApplyCurrencyDelta( ECurrencyType.HARD, (int)amount, AwardSaved, false );
			}
			else
			{
				HCReceivedOffline += (int)amount;
			}
		}

		/// <summary>
		/// The dialog appears only for a successful save, and only when a shell exists to show it.
		/// </summary>
		private void AwardSaved(bool success) 
		{
			if (success && ShellManager.Instance != null)
			{
				ShellManager.Instance.ShowDialogFreeStuffAwarded(awardedCount);
			}
		}
    #endregion

    #region Localization
    /// <summary>
    /// English needs no work. When the quality settings allow dynamic fonts and the locale is
    /// neither "en" nor "th", both fonts switch to dynamic fonts. Otherwise locale bitmap fonts are
    /// tried, and if either is missing the locale falls back to "en".
    /// </summary>
    public IEnumerator InitLocalization()
	{
		if (Strings.Locale.Equals("en"))
        {
            // we're done, nothing to do
            yield break;
        }

        if (QualityManager.UseDynamicFont && !(Strings.Locale.Equals("en") || Strings.Locale.Equals("th")))
        {
            SetupDynamicFont(RegularFont);
            // Yielding here spreads the two font loads over separate frames.
            yield return null;
            SetupDynamicFont(BoldFont);
        }
        else
        {
            bool success = false;
            success = SetupBitmapFont(RegularFont);
            yield return null;
            // The bold font is tried only if the regular one loaded. A failure of either one sends
            // the locale back to English.
            if (success)
            {
                success = SetupBitmapFont(BoldFont);
            }
            if (!success)
            {
                // this has to be the default for right now since we don't have localized bundles (yet)
                Strings.Locale = "en";
            }
        }

        yield return null;
    }

    /// <summary>
    /// Loads the prefab at "Fonts/&lt;locale&gt;/&lt;font name&gt;". Example: locale "ja" and a
    /// font named "Regular" load "Fonts/ja/Regular". It returns false, leaving the font unchanged,
    /// if the prefab or its UIFont is missing.
    /// </summary>
    bool SetupBitmapFont(UIFont font)
    {
        GameObject go = Resources.Load("Fonts/" + Strings.Locale + "/" + font.name) as GameObject;

        UIFont localFont = go != null ? go.GetComponent<UIFont>() : null;
        if (localFont != null)
        {
            font.replacement = localFont;
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// The path depends only on UseHiResFont and the font name, not the locale: "Fonts/Dynamic/" or
    /// "Fonts/DynamicLow/". A missing prefab leaves the font as it was and does not affect the
    /// locale.
    /// </summary>
    void SetupDynamicFont(UIFont font)
    {
        string pathBase = "Fonts/";
        if (QualityManager.UseHiResFont)
        {
            pathBase += "Dynamic/";
        }
        else
        {
            pathBase += "DynamicLow/";
        }

        string fullPath = pathBase + font.name;

        GameObject go = Resources.Load(fullPath) as GameObject;

        UIFont localFont = go != null ? go.GetComponent<UIFont>() : null;
        if (localFont != null)
        {
            font.replacement = localFont;
        }
    }
    #endregion

	/// <summary>
	/// Always returns -1.
	/// </summary>
	public static float OSVersion()
	{
		return -1f;
  	}


    /// <summary>
    /// Must be run through StartCoroutine. WaitForSeconds counts scaled time, so a timeScale of 0
    /// holds the quit back.
    /// </summary>
    public IEnumerator CoQuit()
    {
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }
}
