/*
 * Central constants for the build: service keys and identifiers, the game ID, the remote
 * configuration folder and the app version, plus properties that build the remote file URLs from
 * them. It derives from MonoBehaviour but holds only constants and statics, so no instance is
 * needed to read it. Each URL property rebuilds its string on every read and, apart from the
 * player photo path, adds the version folder and a nocache query value from
 * Utils.SecondsSinceEpoch().
 */
using UnityEngine;
using AJavaTools;

public class Config : MonoBehaviour
{
    /// <summary>
    /// Values declared const are compiled into the code that uses them, so changing one takes
    /// effect only after those callers are rebuilt.
    /// </summary>
    public const string URBANAIRSHIP_KEY = "YOUR_URBANAIRSHIP_KEY";  
    public const string URBANAIRSHIP_SECRET = "YOUR_URBANAIRSHIP_SECRET";

    // Flurry parameters
    public const string FlurryAdSpaceName = "Baseball (iOS) Ad Space 1";
    public const string FlurryAPIKey = "YOUR_FLURRY_API_KEY";
    public const string FlurrySecretKey = "YOUR_FLURRY_SECRET_KEY";
    
    // Zenmetor Analytics
    public const string ZenmetorAnalyticAppName = "Baseball_IOS_PROD";
    public const string ZenmetorAnalyticEnv = "PROD";
    public const string ZenmetorAnalyticStream = "studio_analytics_kinesis_prod";

	// FB Dev ID's/Keys
	public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";
	public const string FacebookAppSecret = "YOUR_FACEBOOK_APP_SECRET";
		
    // PlayHaven parameters   
    public const string PlayHavenToken = "YOUR_PLAYHAVEN_TOKEN";
    public const string PlayHavenSecret = "YOUR_PLAYHAVEN_SECRET";
	  
	// TrialPay code
	public const string TrialPayIntegrationCode = "YOUR_TRIALPAY_INTEGRATION_CODE"; // ad requests
    public const string TrialPayNotificationKey = "YOUR_TRIALPAY_NOTIFICATION_KEY"; // rewards
    public const string TrialPayTouchPointName = "Baseball (iOS)";

    // AdX ad parameters
    public const string AdXClientID = "YOUR_ADX_CLIENT_ID";
    public const string AdXiOSURLSchemeReferrerID = "YOUR_ADX_REFERRER_ID";
    public const string AdXAppleID = "YOUR_APPLE_APP_ID";
    
    // Chartboost ad parameters
    public const string ChartboostAppId = "YOUR_CHARTBOOST_APP_ID";
    public const string ChartboostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

	// AdColony API Keys
    public const string AdColonyAppID = "YOUR_ADCOLONY_APP_ID";
    public const string AdColonySecretKey = "YOUR_ADCOLONY_SECRET_KEY";
    public const string AdColonyZoneID = "YOUR_ADCOLONY_ZONE_ID";
	public const string AdColonyInterstitialZoneID = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";
	
	// HelpShift Support Info
	public const string HelpShiftAPIKey = "YOUR_HELPSHIFT_API_KEY";
	public const string HelpShiftDomain = "support.studio.example";
	public const string HelpShiftAppID = "YOUR_HELPSHIFT_APP_ID";
	
    /// <summary>
    /// Static fields rather than const, so these can be reassigned at run time; the URL properties
    /// read them on every access and pick up any change.
    /// </summary>
    public static string GameID = "com.example.base-ios";
    public static string ConfigurationFolder = "http://config.studio.example/baseball/android/prod/";
	/// <summary>
	/// Obtained once, at type initialisation, from AJavaTools.GameInfo; each versioned URL puts it
	/// in as a folder segment, so every app version reads its own remote files.
	/// </summary>
	public static string VersionNumber = AJavaTools.GameInfo.GetVersionName();

     //Telbeto Status Check
    public static string TelbetoStatusURL { get { return ConfigurationFolder + VersionNumber + "/TelbetoStatus.xml?nocache=" + Utils.SecondsSinceEpoch(); } }

    // AssetBundles Configs
    public static string[] AssetBundlesURLs { get { return new string[]{ConfigurationFolder + VersionNumber + "/AssetBundles/configs.version?nocache=" + Utils.SecondsSinceEpoch()}; } }

    // Configuration
    public static string ConfigurationURL { get { return ConfigurationFolder + VersionNumber + "/Configuration.xml?nocache=" + Utils.SecondsSinceEpoch(); } }

    // Force Update
    public static string ForcedUpdateSettingsURL { get { return ConfigurationFolder + VersionNumber + "/ForcedUpdate.xml?nocache=" + Utils.SecondsSinceEpoch(); } }
  
	#region Player Thumbnails  
	// URL Path for Player Thumbnails
	public static string PlayerPhotosURL { get { return ConfigurationFolder + "players/"; } }
	#endregion
	
	public static string KontagentProjectKeyIOS = "YOUR_KONTAGENT_PROJECT_KEY_IOS";
	public static string KontagentProjectKeyAndroid = "YOUR_KONTAGENT_PROJECT_KEY_ANDROID";
	public const string RATE_ME_URL = "market://details?id=com.example.android.baseball";
}
