/// <summary>
/// Declares the shared value types of the game: enums for UI modes, card sorting, scene
/// transitions, server error codes, sounds, text IDs and game rules, plus two plain structs that
/// carry in-app purchase receipts. Some enums rely on implicit numbering from 0, while others pin
/// explicit values or start at 1. Where values are implicit, a member's number depends on its
/// position. Inserting a member shifts every later value, so an integer saved or sent under the old
/// layout would then name a different member. The structs hold public fields only and have no
/// behaviour.
/// </summary>
public enum CPopupMode
{
    YES_NO,
    OK
}

public enum EAssetGroup {
    /// <summary>
    /// Values are explicit and contiguous from 0 to 10, so a group appended as 11 keeps the run
    /// unbroken.
    /// </summary>
    DefaultSet = 0,
    CommonUI = 1,
		S0000				= 2,
    S1000 = 3,
    S1100 = 4,
    S1200 = 5,
    S1500 = 6,
    S1520 = 7,
    S1700 = 8,
    S4000 = 9,
    GraphicUI = 10,
}
/////////

public enum ECardSortOrderType
{
		/// <summary>
		/// ASCENDING is 0, so an unassigned ECardSortOrderType field means ascending.
		/// </summary>
		ASCENDING,
		DESCENDING
}

/////////

public enum ECardSortTargetType
{
		/// <summary>
		/// Implicit values run from LEVEL = 0 to DATE = 8, with ATTR1 to ATTR3 taking 3 to 5.
		/// </summary>
		LEVEL,
		RARITY,
		FRIENDLY,
		ATTR1,
		ATTR2,
		ATTR3,
		CHARA,
		LIFE,
		DATE
}

/////////

public enum EFriendViewType {
		/// <summary>
		/// LIST is 0, APPLYING 1 and PENDING 2, so a direct cast to FriendState turns LIST into
		/// Unrelated, not Friend.
		/// </summary>
		LIST			,
		APPLYING		,
		PENDING			
}

/////////

public enum ESaveStatusAndErrorPopupStatus
{
    //セーブデータのアップデート中
    UPDATING,
    //セーブデータのアップデートに成功
    SUCCEEDED,
    //エラーポップアップを開く
    OPENPOPUP,
    //エラーポップアップの処理をする
    DOPOPUP,
    //キャンセルする
    CANCEL,
    //起動から再度やり直す
    REBOOT
}

/////////

public enum ESceneTransitionType {
		/// <summary>
		/// Implicit values are FADEOUTIN 0, SLIDEOUTIN 1, SLIDELEFT 2, SLIDERIGHT 3 and FADEOUT 4,
		/// so FADEOUTIN is the default.
		/// </summary>
		FADEOUTIN	,
		SLIDEOUTIN	,

		SLIDELEFT	,
		SLIDERIGHT  ,
		FADEOUT		,	// fades out only (BeginTransition's non-FADEOUTIN path)
}

/////////

public enum HTTP_ERROR {
    //! 成功
    SUCCESS = 0,
    //! リクエストメソッドエラー
    REQ_METHOD_ERROR = 10001,
    //! リクエストパラメータエラー
    REQ_PARAM_ERROR = 10002,
    //! データ登録済みエラー
    DATA_REGISTERED_ERROR = 10003,
    //! リクエストヘッダエラー
    REQ_HEADER_ERROR = 10004,
    //! AES共通鍵エラー
    AES_ERROR = 10005,
    //! OS違いエラー
    OS_ERROR = 10006,
    //! セッション情報エラー
    SESSION_ERROR = 10007,
    //! 制限値エラー
    LIMIT_VALUE_ERROR = 10008,
    //! アプリ内課金照合エラー
    IN_APP_PURCHASE_COLLATION_ERROR = 10009,//サーバ間通信エラー
    //! アプリ内課金登録済みエラー
    IN_APP_PURCHASE_REGISTERED_ERROR = 10010,
    //! アプリ内課金レシートエラー
    IN_APP_PURCHASE_RECEIPT_ERROR = 10011,
    //! 日時不正エラー
    DATE_ERROR = 10100,
    //! ロックエラー
    LOCK_ERROR = 10101,
    //! アカウント停止エラー
    ACCOUNT_STOP_ERROR = 19000,
    //! DBレコード不正エラー
    DB_RECORD_ERROR = 20001,
    //! DBパラメータエラー
    DB_PARAM_ERROR = 20002,
    //! DBエラー
    DB_ERROR = 29999,
    //! KVSデータ不正エラー
    KVS_DATA_ERROR = 30001,
    //! KVSパラメータエラー
    KVS_PARAM_ERROR = 30002,
    //! KVS書込エラー
    KVS_WRITE_ERROR = 30003,
    //! Memcached書込エラー
    MEMCACHED_WRITE_ERROR = 30100,
    //! KVSエラー
    KVS_ERROR = 39999,
    //! 素材カードロック中エラー
    MATERIAL_LOCKED_ERROR = 40001,
    //! 限界LVエラー
    POWERUP_LIMIT_LV_ERROR = 40002,
    //! レアリティ不一致エラー
    EVOLUTION_LIMIT_RARE_ERROR = 40003,
    //! 絆LV不足エラー
    EVOLUTION_TRUST_ERROR = 40004,
    //! アイテム不足エラー
    LACK_OF_ITEM_ERROR = 50001,
    //! かけら不足エラー
    LACK_OF_PIECE_ERROR = 50002,
    //! コイン不足エラー
    LACK_OF_COIN_ERROR = 50003,
    //! 崖上り所持限度エラー
    OVERLAID_CLIFF_ERROR = 50004,
    //! 購入重複エラー
    DUPLICATE_PURCHASE_ERROR = 50005,
    //! ガチャアイテム不足エラー
    LACK_OF_GACHA_ITEM_ERROR = 60001,
    //! イベント開催期間外エラー
    EVENT_OUT_OF_TERM_ERROR = 70001,
    //! イベント終了エラー
    EVENT_END_ERROR = 70002,
    //! イベントデータ不正エラー
    EVENT_DATA_ERROR = 70003,
    //! LP不足エラー
    LACK_OF_LP_ERROR = 80001,
    //! 友達数限度エラー
    LIMIT_FRIEND_NUMS_ERROR = 90001,
    //! メンテナンスエラー
    MAINTENANCE_ERROR = 9000000,
    //! バージョンエラー
    VERSION_ERROR = 9000001,
    //! サーバ内例外エラー
    EXCEPTION_ERROR = 9999999,
}

