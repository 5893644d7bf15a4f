/*
 * Holds the game's fixed configuration: integer keys for locally saved settings and flags, server
 * endpoints, asset download paths and build-wide switches. The save keys are split into
 * hexadecimal blocks, so each kind of saved value has its own range. The endpoints are const
 * strings joined to one root at compile time. AssetsRoot is the only mutable setting here, and
 * AssetsDownloadUrl derives the asset base from whatever AssetsRoot holds when the property is
 * read. IdolTypeSystemInfo gathers server type, local file names, HTTP switches, version lookup
 * and build flags as constants or thin static getters.
 */
using System;
using UnityEngine;


#region LocalSaveInfo_DataType
/// <summary>
/// Keys fall into blocks: IDs at 0x1000 (4096), config at 0x1800 (6144), image help at 0x2000
/// (8192) and flags at 0xF000 (61440). A double-underscore member marks each of the first three
/// block bases and real keys start one above it. The flag block has no marker, so its first key
/// sits on the base itself.
/// </summary>
public enum LocalSaveDataType : int {
		__ID__ = 0x1000,
		UserIDMaster = 0x1001,
		UserIDDebug = 0x1002,
		UserIDStage = 0x1003,

		__CONFIG__ = 0x1800,
		ConfigVersion = 0x1801,
		Live3DQualitySetting = 0x1802,
		LiveEffectFlag = 0x1803,
		LiveCutinFlag = 0x1804,
		NotificationLP = 0x1805,
		PushNotification = 0x1806,
		SoundVolume_BGM = 0x1807,
		SoundVolume_SE = 0x1808,
		SoundVolume_Voice = 0x1809,
		SoundVolume_LiveMusic = 0x180A,
		SoundVolume_LiveSE = 0x180B,
		SoundVolume_LiveTapSE = 0x180C,
		SoundVolume_LiveVoice = 0x180D,
		LiveAdjustment = 0x180E,
		MemorySort = 0x180F,
		LiveSpeed_Easy = 0x1810,
		LiveSpeed_Normal = 0x1811,
		/// <summary>
		/// The config block ends at 0x1812, so a config key appended here would take 0x1813.
		/// Renumbering an existing key would detach it from anything saved under the old value.
		/// </summary>
		LiveSpeed_Hard = 0x1812,

		__IMAGE_HELP__ = 0x2000,
		ImageHelp_S1101 = 0x2001,
		ImageHelp_S1501 = 0x2002,
		ImageHelp_S1701 = 0x2003,

		Flag_CardNewInfo = 0xF000,
		Flag_Friend_Applying = 0xF001,
		Flag_Friend_Pending = 0xF002,
		Flag_Friend_Friend = 0xF003,
		Flag_Friend_Message = 0xF004,
		Flag_NewsReadLastVersion = 0xF005,
}
#endregion


/////////


#region ConnectionInfo
public class ConnectionInfo {

		#region FetchingMasterData

		/// <summary>
		/// Every HTTP_URL constant is built from this root by const concatenation, so changing it
		/// moves all endpoints at once. IdolTypeSystemInfo.Server_API_RootURL is a separate
		/// constant and does not follow.
		/// </summary>
		public const string API_Root_URL = "http://api.backend.example:10080";
		public const string HTTP_URL_getconfig2 = ConnectionInfo.API_Root_URL + "/config/getgameconfig2";
		public const string HTTP_URL_getconfig = ConnectionInfo.API_Root_URL + "/config/getgameconfig";

		#endregion


		#region FeatureOfThisGame

		public const string HTTP_URL_user_new = ConnectionInfo.API_Root_URL + "/user/new";
		public const string HTTP_URL_user_login = ConnectionInfo.API_Root_URL + "/user/login";

		public const string HTTP_URL_user_loginbonus = ConnectionInfo.API_Root_URL + "/user/loginbonus";
		public const string HTTP_URL_user_getdata = ConnectionInfo.API_Root_URL + "/user/getdata";
		public const string HTTP_URL_user_setdata = ConnectionInfo.API_Root_URL + "/user/setdata";
		public const string HTTP_URL_user_getmultidata = ConnectionInfo.API_Root_URL + "/user/getmultidata";
		public const string HTTP_URL_user_getrandomdata = ConnectionInfo.API_Root_URL + "/user/getrandomdata";


		public const string HTTP_URL_item_getdata = ConnectionInfo.API_Root_URL + "/item/getdata";
		public const string HTTP_URL_item_setdata = ConnectionInfo.API_Root_URL + "/item/setdata";
		public const string HTTP_URL_item_getusingdata = ConnectionInfo.API_Root_URL + "/item/getusingdata";


