/*
 * Fetches one ranking for a music and difficulty after a live: either the top ranking or the
 * user's own, as chosen by the type given to SetupInit. The ranking replaces
 * GameData.inst.m_userRankingList when it arrives, and user data for each distinct user in it is
 * then fetched. Music, difficulty and type are held on the shared instance, so SetupInit must set
 * them before Start.
 */
using UnityEngine;
using GameStatus;
using System.Collections.Generic;

/** ライブ終了後のランキング表示 */
public class LoadStatus_SceneSetRanking : SaveLoadStatusListBase
{
    public enum RankingType
    {
        TopRanking,
        MyRanking,
    };
    
    private static readonly LoadStatus_SceneSetRanking Inst = new LoadStatus_SceneSetRanking();
    public static LoadStatus_SceneSetRanking SetupInit(BaseMusicIDList.BaseMusicID musicID, Difficulty difficulty, RankingType type) {
        Inst.m_musicID = musicID;
        Inst.m_difficulty = difficulty;
        Inst.m_type = type;

        return Inst;
    }
    
    private BaseMusicIDList.BaseMusicID m_musicID;
    private Difficulty					m_difficulty;
    private RankingType					m_type;

    public override SaveLoadStatusBase Start()
    {
        ListInit();

		// トップランキング取得
        if (m_type == RankingType.TopRanking)
        {
            // For either of the two enum values, exactly one ranking request is queued per Start.
            AddList(new HttpAPI_LiveGetRankingData(m_musicID, m_difficulty));
        }
        
        // マイランキング取得
        if (m_type == RankingType.MyRanking)
        {
            AddList(new HttpAPI_LiveGetMyRankingData(m_musicID, m_difficulty));
        }

        ListStart();

        return base.Start();
    }

	//1order進行(endと共有なのでそちらで検査)
	//Friend情報も後で使う前に入れておく用の仕組み
	protected override void doOneEnd(object obj,int count) {
		if (obj.GetType() == typeof(HttpAPI_LiveGetRankingData)) {
            // 通信での取得データ
            HttpAPI_LiveGetRankingData getter = (HttpAPI_LiveGetRankingData)obj;
            // Overwrites the global list, so it holds whichever ranking was loaded last.
            GameData.inst.m_userRankingList = getter.resultRank;
            List<long> uidList = new List<long>();
            foreach (UserRankingList.UserRanking getData in GameData.inst.m_userRankingList)
            {
                // Repeated IDs are dropped; for example, 4, 4, 6 becomes 4 and 6.
                if (uidList.IndexOf(getData.m_friendid) >= 0) continue;
                uidList.Add(getData.m_friendid);
            }
            AddList(new HttpAPI_UserGetMultiData(uidList.ToArray()));
        }

        if (obj.GetType() == typeof(HttpAPI_LiveGetMyRankingData)) {
            // 通信での取得データ
            HttpAPI_LiveGetMyRankingData getter = (HttpAPI_LiveGetMyRankingData)obj;
            // Handled the same way as the top ranking: the own ranking replaces the global list,
            // and its distinct users are fetched.
            GameData.inst.m_userRankingList = getter.resultRank;
            List<long> uidList = new List<long>();
            foreach (UserRankingList.UserRanking getData in GameData.inst.m_userRankingList)
            {
                if (uidList.IndexOf(getData.m_friendid) >= 0) continue;
                uidList.Add(getData.m_friendid);
            }
            AddList(new HttpAPI_UserGetMultiData(uidList.ToArray()));
        }

		base.doOneEnd(obj,count);
	}

	protected override bool doSuccess() {
		return true;
	}

	protected override void doError() { }
	protected override void doReboot() { }
	protected override void doDebugSuccess() { }
}
