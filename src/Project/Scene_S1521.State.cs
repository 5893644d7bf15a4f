/*
 * Shared definitions and helpers for the S1521 result scene. ELocalState lists the stages that the
 * Begin methods move between, ERank lists the rank values, and the helpers total fan and trust
 * counts. GetSE maps a sound id to the scene's loaded sound by matching index positions in
 * UseSEList and m_se.
 */
using UnityEngine;



namespace Project;

public partial class Scene : MonoBehaviour
{
    public partial class S1521 : CGameScene
    {
		/// <summary>
		/// Each value corresponds to a Begin/Event method pair in the other S1521 parts.
		/// </summary>
		enum ELocalState
		{
			COUNTSCORE,
			UPDATEHIGHSCORE,
			COUNTHIGHSCORE,
			SHOWRANK,
            FRIEND_REQUEST,       //!< フレンド申請ウィンドウ
			SCROLLTOINCFAN,
			COUNTINCFAN,
			COUNTEXP,
			LEVELUP,
            PREPOPUPKEYWAIT,// 情報ポップアップへの繋ぎ.
            UPDATEINFOPOPUP,
			COUNTCOIN,
            SCROLLTOEVENTPOINT,
            COUNTEVENTPOINT,
			SCROLLTOTRUST,
			COUNTTRUST,
			KEYWAITAFTEREXP
		}
		
		enum ERank	// Rankの数的は 0 ～ 5 のみ
		{
			S,
			A,
			B,
			C,
			D,
			RETIRE,
		}

		/// <summary>
		/// Sums the current fan count of every idol in the base idol list, as stored in the user
		/// idol list, with each value cast to int.
		/// </summary>
		int CalcNumofTotalFan( GameStatus.UserLiveResult result )
		{
			int	incFanSum=0;

			foreach( GameStatus.BaseIdolList.BaseIdol idol in GameData.inst.m_baseIdolList )
			{
				incFanSum += (int)GameData.inst.m_userIdolList.getFanNums(idol.m_id);
			}

			return incFanSum;
		}

		int CalcNumofIncTrust( GameStatus.UserLiveResult result )
		{
			int incTrustSum=0;

		    // Adds the final value of each trust counter, each one cast to int.
		    foreach( CountUpControl upfriendly in result.m_UpFriendly )
			{	// 使っていないのには 0 が入っているので、合計すると 0
				incTrustSum += (int)upfriendly.getLast();
			}

			return incTrustSum;
		}

		// 友達申請ウィンドウを出す条件を満たしているか
		static bool IsNeedFriendRequestWindow(GameStatus.UserMusicGuestList.UserMusicGuest musicGuest)
		{
			// guest無し/自分自身/フレンド申請中/フレンド済み
			if (musicGuest == null || musicGuest.m_friendid == GameData.inst.m_userCommon.m_id || musicGuest.m_friend.m_state == GameStatus.FriendState.Applying || musicGuest.m_friend.m_state == GameStatus.FriendState.Friend )
				return false;

			return true;
		}

		SystemSound GetSE(GameStatus.SystemSoundID id)
		{
			// UseSEList and m_se are parallel arrays: the position of the id in UseSEList is the
			// index of its sound in m_se. The search is linear, and an unlisted id gives null.
			for ( int i = 0; i < UseSEList.Length; i++ ){
				if( UseSEList[i] == id ){
					return m_se[i];
				}
			}

			return null;
		}

		// 指定したSEを再生する
        void PlayLocalSE(GameStatus.SystemSoundID id)
		{
			SystemSound work = GetSE(id);

			if ( work != null ){
				work.Play();
			}
		}

		// 再生中のSEを停止する
        void StopSE(GameStatus.SystemSoundID id)
		{
			// Unlisted ids are ignored, as in PlayLocalSE.
			SystemSound work = GetSE(id);

			if( work != null ){
				work.Stop();
			}
		}
    }
}
