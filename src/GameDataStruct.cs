/*
 * Declares plain serializable record classes, all nested in one holder class, for master tables,
 * per-player state, update payloads and result envelopes. Rows refer to one another through
 * numeric id fields such as BaseIdol.team_id, BaseMusicInfo.music_resinfo_id and
 * BaseCard.center_skill_id. No class here performs lookups by those ids. JsonResult_getGameConfig
 * gathers one array per master table. BaseLoginSheet supplies an ordering, and UpdatePresentAdd
 * fills its fields from constructor arguments; every other class only holds data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Acts only as a container: outside code has to name each nested record as GameDataStruct.X, for
/// example GameDataStruct.BaseCard.
/// </summary>
public class GameDataStruct
{
    #region MasterData

	//! テキスト
	[System.Serializable]
	public class BaseText
	{
		/// <summary>
		/// The public field names here and in every record below are the keys that name-based
		/// serializers such as LitJson read and write, so renaming a field changes the data format,
		/// not just the code.
		/// </summary>
		public uint id;
		/// <summary>
		/// The string.Empty initialiser means a newly constructed record holds an empty string
		/// rather than null; string fields without an initialiser, such as
		/// BaseIdolRankTable.idol_rank_name, start as null.
		/// </summary>
		public string comment_text = string.Empty;
	}

	//! チーム
	[System.Serializable]
	public class BaseTeam
	{
		public uint id;
		public string team_name = string.Empty;
	}

	//! 共通設定
	[System.Serializable]
	public class BaseCommon
	{
		/// <summary>
		/// Each default_* value and its limit_* counterpart are independent ints; nothing in this
		/// class keeps a default below its limit or checks for negatives.
		/// </summary>
		public uint id;
		public int limit_level;
		public int live_point_recovery_sec;
		public int default_live_point_max;
		public int limit_live_point_max;
		public int default_card_max;
		public int limit_card_max;
	}

	//! 経験値テーブル
	[System.Serializable]
	public class BaseExpTable
	{
		public uint id;
		public int next_exp;
		public int add_lp_max;
		public int add_card_max;
		/// <summary>
		/// A uint, the same type as BaseIdolRankTable.id, so the two compare without a cast.
		/// </summary>
		public uint limit_idol_rank_id;
	}

	//! アイドルランク
	[System.Serializable]
	public class BaseIdolRankTable
	{
		public uint id;
		/// <summary>
		/// Held as long, like UserIdol.fan_nums and BaseStoryAndMusicRelease.fan_nums, so
		/// comparisons between them need no narrowing.
		/// </summary>
		public long fan_nums;
		public string idol_rank_name;
	}

	//! アイドル
	[System.Serializable]
	public class BaseIdol
	{
		public uint id;
		public uint team_id;
		/// <summary>
		/// Kept as a string, while UserCommon.birthday_date is an int; no conversion between the
		/// two happens in this file.
		/// </summary>
		public string birthday;
		public int height;
		public int weight;
		public string last_name = string.Empty;
		public string first_name = string.Empty;
		public string cv_name = string.Empty;
		public string blood = string.Empty;
		public string hobby_text = string.Empty;
		public string skill_text = string.Empty;
		public string like_text = string.Empty;
		public string hate_text = string.Empty;
	}

	//! カードレアリティ
	[System.Serializable]
	public class BaseCardRarity
	{
		public uint id;
		public string rarity_name = string.Empty;
	}

	//! カード属性
	[System.Serializable]
	public class BaseCardAttr
	{
		public uint id;
		public string attr_name = string.Empty;
	}

	//! カード成長
	[System.Serializable]
	public class BaseCardGrow
	{
		/// <summary>
		/// Values come in 0/1 suffixed pairs (rarity_id, max_level, max_friendly), the same suffix
		/// scheme BaseCard uses; the class itself does not record which suffix applies when.
		/// </summary>
		public uint id;
		public uint rarity_id0;
		public uint rarity_id1;
		public int grow_type;
		public int max_level0;
		public int max_level1;
		public int max_friendly0;
		public int max_friendly1;
		public int exp_default;
		public int add_value;
		public int up_exp_default;
		public int up_exp_rate;
		public int up_coin_rate;
		public int release_coin_rate;
		public int evolve_coin;
	}

	//! カードスキル
	[System.Serializable]
	public class BaseCardSkill
	{
		public uint id;
		/// <summary>
		/// up_rate1 to up_rate4 are four separate fields rather than an array, so the serialized
		/// form carries four distinct keys and code must pick them by name.
		/// </summary>
		public int skill_type;
		public int rate;
		public int note_count;
		public int continuous_time;
		public int up_rate1;
		public int up_rate2;
		public int up_rate3;
		public int up_rate4;
		public int life_recovery;
		public int score_up;
		public int special_mode;
		public int rate_interval_time;
		public string skill_name = string.Empty;
		public string help_text = string.Empty;
	}

	//! カード
	[System.Serializable]
	public class BaseCard
	{
		/// <summary>
		/// This record has no id field: the card is keyed by the card_id0 and card_id1 pair, and
		/// each of attr1 to attr4 is likewise split into an _0 and an _1 value.
		/// </summary>
		public uint card_id0;
		public uint card_id1;
		public uint chara_id;
		public uint rarity_id0;
		public uint rarity_id1;
		public int card_no;
		public int grow_type;
		public int attr1_0;
		public int attr1_1;
		public int attr2_0;
		public int attr2_1;
		public int attr3_0;
		public int attr3_1;
		public int attr4_0;
		public int attr4_1;
		public uint center_skill_id;
		public uint normal_skill_id;
		/// <summary>
		/// The speech and card_name strings have no initialiser and start as null, unlike
		/// center_skill_name and normal_skill_name below, which start empty.
		/// </summary>
		public string speech0_text;
		public string speech1_text;
		public string card_name0;
		public string card_name1;
		public uint body_model;
		public uint costume_model;
		public uint hair_model;
		public string center_skill_name = string.Empty;
		public string normal_skill_name = string.Empty;
	}

	//! ストーリー
	[System.Serializable]
	public class BaseStory
	{
		/// <summary>
		/// The key is story_id rather than id, unlike most master records.
		/// </summary>
		public uint story_id;
		public int story_type;
		public uint story_type_id;
		public int chapter_no;
		public int story_no;
		public string file_name = string.Empty;
		public string chapter_name = string.Empty;
		public string story_name = string.Empty;
	}

	//! アイテム
	[System.Serializable]
	public class BaseItem
	{
		public uint id;
		public string item_key_name;
		public string item_text1;
		public string item_text2;
		public string item_comment;
		public int item_use_type;
		public int item_use_value1;
		public int item_use_value2;
		public int item_use_value3;
		public int max_quantity;
		public int event_flag;
		/// <summary>
		/// A string, whereas BaseStoryAndMusicRelease.event_id is a uint and BaseEvent.id is a
		/// long, so any comparison across them needs an explicit conversion.
		/// </summary>
		public string event_id;
	}

	//! 楽曲リソース情報
	[System.Serializable]
	public class BaseMusicResInfo
	{
		public uint id;
		public string title_name;
		public string lyricist_name;
		public string composer_name;
		public string arranger_name;
		public string singer_name;
		public string file_name_resource;
		public uint team_id;
		/// <summary>
		/// The three idol ids are signed ints, while BaseIdol.id is a uint, so matching them needs
		/// a cast.
		/// </summary>
		public int idol_id1;
		public int idol_id2;
		public int idol_id3;
		public uint stage_model_id;
		public int camera_far;
		public int motion_frame;
		public int show_price;
	}

	//! 楽曲情報
	[System.Serializable]
	public class BaseMusicInfo
	{
		public uint id;
		/// <summary>
		/// Points at a BaseMusicResInfo row by its id; several BaseMusicInfo rows may share one
		/// resource row, since nothing here forbids it.
		/// </summary>
		public uint music_resinfo_id;
		public string file_name_note;
		public int note_frame;
		public int team_rate;
		public int attr1;
		public int attr2;
		public int attr3;

		/// <summary>
		/// The first of four identically shaped blocks; the digit in each name (level1, score_1c,
		/// combo_1s) selects the block, and UserMusicScore and BaseMusicRewardItem use the same 1
		/// to 4 numbering.
		/// </summary>
		public int level1;
		public int use_item_id1;
		public int use_num1;
		/// <summary>
		/// Four score and four combo thresholds per block, suffixed c, b, a and s; the class does
		/// not enforce any order among them.
		/// </summary>
		public int score_1c;
		public int score_1b;
		public int score_1a;
		public int score_1s;
		public int combo_1c;
		public int combo_1b;
		public int combo_1a;
		public int combo_1s;

		public int level2;
		public int use_item_id2;
		public int use_num2;
		public int score_2c;
		public int score_2b;
		public int score_2a;
		public int score_2s;
		public int combo_2c;
		public int combo_2b;
		public int combo_2a;
		public int combo_2s;

		public int level3;
		public int use_item_id3;
		public int use_num3;
		public int score_3c;
		public int score_3b;
		public int score_3a;
		public int score_3s;
		public int combo_3c;
		public int combo_3b;
		public int combo_3a;
		public int combo_3s;

		public int level4;
		public int use_item_id4;
		public int use_num4;
		public int score_4c;
		public int score_4b;
		public int score_4a;
		public int score_4s;
		public int combo_4c;
		public int combo_4b;
		public int combo_4a;
		public int combo_4s;
	}

	[System.Serializable]
	public class BaseMusicID
	{
		public uint id;
		/// <summary>
		/// Maps its own id to a BaseMusicInfo row through music_info_id.
		/// </summary>
		public uint music_info_id;
	}

	[System.Serializable]
	public class BaseMusicRank
	{
		public uint id;
		public string rank_name;
	}

	[System.Serializable]
	public class BaseMusicSelectTable
	{
		public uint id;
		public uint type1;
		public uint type2;
		/// <summary>
		/// Stored as a string rather than a numeric id, so callers must parse it themselves.
		/// </summary>
		public string music_id;
	}

	//! ストーリー・楽曲解放条件
	[System.Serializable]
	public class BaseStoryAndMusicRelease
	{
		public uint id;
		public uint story_id;
		/// <summary>
		/// The flag is an int, not a bool; all the remaining condition fields sit side by side in
		/// one row, and this class does not say how they combine.
		/// </summary>
		public int unconditional_flag;
		public uint kidoku_story_id;
		public int user_level;
		public uint music_resinfo_id;
		public int score_rank_id;
		public int music_grade;
		public int music_grade_team;
		public uint card_id;
		public int card_level;
		public int card_friendly;
		public uint idol_id;
		public long fan_nums;
		public uint event_id;
		public int event_point;
	}

	[System.Serializable]
	public class BasePrice
	{
		public uint id;
		public int price;
		public int money_type;
	}

	[System.Serializable]
	public class BasePresentItemType
	{
		public uint id;
		/// <summary>
		/// item_type, item_id and item_num have the uint, uint and int shape taken by the
		/// ItemTypeInfo(uint, uint, int) constructor.
		/// </summary>
		public uint item_type;
		public uint item_id;
		public int item_num;
	}

	[System.Serializable]
	public class BaseMusicRewardItem
	{
		public uint id;
		/// <summary>
		/// Reward entries arrive as raw strings, one score and one combo reward for each of the
		/// four numbered blocks, and are not parsed in this file.
		/// </summary>
		public string score_reward1;
		public string combo_reward1;
		public string score_reward2;
		public string combo_reward2;
		public string score_reward3;
		public string combo_reward3;
		public string score_reward4;
		public string combo_reward4;
	}

	[System.Serializable]
	public class BaseSystemSound
	{
		public uint id;
		public uint idol_id;
		public uint card_id;
		public string acb_file;
		public string wav_name;
		public string message_text;
		public int scene_type;
		public int sound_type;
	}

	//! ログインイベント
	[System.Serializable]
	public class BaseLoginEventInfo
	{
		public uint id;
		public string event_name;
		public string relation_name;
		public string use_sheet_id;
		public long start_date;
		public long end_date;
	}

	//! ログインシート
	[System.Serializable]
	public class BaseLoginSheet : System.IComparable
	{
		public uint id;
		public uint sheet_id;
		public int event_day;
		public uint present_item_type_id;
		public int get_flag;

		/// <summary>
		/// Orders sheets by event_day, then by id, which lets List.Sort or Array.Sort run without a
		/// comparer; for example (day 1, id 9) sorts before (day 2, id 5), and (day 2, id 3) sorts
		/// before (day 2, id 5).
		/// </summary>
		public int CompareTo(object obj)
		{
			BaseLoginSheet other = obj as BaseLoginSheet;
			// Null, or any object that is not a BaseLoginSheet, yields -1, placing this sheet
			// before it.
			if (other == null) return -1;
			if (event_day < other.event_day) return -1;
			if (event_day > other.event_day) return 1;
			if (id < other.id) return -1;
			if (id > other.id) return 1;
			// Zero results only when both event_day and id are equal.
			return 0;
		}
	}

	[System.Serializable]
	public class BaseSystemPrice
	{
		public uint id;
		public int price;
		public int value;
	}

	[System.Serializable]
	public class BaseAgeLimit
	{
		public uint id;
		public int age_min;
		public int age_max;
		public int purchase_limit;
	}

	[System.Serializable]
	public class BaseCartoon
	{
		public uint id;
		public string title;
		public uint idol_id;
	}

	[System.Serializable]
	public class ResourceDownloadURL
	{
		public int id;
		public string download_url;
	}

    #endregion

    #region UserData

	/// <summary>
	/// UserLoginInfo and UserLoginBonus derive from this class, so each of these fields also
	/// appears in their serialized form.
	/// </summary>
	[System.Serializable]
	public class UserCommon
	{
		public long user_id;
		public string user_name;
		public int level;
		public int exp;
		public int live_point;
		public int max_live_point;
		public long last_live_point_update_date;
		public int card_max;
		public uint main_card_id;
		public int main_card_level;
		public int main_unit_attr1_total;
		public int main_unit_attr2_total;
		public int main_unit_attr3_total;
		public int main_unit_attr4_total;
		public string comment_text;
		public long regist_date;
		public long update_date;
		public int tutorial_state;
		public int birthday_date;
		public int purchase_amount;
	}

	[System.Serializable]
	public class UserIdol
	{
		public uint idol_id;
		public uint idol_rank_id;
		public long fan_nums;
		/// <summary>
		/// These private fields hold no public accessor, so nothing outside the class reads or sets
		/// them.
		/// </summary>
		private long user_id;
		private long regist_date;
		private long update_date;
	}

	/// <summary>
	/// Inherits every BaseLoginSheet field and its CompareTo, so a stamp_data array can be sorted
	/// with Array.Sort exactly like login sheets.
	/// </summary>
	[System.Serializable]
	public class UserLoginStamp : BaseLoginSheet
	{
	}

	[System.Serializable]
	public class UserLoginSheet
	{
		public uint id;
		public int sheet_count;
		/// <summary>
		/// An array of stamps, ordered by event_day then id once passed to Array.Sort.
		/// </summary>
		public UserLoginStamp[] stamp_data;
		public long expire_date;
		public int complete;
		public uint next_sheet_id;
		private int stamp_day;
	}

	[System.Serializable]
	public class UserLoginInfo : UserCommon
	{
		public string login_id;
	}

	[System.Serializable]
	public class UserLoginBonus : UserCommon
	{
		public UserLoginSheet[] user_login_sheet;
		public string login_id;
		public int login_new_day;
		private int login_day_count;
	}

	[System.Serializable]
	public class UserUpdateCardAdd
	{
		public uint card_id;
		public int exp;
		public int friendly;
		public int locked;
		/// <summary>
		/// Starts at 1 in a new instance, while the other int fields start at 0.
		/// </summary>
		public int level = 1;
	}

	[System.Serializable]
	public class UserUpdateCardSet : UserUpdateCardAdd
	{
		/// <summary>
		/// A long identifier distinct from the uint card_id inherited from UserUpdateCardAdd;
		/// UserCard inherits both, along with level defaulting to 1.
		/// </summary>
		public long id;
		public long regist_date;
		private long update_date;
		private long user_id;
	}

	[System.Serializable]
	public class UserCard : UserUpdateCardSet
	{
	}

	[System.Serializable]
	public class UserCardCount
	{
		public uint card_id;
		public int card_count;
	}

	[System.Serializable]
	public class UserUnit
	{
		public uint id;
		public string unit_name;
		public int select_flag;
		/// <summary>
		/// The five slots are longs, the same type as UserUpdateCardSet.id, not the uint card_id.
		/// </summary>
		public long user_card_id1;
		public long user_card_id2;
		public long user_card_id3;
		public long user_card_id4;
		public long user_card_id5;
	}

	[System.Serializable]
	public class UserStory
	{
		public uint story_id;
		public int kidoku_flag;
	}

	[System.Serializable]
	public class UserFriend
	{
		public long user_id_my;
		public long user_id_you;
		public int status;
		public long regist_date;
		public long update_date;
	}

	[System.Serializable]
	public class UserTalkLog
	{
		public long id;
		public long friend_id;
		public int send_type;
		/// <summary>
		/// A uint, whereas the other regist_date fields in this file are longs.
		/// </summary>
		public uint regist_date;
		public string comment_text;
	}

	[System.Serializable]
	public class UserMusic
	{
		public uint id;
		public int release_flag;
		public int show_mode;
	}

	[System.Serializable]
	public class UserMusicScore
	{
		public uint music_id;

		/// <summary>
		/// The first of four blocks numbered like BaseMusicInfo; score and combo are ints while
		/// their rank ids are uints.
		/// </summary>
		public int score1;
		public int combo1;
		public uint score_rank_id1;
		public uint combo_rank_id1;
		public int clear1;
		public int team_clear1;

		public int score2;
		public int combo2;
		public uint score_rank_id2;
		public uint combo_rank_id2;
		public int clear2;
		public int team_clear2;

		public int score3;
		public int combo3;
		public uint score_rank_id3;
		public uint combo_rank_id3;
		public int clear3;
		public int team_clear3;

		public int score4;
		public int combo4;
		public uint score_rank_id4;
		public uint combo_rank_id4;
		public int clear4;
		public int team_clear4;

		private long user_id;
		private long regist_date;
		private long update_date;
	}

	[System.Serializable]
	public class UserEventScore
	{
		public uint id;
		public int group;
		public int point;
		public int group_point;
	}

	[System.Serializable]
	public class UserItem
	{
		public uint id;
		public int quantity1;
		public int quantity2;
	}

	[System.Serializable]
	public class UserPresentBox
	{
		public long id;
		public long from_user_id;
		public int status;
		public uint item_type;
		public uint item_id;
		public int item_count;
		public long regist_date;
		public long update_date;
		public long expire_date;
		public string comment;
	}

	[System.Serializable]
	public class UserPresentBoxData
	{
		/// <summary>
		/// The two arrays are serialized independently; nothing here moves an entry from one to the
		/// other.
		/// </summary>
		public UserPresentBox[] new_data;
		public UserPresentBox[] open_data;
	}

	[System.Serializable]
	public class UserUsingItem
	{
		public uint item_id;
		public long start_time;
		public long end_time;
	}

	[System.Serializable]
	public class UserTakeOver
	{
		public long user_id;
		public string takeover_code;
		public string password;
		public long regist_date;
		public long update_date;
	}

	[System.Serializable]
	public class Ranking
	{
		public long rank;
		public long user_id;
		public long score;
	}

	[System.Serializable]
	public class EventUserData
	{
		public long user_id;
		public long event_id;
		public long total_point;
		public long reward_point;
		public long regist_date;
		public long update_date;
	}

	[System.Serializable]
	public class UpdateCardDel
	{
		/// <summary>
		/// The list is created on construction, so callers can Add ids without a null check; the
		/// same holds for sell_id, sozai_id, box_id and SendMultiUser.user_id.
		/// </summary>
		public List<long> delete_id = new List<long>();
	}

	[System.Serializable]
	public class UpdateCardSell
	{
		public List<long> sell_id = new List<long>();
	}

	[System.Serializable]
	public class UpdateCardGrow
	{
		public long base_id;
		/// <summary>
		/// A single long base_id accompanies a list of ids held in sozai_id.
		/// </summary>
		public List<long> sozai_id = new List<long>();
	}

	[System.Serializable]
	public class UpdatePresentAdd
	{
		public long user_id;
		public uint item_id;
		public int item_count;
		public string comment;
		/// <summary>
		/// The initialiser value 1 runs before the constructor body, which then overwrites it with
		/// the cast enum, so a constructed instance never keeps the 1.
		/// </summary>
		public int item_type = 1;

		/// <summary>
		/// The only constructor takes all values, so every instance gets its item fields from the
		/// arguments, for example (type, 12, 3, "msg") gives item_id 12 and item_count 3.
		/// </summary>
		public UpdatePresentAdd(GameStatus.ItemType type, uint id, int num, string message)
		{
			// user_id is set to 0 here and is not taken from any argument.
			user_id = 0;
			// The enum is stored as its underlying int, so the serialized form carries a number
			// rather than a member name.
			item_type = (int)type;
			item_id = id;
			item_count = num;
			comment = message;
		}
	}

	[System.Serializable]
	public class UpdatePresentRead
	{
		public List<long> box_id = new List<long>();
	}

	[System.Serializable]
	public class UpdateUserCommon_UpdateBase
	{
		/// <summary>
		/// Every UpdateUserCommon_* class, UpdateUserTutorial and UpdateUserBirthday derive from
		/// this class, so each one serializes user_id alongside its own fields.
		/// </summary>
		public long user_id;
	}

	[System.Serializable]
	public class UpdateUserCommon_LvExp : UpdateUserCommon_UpdateBase
	{
		public int level;
		public int exp;
		public int max_live_point;
		public int card_max;
	}

	[System.Serializable]
	public class UpdateUserCommon_NameComment_Tutorial : UpdateUserCommon_UpdateBase
	{
		public string user_name;
		public string comment_text;
		/// <summary>
		/// Typed as the TutorialStateType enum, whereas UpdateUserTutorial.tutorial_state is a
		/// plain int.
		/// </summary>
		public GameStatus.TutorialStateType tutorial_state;
	}

	[System.Serializable]
	public class UpdateUserTutorial : UpdateUserCommon_UpdateBase
	{
		public int tutorial_state;
	}

	[System.Serializable]
	public class UpdateUserBirthday : UpdateUserCommon_UpdateBase
	{
		public int birthday_date;
	}

	[System.Serializable]
	public class UpdateUserCommon_LP : UpdateUserCommon_UpdateBase
	{
		public int live_point;
		public long last_live_point_update_date;
	}

	[System.Serializable]
	public class UpdateUserCommon_NameComment : UpdateUserCommon_UpdateBase
	{
		public string user_name;
		public string comment_text;
	}

	[System.Serializable]
	public class UpdateUserCommon_Name : UpdateUserCommon_UpdateBase
	{
		public string user_name;
	}

	[System.Serializable]
	public class UpdateUserCommon_Comment : UpdateUserCommon_UpdateBase
	{
		public string comment_text;
	}

	[System.Serializable]
	public class SendMultiUser
	{
		public List<long> user_id = new List<long>();
	}

	[System.Serializable]
	public class BuyPaymentItem
	{
		public string receipt_data;
		public string product_id;
	}

	[System.Serializable]
	public class ResultPresentRead
	{
		public UserPresentBox box_data;
		public long id;
		/// <summary>
		/// A uint field, not a bool.
		/// </summary>
		public uint is_open;
	}

	[System.Serializable]
	public class ResultGachaData
	{
		public uint card_id;
	}

	[System.Serializable]
	public class JsonResult_cardUnitSet
	{
		public UserUnit[] card_unit;
		public UserCommon user_data;
	}

	[System.Serializable]
	public class JsonResult_ShopBuyItem
	{
		public UserCommon user_data;
		public UserUsingItem[] user_using_item;
	}

	[System.Serializable]
	public class JsonResult_ShopBuyPaymentItem
	{
		public UserCommon user_data;
		public UserItem[] item_data;
	}

	[System.Serializable]
	public class JsonResult_ShopBuyMusic
	{
		public uint id;
		public int release_flag;
		public int show_mode;
		public long user_id;
	}

	[System.Serializable]
	public class EventResult
	{
		public uint event_id;
		public long total_point;
		public long get_point;
	}

	[System.Serializable]
	public class LiveResult_Bonus
	{
		public int coin;
	}

	[System.Serializable]
	public class JsonResult_LiveResult
	{
		public UserCommon user_data;
		public UserCard[] card_friendly;
		public UserMusicScore score_data;
		public UserIdol[] idol_fan;
		public LiveResult_Bonus live_bonus;
		public EventResult[] event_result;
	}

	[System.Serializable]
	public class JsonResult_TakeOver
	{
		public UserCommon[] user_data;
		public UserTakeOver[] takeover_data;
	}

	[System.Serializable]
	public class JsonResult
	{
		/// <summary>
		/// The data array keeps each entry as an untyped LitJson JsonData node rather than a typed
		/// record.
		/// </summary>
		public string result;
		/// <summary>
		/// Typed as the HTTP_ERROR enum, unlike the raw string result and err_reason beside it.
		/// </summary>
		public HTTP_ERROR err_code;
		public int count;
		public LitJson.JsonData[] data;
		public int enc_mode;
		public long time;
		public string err_reason;
	}

	[System.Serializable]
	public class JsonResult_getGameConfig
	{
		/// <summary>
		/// Each array field name is the key of one master table; the classes for shop, gacha,
		/// banner and event tables are declared in later regions of this same class.
		/// </summary>
		public BaseCardAttr[] card_attr;
		public BaseCardGrow[] card_grow;
		public BaseCard[] card_info;
		public BaseCardRarity[] card_rarity;
		public BaseCardSkill[] card_skill;
		public BaseCommon[] common_setting;
		public BaseExpTable[] exp_table;
		public BaseIdol[] idol_data;
		public BaseIdolRankTable[] idol_rank;
		public BaseItem[] item_data;
		public BaseMusicID[] music_id;
		public BaseMusicInfo[] music_info;
		public BaseMusicRank[] music_rank;
		public BaseMusicResultRate[] music_result_rate;
		/// <summary>
		/// music_release and story_release share the BaseStoryAndMusicRelease shape, so both arrays
		/// carry every condition field.
		/// </summary>
		public BaseStoryAndMusicRelease[] music_release;
		public BaseMusicResInfo[] music_resinfo;
		public BaseMusicRewardItem[] music_reward_item;
		public BaseMusicSelectTable[] music_selectlist;
		public BasePresentItemType[] present_item_type;
		public BaseStory[] story_list;
		public BaseStoryAndMusicRelease[] story_release;
		public BaseTeam[] team_name;
		public BaseText[] text_data;
		public BaseLoginEventInfo[] login_event_info;
		public BaseLoginSheet[] login_sheet;
		public BaseShopItem[] shop_item;
		public BaseGachaType[] gacha_type;
		public BaseGachaSheet[] gacha_sheet;
		public BaseHomeBanner[] home_banner;
		public BaseEvent[] event_list;
		public BaseEventReward[] event_reward;
		public BaseEventRankingReward[] event_ranking_reward;
		public BaseExchangeShopItem[] exchange_shop_item;
		public BaseSystemPrice[] system_price;
		public BaseAgeLimit[] age_limit;
		public BaseCartoon[] cartoon;
		public ResourceDownloadURL[] resource_download_url;
		public BaseSystemSound[] system_sound;
	}

    #endregion

    #region etc

    [System.Serializable]
    public class BaseShopItem
    {
        public uint id;							         //! ID
        public string product_name;                      //! 商品名
        public int price;                                //! 価格（円）
        public uint add_item_id;                         //! 加算アイテムID
        public int add_item_num;                         //! 加算アイテム数
        public int platform;                             //! プラットフォーム
        public string product_id;                        //! プロダクト（システム）ID
        public string introduction_text;                 //! 紹介文
    }

    
    //! リソースファイル
    [System.Serializable]
    public class BaseFile
    {
        public string path;         //! ファイル名（フルパス）
        public int ver;             //! バージョン
    }

    //! リソース更新情報
    [System.Serializable]
    public class ResInfo
    {
        public string name;
        public int ver;
        /// <summary>
        /// A System.DateTime, unlike the long time values used elsewhere in this file.
        /// </summary>
        public System.DateTime accessDate;
        public long fileSize;
        public long crc;
    }

	#endregion
	
	#region etc

	//! ガチャ種別マスタ
	[System.Serializable]
	public class BaseGachaType
	{
		public uint id;							        //! ID
		public uint gacha_type;                         //! ガチャ種別

		public uint item_id1;                           //! 課金アイテムID
		public int price1_1;                            //! 1回消費
		public int price1_10;                           //! 10回消費

		public uint item_id2;                           //! 課金アイテムID
		public int price2_1;                            //! 1回消費
		public int price2_10;                           //! 10回消費

		public int ratio_1;                             //! 確率1
		public int ratio_2;                             //! 確率2
		public int ratio_3;                             //! 確率3
		public int ratio_4;                             //! 確率4

		/// <summary>
		/// title_text starts empty, while help_message starts with a fixed non-empty Japanese text,
		/// so an instance built without a help value still holds readable text.
		/// </summary>
		public string title_text = "";                  //! 説明文(タイトル)
		public string help_message = "説明文がありません";                  //! 説明文(ヘルプ)
        public string banner_asset;						//! バナー用アセット
	}

	[System.Serializable]
	public class BaseGachaSheet
	{
		public uint id;									//! id
		public uint card_id;							//! カードID
		/// <summary>
		/// Each row pairs a single card_id with an int rate; the class does not say which gacha a
		/// row belongs to.
		/// </summary>
		public int rate;								//! 確率
	}

    // 習得スコアランク、カンボランクのボーナス
	[System.Serializable]
	public class BaseMusicResultRate
	{
		public uint id;
		public int    type;							//! アプリケーション 0:Lp 1:Lv
		public int    combo_percent;				//! カンボランク最大数　[%]
		public int    rate_lp;						//! Lp補正値
		public int    rate_lv;						//! Lv補正値
		public int    rate_score;					//! スコア補正値
		public int    add_value; // 1.99 add  	   //! 演奏回数に応じてボーナスがUPする場合
	}

    // ホーム画面のバナーごとの参照シーン名
    [System.Serializable]
    public class BaseHomeBanner
    {
        public uint id;                             //! ＩＤ
        public string jump_scene;                   //! 参照シーン名
        public string banner_file;                  //! ファイル名
    }
	#endregion

	#region Event

	[System.Serializable]
	public class BaseEvent
	{
		/// <summary>
		/// The id is a long here, while BaseEventReward.event_id and
		/// BaseEventRankingReward.event_id are uints.
		/// </summary>
		public long id;								//! イベントID
		public int  event_type;			       		//! イベント種別
		public string event_name;					//! イベント名
		public string event_help_file;              //! イベント説明文（バナー下にあるテキスト）
        public long start_time;						//! 開始時間
		public long end_time;						//! 終了時間
		public long result_time;					//! ランキング締め切り
        public long discard_time;					//! データ削除時間

        public string banner_file;					//! バナー画像
        public string back_file;					//! 移動先の背景

        public string music_id;						//! 使用楽曲
		
        /// <summary>
        /// group_num has no comment of its own and sits beside the string fields that describe a
        /// group.
        /// </summary>
        public int group_num;
        public string group_name;                   //! 勢力名
        public string group_image;				    //! 勢力リザルト用画像
        public uint solo_homecard_id;				//! ソロのホーム背景用カードID
        public string group_homeimage;				//! リザルトのみの勢力ホームで遷移した場合に背景画像の設定を行う（ファイル名のみ指定）
    }
    
	//! イベント報酬
	[System.Serializable]
	public class BaseEventReward
	{
		public uint id;								//! ID
		public uint event_id;						//! イベントマスターのID
		public int type;								//! 勢力指定（0:ソロのみ）
		public int group;							//! 勢力
		/// <summary>
		/// A uint, whereas UserEventScore.point and EventResult point totals are int or long.
		/// </summary>
		public uint point;							//! 必要ポイント
		public string reward;							//! 報酬
		public uint reward_story_id;                 //! 報酬ストーリーID
		public uint reward_music_id;                 //! 臨時楽曲ID
	}

	[System.Serializable]
	public class BaseEventRankingReward
	{
		public uint id;								//! uniqueID
		public uint event_id;						//! イベントマスターのID
		/// <summary>
		/// Each reward row carries two start/end pairs, one for group ranking and one for
		/// individual ranking.
		/// </summary>
		public int group_ranking_start;				//! 勢力ランキング(開始)
		public int group_ranking_end;				//! 勢力ランキング(終了)
		public int ranking_start;					//! ランキング(開始)
		public int ranking_end;						//! ランキング(終了)
		public string reward;							//! 報酬
	}

	//! 交換ショップアイテム
	[System.Serializable]
	public class BaseExchangeShopItem
	{
		public uint    id;							//! ID
		public uint    item_id;						//! 報酬アイテムID
		public int    item_num;						//! 報酬アイテム数
		public int    use_item_now;					//! 現在交換済数
		public uint    price_item_id;				//! 交換アイテムID
		public int    price_item_num;				//! 交換アイテム数
	}
	#endregion
}