/////////



public enum MemorySortType  {
	/// <summary>
	/// TOTAL is 0 and the default, and ATTRIBUTE1 to ATTRIBUTE3 take 2 to 4.
	/// </summary>
	TOTAL,
	STAMINA,
	ATTRIBUTE1,
	ATTRIBUTE2,
	ATTRIBUTE3
}

/////////

namespace GameStatus {


/// <summary>
/// No member has the value 0, so default(CardAttr) is an unnamed value that Enum.IsDefined rejects.
/// </summary>
public enum CardAttr {
    attr1 = 1,		//スマイル
    attr2 = 2,		//プレシャス
    attr3 = 3,

    life = 4,
}

public enum CardImageType {
    Default,
    Thumbnail,
    HomeChara,
    LiveTapIcon,
    FullSize,
}

/// <summary>
/// Numbering starts at 1, so easy to expert are 1 to 4 and end is 5, one past the last level.
/// default(Difficulty) is 0 and names no member.
/// </summary>
public enum Difficulty {
		easy = 1,
		normal,
		hard,
		expert,
		end
}

public enum FriendState {

		Applying = 1,	// 申請中
		Pending  = 2,	// 受理
		Friend   = 3,	// 友達
		/// <summary>
		/// Unrelated is 0 even though it is listed last, so it is the default of every FriendState
		/// field.
		/// </summary>
		Unrelated = 0,	// 関係なし
}

public enum ItemIDType {
    LP = 0,		// a song whose use item id is 0 costs LP (SaveStatus_LiveStart)
    MoneyPiece = 1,
    MoneyCoin = 2,
    TicketR = 3,
    TicketHR = 4,
    TicketSR = 5,
    /// <summary>
    /// OneDay and Hideguard take the implicit values 6 and 7, after TicketSR = 5.
    /// </summary>
    OneDay,
    Hideguard,
}

public enum ItemIconType {
		Small = 0, 
		Large = 1, 
		LargeBack = 2 
}

public enum ItemNameType {
    NumSet_None,
    NumSet_Type1,		// 6個まで
    NumSet_Type2		// 12個まで
}

public enum ItemType {
    Item = 1,
    Card = 2,
}

public enum ItemUseType {
    // これは、サーバー側が決める確定仕様だから、ここは固定でもらうことが出来る
    BoostEXPUp = 100,
    BoostFanUp = 101,
    BoostEventPtUp = 102,
}

public enum MusicDeliveryType
{
    /// <summary>
    /// Default = 1 makes Daily 2 and Event 3.
    /// </summary>
    Default = 1,
    Daily,
    Event
}

public enum MusicRank {
    NotClear = 0,
    D,
    C,
    B,
    A,
    S,
    // slots of BaseMusicInfo.Mode's threshold tables, which the rank walks read from D up to S3
    UNKNOWN = NotClear,	// threshold -1
    NG = D,				// threshold 0: the lowest rank, met by any score
    S3 = S,				// the top rank
    /// <summary>
    /// Max takes S3 + 1 = 6, one past the top rank, so an array indexed by MusicRank needs 6 slots
    /// to reach S.
    /// </summary>
    Max
}

public enum SoundType {

		BGM		= 1,
		SE		= 2,
		VOICE	= 3,
		TAP_SE	= 4
}

public enum SystemSoundID {
    /// <summary>
    /// Values run from 10000 to 10038 with no gaps, one per member.
    /// </summary>
    BGM1_Title = 10000,								//タイトル