		public const string HTTP_URL_card_getdata = ConnectionInfo.API_Root_URL + "/card/getdata";
		public const string HTTP_URL_card_setdata = ConnectionInfo.API_Root_URL + "/card/setdata";
		public const string HTTP_URL_card_adddata = ConnectionInfo.API_Root_URL + "/card/adddata";
		public const string HTTP_URL_card_deldata = ConnectionInfo.API_Root_URL + "/card/deldata";
		public const string HTTP_URL_card_getcountdata = ConnectionInfo.API_Root_URL + "/card/getcountdata";
		public const string HTTP_URL_card_growdata = ConnectionInfo.API_Root_URL + "/card/growdata";
		public const string HTTP_URL_card_awakedata = ConnectionInfo.API_Root_URL + "/card/awakedata";
		public const string HTTP_URL_card_selldata = ConnectionInfo.API_Root_URL + "/card/selldata";


		public const string HTTP_URL_cardunit_getdata = ConnectionInfo.API_Root_URL + "/cardunit/getdata";
		public const string HTTP_URL_cardunit_setdata = ConnectionInfo.API_Root_URL + "/cardunit/setdata";


		public const string HTTP_URL_present_getdata = ConnectionInfo.API_Root_URL + "/presentbox/getdata";
		public const string HTTP_URL_present_createdata = ConnectionInfo.API_Root_URL + "/presentbox/createdata";
		public const string HTTP_URL_present_readdata = ConnectionInfo.API_Root_URL + "/presentbox/readdata";
		public const string HTTP_URL_present_readall = ConnectionInfo.API_Root_URL + "/presentbox/readall";


		public const string HTTP_URL_gacha_getdata = ConnectionInfo.API_Root_URL + "/gacha/getdata";


		public const string HTTP_URL_user_getstorydata = ConnectionInfo.API_Root_URL + "/user/getstorydata";
		public const string HTTP_URL_user_setstorydata = ConnectionInfo.API_Root_URL + "/user/setstorydata";


		public const string HTTP_URL_user_getmusicdata = ConnectionInfo.API_Root_URL + "/user/getmusicdata";
		public const string HTTP_URL_user_setmusicdata = ConnectionInfo.API_Root_URL + "/user/setmusicdata";
		public const string HTTP_URL_user_getscoredata = ConnectionInfo.API_Root_URL + "/user/getscoredata";


		public const string HTTP_URL_user_getidoldata = ConnectionInfo.API_Root_URL + "/user/getidoldata";


		public const string HTTP_URL_friend_getdata = ConnectionInfo.API_Root_URL + "/friend/getdata";
		public const string HTTP_URL_friend_setdata = ConnectionInfo.API_Root_URL + "/friend/setdata";
		public const string HTTP_URL_friend_getmessage = ConnectionInfo.API_Root_URL + "/friend/getmessage";
		public const string HTTP_URL_friend_sendmessage = ConnectionInfo.API_Root_URL + "/friend/sendmessage";


		public const string HTTP_URL_shop_buykakeraitem = ConnectionInfo.API_Root_URL + "/shop/buykakeraitem";
		public const string HTTP_URL_shop_buyitem = ConnectionInfo.API_Root_URL + "/shop/buyitem";
		public const string HTTP_URL_shop_buypaymentitem = ConnectionInfo.API_Root_URL + "/shop/buypaymentitem";
		public const string HTTP_URL_shop_buymusic = ConnectionInfo.API_Root_URL + "/shop/buymusic";


		public const string HTTP_URL_user_gettakeoverdata = ConnectionInfo.API_Root_URL + "/user/gettakeoverdata";
		public const string HTTP_URL_user_settakeoverdata = ConnectionInfo.API_Root_URL + "/user/settakeoverdata";
		public const string HTTP_URL_user_movetakeoverdata = ConnectionInfo.API_Root_URL + "/user/movetakeoverdata";
		public const string HTTP_URL_user_checktakeoverdata = ConnectionInfo.API_Root_URL + "/user/checktakeoverdata";


		public const string HTTP_URL_live_startplay = ConnectionInfo.API_Root_URL + "/live/startplay";
		public const string HTTP_URL_live_endplay = ConnectionInfo.API_Root_URL + "/live/endplay";


		public const string HTTP_URL_live_getrankingdata = ConnectionInfo.API_Root_URL + "/live/getrankingdata";
		public const string HTTP_URL_live_getmyrankingdata = ConnectionInfo.API_Root_URL + "/live/getmyrankingdata";

