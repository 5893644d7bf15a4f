// Wire records of the game's API: the public fields of the client's GameDataStruct (src/GameDataStruct.cs),
// copied so that replies carry exactly the keys and number types the client maps with LitJson.
// Private fields, methods and Unity attributes are left out; enum-typed fields are plain ints.
namespace GameServer;

public static class Dto
{
    public class BaseText
    {
        public uint id;
        public string comment_text = string.Empty;
    }
    public class BaseTeam
    {
        public uint id;
        public string team_name = string.Empty;
    }
    public class BaseCommon
    {
        public uint id;
        public int limit_level;
        public int live_point_recovery_sec;
        public int default_live_point_max;
        public int limit_live_point_max;
        public int default_card_max;
        public int limit_card_max;
    }
    public class BaseExpTable
    {
        public uint id;
        public int next_exp;
        public int add_lp_max;
        public int add_card_max;
        public uint limit_idol_rank_id;
    }
    public class BaseIdolRankTable
    {
        public uint id;
        public long fan_nums;
        public string idol_rank_name;
    }
    public class BaseIdol
    {
        public uint id;
        public uint team_id;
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
    public class BaseCardRarity
    {
        public uint id;
        public string rarity_name = string.Empty;
    }
    public class BaseCardAttr
    {
        public uint id;
        public string attr_name = string.Empty;
    }
    public class BaseCardGrow
    {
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
    public class BaseCardSkill
    {
        public uint id;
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
    public class BaseCard
    {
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
    public class BaseStory
    {
        public uint story_id;
        public int story_type;
        public uint story_type_id;
        public int chapter_no;
        public int story_no;
        public string file_name = string.Empty;
        public string chapter_name = string.Empty;
        public string story_name = string.Empty;
    }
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
        public string event_id;
    }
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
        public int idol_id1;
        public int idol_id2;
        public int idol_id3;
        public uint stage_model_id;
        public int camera_far;
        public int motion_frame;
        public int show_price;
    }
    public class BaseMusicInfo
    {
        public uint id;
        public uint music_resinfo_id;
        public string file_name_note;
        public int note_frame;
        public int team_rate;
        public int attr1;
        public int attr2;
        public int attr3;
        public int level1;
        public int use_item_id1;
        public int use_num1;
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
    public class BaseMusicID
    {
        public uint id;
        public uint music_info_id;
    }
    public class BaseMusicRank
    {
        public uint id;
        public string rank_name;
    }
    public class BaseMusicSelectTable
    {
        public uint id;
        public uint type1;
        public uint type2;
        public string music_id;
    }
    public class BaseStoryAndMusicRelease
    {
        public uint id;
        public uint story_id;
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
    public class BasePrice
    {
        public uint id;
        public int price;
        public int money_type;
    }
    public class BasePresentItemType
    {
        public uint id;
        public uint item_type;
        public uint item_id;
        public int item_num;
    }
    public class BaseMusicRewardItem
    {
        public uint id;
        public string score_reward1;
        public string combo_reward1;
        public string score_reward2;
        public string combo_reward2;
        public string score_reward3;
        public string combo_reward3;
        public string score_reward4;
        public string combo_reward4;
    }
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
    public class BaseLoginEventInfo
    {
        public uint id;
        public string event_name;
        public string relation_name;
        public string use_sheet_id;
        public long start_date;
        public long end_date;
    }
    public class BaseLoginSheet 
    {
        public uint id;
        public uint sheet_id;
        public int event_day;
        public uint present_item_type_id;
        public int get_flag;
            }
    public class BaseSystemPrice
    {
        public uint id;
        public int price;
        public int value;
    }
    public class BaseAgeLimit
    {
        public uint id;
        public int age_min;
        public int age_max;
        public int purchase_limit;
    }
    public class BaseCartoon
    {
        public uint id;
        public string title;
        public uint idol_id;
    }
    public class ResourceDownloadURL
    {
        public int id;
        public string download_url;
    }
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
    public class UserIdol
    {
        public uint idol_id;
        public uint idol_rank_id;
        public long fan_nums;
    }
    public class UserLoginStamp : BaseLoginSheet
    {
    }
    public class UserLoginSheet
    {
        public uint id;
        public int sheet_count;
        public UserLoginStamp[] stamp_data;
        public long expire_date;
        public int complete;
        public uint next_sheet_id;
    }
    public class UserLoginInfo : UserCommon
    {
        public string login_id;
    }
    public class UserLoginBonus : UserCommon
    {
        public UserLoginSheet[] user_login_sheet;
        public string login_id;
        public int login_new_day;
    }
    public class UserUpdateCardAdd
    {
        public uint card_id;
        public int exp;
        public int friendly;
        public int locked;
        public int level = 1;
    }
    public class UserUpdateCardSet : UserUpdateCardAdd
    {
        public long id;
        public long regist_date;
    }
    public class UserCard : UserUpdateCardSet
    {
    }
    public class UserCardCount
    {
        public uint card_id;
        public int card_count;
    }
    public class UserUnit
    {
        public uint id;
        public string unit_name;
        public int select_flag;
        public long user_card_id1;
        public long user_card_id2;
        public long user_card_id3;
        public long user_card_id4;
        public long user_card_id5;
    }
    public class UserStory
    {
        public uint story_id;
        public int kidoku_flag;
    }
    public class UserFriend
    {
        public long user_id_my;
        public long user_id_you;
        public int status;
        public long regist_date;
        public long update_date;
    }
    public class UserTalkLog
    {
        public long id;
        public long friend_id;
        public int send_type;
        public uint regist_date;
        public string comment_text;
    }
    public class UserMusic
    {
        public uint id;
        public int release_flag;
        public int show_mode;
    }
    public class UserMusicScore
    {
        public uint music_id;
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
    }
    public class UserEventScore
    {
        public uint id;
        public int group;
        public int point;
        public int group_point;
    }
    public class UserItem
    {
        public uint id;
        public int quantity1;
        public int quantity2;
    }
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
    public class UserPresentBoxData
    {
        public UserPresentBox[] new_data;
        public UserPresentBox[] open_data;
    }
    public class UserUsingItem
    {
        public uint item_id;
        public long start_time;
        public long end_time;
    }
    public class UserTakeOver
    {
        public long user_id;
        public string takeover_code;
        public string password;
        public long regist_date;
        public long update_date;
    }
    public class Ranking
    {
        public long rank;
        public long user_id;
        public long score;
    }
    public class EventUserData
    {
        public long user_id;
        public long event_id;
        public long total_point;
        public long reward_point;
        public long regist_date;
        public long update_date;
    }
    public class UpdateCardDel
    {
        public List<long> delete_id = new List<long>();
    }
    public class UpdateCardSell
    {
        public List<long> sell_id = new List<long>();
    }
    public class UpdateCardGrow
    {
        public long base_id;
        public List<long> sozai_id = new List<long>();
    }
    public class UpdatePresentAdd
    {
        public long user_id;
        public uint item_id;
        public int item_count;
        public string comment;
        public int item_type = 1;
            }
    public class UpdatePresentRead
    {
        public List<long> box_id = new List<long>();
    }
    public class UpdateUserCommon_UpdateBase
    {
        public long user_id;
    }
    public class UpdateUserCommon_LvExp : UpdateUserCommon_UpdateBase
    {
        public int level;
        public int exp;
        public int max_live_point;
        public int card_max;
    }
    public class UpdateUserCommon_NameComment_Tutorial : UpdateUserCommon_UpdateBase
    {
        public string user_name;
        public string comment_text;
        public int tutorial_state;
    }
    public class UpdateUserTutorial : UpdateUserCommon_UpdateBase
    {
        public int tutorial_state;
    }
    public class UpdateUserBirthday : UpdateUserCommon_UpdateBase
    {
        public int birthday_date;
    }
    public class UpdateUserCommon_LP : UpdateUserCommon_UpdateBase
    {
        public int live_point;
        public long last_live_point_update_date;
    }
    public class UpdateUserCommon_NameComment : UpdateUserCommon_UpdateBase
    {
        public string user_name;
        public string comment_text;
    }
    public class UpdateUserCommon_Name : UpdateUserCommon_UpdateBase
    {
        public string user_name;
    }
    public class UpdateUserCommon_Comment : UpdateUserCommon_UpdateBase
    {
        public string comment_text;
    }
    public class SendMultiUser
    {
        public List<long> user_id = new List<long>();
    }
    public class BuyPaymentItem
    {
        public string receipt_data;
        public string product_id;
    }
    public class ResultPresentRead
    {
        public UserPresentBox box_data;
        public long id;
        public uint is_open;
    }
    public class ResultGachaData
    {
        public uint card_id;
    }
    public class JsonResult_cardUnitSet
    {
        public UserUnit[] card_unit;
        public UserCommon user_data;
    }
    public class JsonResult_ShopBuyItem
    {
        public UserCommon user_data;
        public UserUsingItem[] user_using_item;
    }
    public class JsonResult_ShopBuyPaymentItem
    {
        public UserCommon user_data;
        public UserItem[] item_data;
    }
    public class JsonResult_ShopBuyMusic
    {
        public uint id;
        public int release_flag;
        public int show_mode;
        public long user_id;
    }
    public class EventResult
    {
        public uint event_id;
        public long total_point;
        public long get_point;
    }
    public class LiveResult_Bonus
    {
        public int coin;
    }
    public class JsonResult_LiveResult
    {
        public UserCommon user_data;
        public UserCard[] card_friendly;
        public UserMusicScore score_data;
        public UserIdol[] idol_fan;
        public LiveResult_Bonus live_bonus;
        public EventResult[] event_result;
    }
    public class JsonResult_TakeOver
    {
        public UserCommon[] user_data;
        public UserTakeOver[] takeover_data;
    }
    public class JsonResult_getGameConfig
    {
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
    public class BaseShopItem
    {
        public uint id;
        public string product_name;
        public int price;
        public uint add_item_id;
        public int add_item_num;
        public int platform;
        public string product_id;
        public string introduction_text;
    }
    public class BaseGachaType
    {
        public uint id;
        public uint gacha_type;
        public uint item_id1;
        public int price1_1;
        public int price1_10;
        public uint item_id2;
        public int price2_1;
        public int price2_10;
        public int ratio_1;
        public int ratio_2;
        public int ratio_3;
        public int ratio_4;
        public string title_text = "";
        public string help_message = "説明文がありません";
        public string banner_asset;
    }
    public class BaseGachaSheet
    {
        public uint id;
        public uint card_id;
        public int rate;
    }
    public class BaseMusicResultRate
    {
        public uint id;
        public int    type;
        public int    combo_percent;
        public int    rate_lp;
        public int    rate_lv;
        public int    rate_score;
        public int    add_value;
    }
    public class BaseHomeBanner
    {
        public uint id;
        public string jump_scene;
        public string banner_file;
    }
    public class BaseEvent
    {
        public long id;
        public int  event_type;
        public string event_name;
        public string event_help_file;
        public long start_time;
        public long end_time;
        public long result_time;
        public long discard_time;
        public string banner_file;
        public string back_file;
        public string music_id;
        public int group_num;
        public string group_name;
        public string group_image;
        public uint solo_homecard_id;
        public string group_homeimage;
    }
    public class BaseEventReward
    {
        public uint id;
        public uint event_id;
        public int type;
        public int group;
        public uint point;
        public string reward;
        public uint reward_story_id;
        public uint reward_music_id;
    }
    public class BaseEventRankingReward
    {
        public uint id;
        public uint event_id;
        public int group_ranking_start;
        public int group_ranking_end;
        public int ranking_start;
        public int ranking_end;
        public string reward;
    }
    public class BaseExchangeShopItem
    {
        public uint    id;
        public uint    item_id;
        public int    item_num;
        public int    use_item_now;
        public uint    price_item_id;
        public int    price_item_num;
    }
}