    BGM8 = 10001,			//設定クリア
    BGM3_Home = 10002,		//ホーム
    SE_GameStart = 10003,
    SE_Live_Failure = 10004,

    SE_GACHA_BOOK_IN = 10005,						//ガチャカード入る
    BGM7 = 10006,

    SE_GACHA_N = 10007,
    SE_GACHA_R = 10008,

    SE_Warning = 10009,
    SE_Back = 10010,
    SE_Chara_Touch = 10011,
    SE_Main_Button = 10012,

    SE_Count_Down = 10013,
    SE_Live_Start = 10014,
    SE_Slide = 10015,
    SE_Stop = 10016,
    SE_Score_Count = 10017,
    Tap_Adjustment = 10018,
    SE_Perfect = 10019,
    SE_Good = 10020,
    SE_Bad = 10021,
    SE_Wait = 10022,
    SE_Score_Decided = 10023,
    SE_Trust_Max = 10024,
    SE_Ex_Point = 10025,
    SE_Full_Combo = 10026,
    SE_Rank_Decided = 10027,
    SE_Lv_Up = 10028,
    SE_Hi_Score = 10029,
    SE_GACHA_HR = 10030,
    SE_GACHA_SR = 10031,

			BGM1 = 10032,			//ライブ中、みんなで1番星
			BGM2 = 10033,			//ライブ中、Harmonies
			BGM3 = 10034,			//ライブ中、はにかみスマイル
			BGM4 = 10035,			//ライブ中、ちーさな勇気が僕を強くするよ
			BGM5 = 10036,			//ライブ中、Snow halation
			BGM6 = 10037,			//ライブ中、Jimanai no!
			SE_Composition	= 10038			//歌詞画面
}

/// <summary>
/// Values are not in declaration order: Loading, LoginBonus and NextLoginBonus are listed last but
/// fill 6 to 8, while 2 and 9 name no member.
/// </summary>
public enum SystemSoundType {
    Home = 1,
    Result = 3,
    Retire = 4,
    ProducerLvUp = 5,
    LivePraise = 10,
    LiveGood = 11,
    LiveCheer = 12,
    LiveFailure = 13,
    LiveReserve = 14,
    TitleCall = 20,
    Corporate = 21,
    Loading = 6,
    LoginBonus = 7,
    NextLoginBonus = 8,
}

public enum TalkType {
    Transmission = 1,
    Reception
}

public enum TextID {
    /// <summary>
    /// Every member after MemoryTopTitle = 2 is implicit, so Event is 44 and the last member,
    /// MemoryAwakeResultHelp, is 48. Inserting a member after Home shifts every value below it.
    /// </summary>
    Home = 1,                                       //ホーム

    MemoryTopTitle = 2,                             //メモリートップ
    MemoryListTitle,
    MemoryListHelp,
    MemoryDetail,

    MemoryStrengthening,
    MemoryStrengtheningHelp,
    MemoryStrengtheningPrepare,
    MemoryStrengtheningPrepareHelp,
    MemoryStrengtheningSelect,
    MemoryStrengtheningSelectHelp,

    MemoryAwake,
    MemoryAwakeHelp,
    MemoryAwarePrepare,
    MemoryAwarePrepareHelp,
    MemoryAwareSelect,
    MemoryAwareSelectHelp,

    UnitTeaming,
    UnitTeamingHelp,
    UnitTeamingSelect,
    UnitTeamingSelectHelp,

    Gacha,

    GachaGetCard,
    GachaGetCardHelp,

    Story,
    LiveSelect,

    FriendTop,                                      //フレンドトップ
    FriendList,
    FriendListHelp,
    FriendDetail,
    FriendApplyingList,
    FriendApplyingListHelp,
    FriendPendingList,
    FriendPendingListHelp,

    IdolIntroduction,
    Present,

    UserInfo,
    Shop,
    ShopBuyMoneyHelp,
    ShopBuyItemHelp,
    ShopBuyApprecationHelp,
    ShopLPHelp,
    ShopBuyMemoryHelp,

    Event,

		MemoryStrengtheningResult,
		MemoryStrengtheningResultHelp,

		MemoryAwakeResult,
		MemoryAwakeResultHelp
}

public enum TutorialStateType {

		/// <summary>
		/// Init = 0 is the default, End is 1, and the scenario steps sit apart at 11 to 14.
		/// </summary>
		Init				= 0,
    End = 1,

    Scenario1  			= 11,
    Scenario2  			= 12,
    Scenario3  			= 13,
    Scenario4  			= 14,
}

}
  
/////////

#region Restructure

public struct Receipt
{
		public uint id;				// Actual _ItemData.ID
		public UnityReceipt receipt;

		public int quantity;		//! LP, コインなど、すでに課金済みの内容
}

// Unityインターフェース
public struct UnityReceipt
{
		/// <summary>
		/// In a default-constructed UnityReceipt all three strings are null.
		/// </summary>
		public string Store;
		public string TransactionID;
		public string Payload;
}
#endregion
