/*
 * Downloads the game's master configuration from config/getgameconfig. On success it parses the
 * first result element into JsonResult_getGameConfig and hands each section to its matching base
 * list in GameData. It then picks the asset download root from the listed download URLs and throws
 * when none is usable, so a config without a download URL fails the success handler.
 */
using System;
using UnityEngine;
using LitJson;
using static GameDataStruct;
using GameStatus;
using BaseCommon = GameStatus.BaseCommon;

/// <summary>
/// マスターデータ取得
/// </summary>
public class HttpAPI_ConfigGetConfig : SaveLoadStatusOneBase
{
	public HttpAPI_ConfigGetConfig()
	{
		BaseInit();
	}

	public override void FirstStart()
	{
		m_http = new HttpConnection(gameServerURL + "config/getgameconfig");
		m_http.SetHeader(HttpConnection.HeaderType.MyUserID, GameData.inst.m_userCommon.m_id, true);
		base.FirstStart();
	}
	
	#region Impl SaveLoadStatus
	protected override void doDebugSuccess() {}
	protected override bool doSuccess()
	{
		// Only data[0] is read, and it holds every section applied below.
		var resultPool = getResult();
		var result = JsonUtil.ToObject<GameDataStruct.JsonResult_getGameConfig>(JsonUtil.toJson(resultPool.data[0]));
		
		// BaseCommon is updated through a static call, unlike the GameData lists.
		BaseCommon.update(result.common_setting);
		GameData.inst.m_baseTextList.update(result.text_data);
		GameData.inst.m_baseTeamList.update(result.team_name);
		GameData.inst.m_baseIdolList.update(result.idol_data);
		GameData.inst.m_baseItemList.update(result.item_data);
		GameData.inst.m_baseCardRarityList.update(result.card_rarity);
		GameData.inst.m_baseCardAttrList.update(result.card_attr);
		GameData.inst.m_baseCardGrowList.update(result.card_grow);
		GameData.inst.m_baseCardSkillList.update(result.card_skill);
		GameData.inst.m_baseCardList.update(result.card_info);
		GameData.inst.m_baseStoryList.update(result.story_list);
		GameData.inst.m_baseMusicResInfoList.update(result.music_resinfo);
		GameData.inst.m_baseMusicInfoList.update(result.music_info);
		GameData.inst.m_baseMusicIDList.update(result.music_id);
		GameData.inst.m_baseMusicRankList.update(result.music_rank);
		GameData.inst.m_baseMusicSelectTableList.update(result.music_selectlist);
		GameData.inst.m_baseMusicRewardItemList.update(result.music_reward_item);
		GameData.inst.m_basePresentItemTypeList.update(result.present_item_type);
		GameData.inst.m_baseStoryReleaseList.update(result.story_release);
		GameData.inst.m_baseMusicReleaseList.update(result.music_release);
		
		GameData.inst.m_baseLoginEventInfo.update(result.login_event_info);
		GameData.inst.m_baseLoginSheet.update(result.login_sheet);
		GameData.inst.m_baseShopItemList.update(result.shop_item);
		GameData.inst.m_baseGachaTypeList.update(result.gacha_type);
		GameData.inst.m_baseGachaSheetList.update(result.gacha_sheet);
		GameData.inst.m_baseHomeBannerList.update(result.home_banner);

		GameData.inst.m_basePLvList.update(result.exp_table);
		GameData.inst.m_baseIdolRankList.update(result.idol_rank);
		GameData.inst.m_BaseMusicResultRateList.update(result.music_result_rate);

		GameData.inst.m_baseEventList.update(result.event_list);
		GameData.inst.m_baseEventRewardList.update(result.event_reward);
		GameData.inst.m_baseEventRankingRewardList.update(result.event_ranking_reward);
		////金額追加
		GameData.inst.m_baseExchangeShopItemList.update(result.exchange_shop_item);
		//料金追加
		GameData.inst.m_baseSystemPriceList.update(result.system_price);

		GameData.inst.m_baseAgeLimitList.update(result.age_limit);
		GameData.inst.m_baseCartoonList.update(result.cartoon);
		//サウンド登録
		GameData.inst.m_systemSoundList.update(result.system_sound);

		// Cleared first so a root left from an earlier load is not kept when this config lists no
		// URLs.
		ConnectionInfo.AssetsRoot = null;
		if (result.resource_download_url != null &&
		    result.resource_download_url.Length > 0)
		{
			// The user id modulo the URL count picks a mirror, so a user keeps the same one while
			// the list is unchanged: id 1234567 with 3 URLs gives index 1.
			int ix = (int)(GameData.inst.m_userCommon.m_id % result.resource_download_url.Length);
			ConnectionInfo.AssetsRoot = result.resource_download_url[ix].download_url;
		}

		// A null or empty download_url at the chosen index also ends here, not only a missing
		// list.
		if (String.IsNullOrEmpty(ConnectionInfo.AssetsRoot))
		{
			throw new System.Exception("ダウンロードURLが不明");
		}

		return true;
	}
	protected override void doError(){}
	protected override void doReboot(){}
	#endregion
	
	/// <summary>
	/// Adds nothing to the base update.
	/// </summary>
	public override void Update ()
	{
		base.Update ();
	}
}