		#endregion


		#region EventData

		public const string HTTP_URL_event_getrankingdata = ConnectionInfo.API_Root_URL + "/event/getrankingdata";
		public const string HTTP_URL_event_getmyrankingdata = ConnectionInfo.API_Root_URL + "/event/getmyrankingdata";
		public const string HTTP_URL_event_getuserdata = ConnectionInfo.API_Root_URL + "/event/getuserdata";

		#endregion


		/// <summary>
		/// Both switches are const, so any branch on them is fixed when the code is compiled and
		/// cannot change at run time.
		/// </summary>
		public const bool isOnlineDataBase = true;

		public const bool isTestClearUserInfo = true;

/// <summary>
/// This field starts empty and AssetsDownloadUrl reads it fresh on every access, so it has to be
/// set before that property returns a usable base.
/// </summary>
public static string AssetsRoot = string.Empty;

		public static string AssetsDownloadUrl {
				get {
						// Copying to a local lets both trims work on one value even if AssetsRoot
						// is reassigned meanwhile. A null AssetsRoot makes Trim throw
						// NullReferenceException.
						string AssetsRootCache = AssetsRoot;

						string tRoot = AssetsRootCache.Trim();
						// TrimEnd strips every trailing slash before the suffix is added, so "
						// base/root// " becomes "base/root/AssetNew/" with exactly one separator.
						tRoot = tRoot.TrimEnd(new char[] { '/', }) + "/AssetNew/";
						return tRoot;
				}
		}

/// <summary>
/// Returns a constant name, and nothing here varies it at run time.
/// </summary>
public static string PlatformAllFileList_FileName()
{
    return "list_v001_android.txt";
}

/// <summary>
/// Like the method above, returns a constant name, distinct from the full list's.
/// </summary>
public static string StartDownloadFileList_FileName()
{
    return "list_v001_download.txt";
}
}
#endregion

#region IdolTypeSystemInfo

/// <summary>
/// Every member is a constant, a nested enum or a static method, so the class holds no instance
/// state.
/// </summary>
public class IdolTypeSystemInfo {
	//-------------------------------
	// Settings
	//-------------------------------

public enum EServerType {
    /// <summary>
    /// Production = 1 makes Development 2 and Staging 3. No member is 0, so default(EServerType)
    /// names none of them.
    /// </summary>
    Production = 1,
    Development,
    Staging
}

	/// <summary>
	/// As a const, the server choice is fixed at compile time, so switching environments means
	/// editing this value and rebuilding.
	/// </summary>
	public const IdolTypeSystemInfo.EServerType ServerTypeValue
			= IdolTypeSystemInfo.EServerType.Production;

	// Sever
	public const string Server_API_RootURL = "http://api.backend.example:10080";

	// LocalData
	public const string userInfoFile = "userinfo_master.dat";
	/// <summary>
	/// Both local file names are bare names with no directory part.
	/// </summary>
	public const string userLocalFlagData = "local.dat";

	// Http
	public const bool isHttpEncodingEnabled = true;
	/// <summary>
	/// Both HTTP switches are compile-time constants, like the other flags in this class.
	/// </summary>
	public const bool isHttpCompressEnabled = true;

	// GooglePurchase
	public const string GOOGLE_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

public static string getVersion()
{
    // Delegates to Project.NativeLoader.GetVersion and returns its string unchanged.
    string ver = Project.NativeLoader.GetVersion();
    return ver;
}

public static string getBundleID()
{
    // Reads Unity's Application.bundleIdentifier on every call, so the value comes from the build
    // settings rather than from a constant here.
    return UnityEngine.Application.bundleIdentifier;
}

	public const string CustomerSupportURL = "https://ws.formzu.net/dist/YOUR_FORM_ID/";
	public const string UpdateLinkURL = "https://play.google.com/store/apps/details?id=com.example.app";

	/// <summary>
	/// isDevelopment false and isProduction true agree with ServerTypeValue being Production. They
	/// are separate constants, so changing one leaves the others as they are.
	/// </summary>
	public const bool isDevelopment = false;

	public const bool isLocalDataDebug = false;

// Metaps Analytics

public const string MetapsAnalytics_ApplicationId_ios = "YOUR_METAPS_IOS_APPLICATION_ID";
/// <summary>
/// The iOS and Android identifiers are two independent constants, one per platform.
/// </summary>
public const string MetapsAnalytics_ApplicationId_and = "YOUR_METAPS_ANDROID_APPLICATION_ID";

public const bool isProduction = true;

}
#endregion
