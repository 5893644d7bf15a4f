/*
 * Holds the elements of the live result screen and runs their shared lifecycle. The constructor
 * prepares the manager's UI set and queues the home menu and status window. onActiveControl shows
 * or hides every display element from the scene's m_Active flag, and onColliderControl switches
 * touch input for the tappable parts from m_Collider. Dispose releases each element and clears its
 * field. Every element field starts out null and each method checks it before use, and after
 * Dispose every reference the other two methods touch is null again, so later calls skip those
 * elements.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Project
{
    /// <summary> ライブ結果画面シーン </summary>
    public partial class Scene : MonoBehaviour
    {
        public partial class S1521 : CGameScene
        {
            /// <summary> ローカルステート </summary>
            Scene.S1521.ELocalState m_LocalState = ELocalState.COUNTSCORE;

            /// <summary> Perfect数管理用 </summary>
            CountUpControl m_PerfectWork = null;

            /// <summary> Good数管理用 </summary>
            CountUpControl m_GoodWork = null;

            /// <summary> Bad数管理用 </summary>
            CountUpControl m_BadWork = null;

            /// <summary> Miss数管理用 </summary>
            CountUpControl m_MissWork = null;

            /// <summary> コンボ数管理用 </summary>
            CountUpControl m_ComboWork = null;

            /// <summary> Score数管理用 </summary>
            CountUpControl m_ScoreWork = null;

            /// <summary> HighScore数管理用 </summary>
            CountUpControl m_HighScoreWork = null;

            /// <summary> フルコン表示時間 </summary>
            float m_FullComboTime = 0.0f;
            /// <summary>
            /// Total span for the full-combo mark display, 0.3, kept beside m_FullComboTime, which
            /// starts at 0 and holds the time spent so far against this total.
            /// </summary>
            float m_FullComboTotalTime = 0.3f;

            /// <summary> ランク表示時間 </summary>
            float m_RankTime = 0.0f;
            /// <summary>
            /// Total span for the rank display, 0.5, longer than the 0.3 given to the full-combo
            /// mark; m_RankTime starts at 0 as its elapsed counterpart.
            /// </summary>
            float m_RankTotalTime = 0.5f;

            /// <summary> 1個前の処理にかかった時間計測用 </summary>
            float m_ParseTime = 0.0f;

            /// <summary> 信頼度数字質画像配列 </summary>
            CNumberSpriteFactory m_ResultNumTrustFactory = null;

            /// <summary> Fan値数字画像配列 </summary>
            CNumberSpriteFactory m_ResultNumFanFactory = null;

            /// <summary> バックグラウンド </summary>
            CBGSprite m_Background = null;

            /// <summary> キャラクター </summary>
            CStoryCharacter m_Character = null;

            /// <summary> スコアの台座 </summary>
            CSprite m_ScoreBase = null;

            /// <summary> スコアボーナス台座 </summary>
            CSprite m_ScoreOffsetBase = null;

            /// <summary> スコア 文字画像 </summary>
            CSprite m_ScoreLabel = null;

            /// <summary> Perfectの数 </summary>
            CNumberSprite m_PerfectNumber = null;

            /// <summary> Goodの数 </summary>
            CNumberSprite m_GoodNumber = null;

            /// <summary> Badの数 </summary>
            CNumberSprite m_BadNumber = null;

            /// <summary> Missの数 </summary>
            CNumberSprite m_MissNumber = null;

            /// <summary> 最大コンボの数 </summary>
            CNumberSprite m_ComboNumber = null;

            /// <summary> スコア </summary>
            CNumberSprite m_ScoreNumber = null;

            /// <summary> 過去のハイスコア </summary>
            CNumberSprite m_HighScoreNumber = null;

            /// <summary> フルコンボ記 </summary>
            CSprite m_FullComboMark = null;

            /// <summary> ランク 実行前:仮ランク(S+)</summary>
            CSprite m_RankSprite = null;

            /// <summary> プラス+fanを表示する箇所の画像の台座 </summary>
            CSprite m_IncFanOffsetBase = null;
            /// <summary> 現在のFAN文字画像 </summary>
            CSprite m_CurrentFanLabel = null;
            /// <summary> 現在のFANの数 </summary>
            CNumberSprite m_CurrentFanNumber = null;

            /// <summary> PLV文字画像 </summary>
            CSprite m_PLVLabel = null;

            /// <summary> COIN文字画像 </summary>
            CSprite m_CoinLabel = null;

            /// <summary> プラス記号 </summary>
            CSprite m_PlusMark = null;

            /// <summary> FAN増加表示時の左() </summary>
            CSprite m_LeftParenthesis = null;

            /// <summary> FAN増加表示時の右() </summary>
            CSprite m_RightParenthesis = null;

            /// <summary> FAN数経過表示用制御用CountUpControl </summary>
            CountUpControl m_CurrentFanWork = null;

            /// <summary> Coin数経過表示用制御用CountUpControl </summary>
            CountUpControl m_CoinWork = null;

            /// <summary> FanのAdd値 </summary>
            CNumberSprite m_AddFanNumber = null;

            /// <summary> Coinのadd値 </summary>
            CNumberSprite m_CoinNumber = null;

            /// <summary> プレイヤーレベル </summary>
            CNumberSprite m_LevelNumber = null;

            /// <summary> Expゲージ用 </summary>
            CLiveResultGauge m_EXPGauge = null;

            /// <summary> EXPのCount用 </summary>
            CountUpExpControl m_Exp = null;

            /// <summary> LPのCount用 </summary>
            CountUpControl m_LP;


            /// <summary> イベントポイント表示管理 </summary>
            List<CLiveResultEventPointView> m_EventPointViewList = null;

            /// <summary> 現在のイベントポイント表示インデックス </summary>
            int m_CurrentEventPointIndex = 0;

            /// <summary> 信頼度台座 </summary>
            CSprite m_TrustOffsetBase = null;

            /// <summary> 信頼度 文字画像 </summary>
            CSprite m_TrustLabel = null;

            /// <summary> + マーク </summary>
            CSprite m_TrustPlusMark = null;

            /// <summary> 信頼度add値 </summary>
            CNumberSprite m_TrustAddNumber = null;

            /// <summary> 今回REWARDされたカード群を表示させる </summary>
            CCardSpriteList m_CardSpriteList = null;

            /// <summary> 信頼度評価文字画像 </summary>
            CTextSprite m_CardParamTrustLabel = null;

            /// <summary> 裏Fan評価文字画像 </summary>
            CTextSprite m_CardParamFanLabel = null;

            /// <summary> 今回GETしたカードのパラメータ群表示管理 </summary>
            List<CLiveResultCardParamView> m_CardParamViewList = null;

            /// <summary> リザルト画像背景 </summary>
            CSprite m_ResultBase = null;

            /// <summary> ハイスコア更新？ </summary>
            CSprite m_UpdateHighScoreSprite = null;

            /// <summary> ハイスコアエフェクト </summary>
            GameObject m_UpdateHighScoreEffect = null;

            /// <summary> ハイスコアエフェクト再生の有無 </summary>
            bool m_ShotUpdateHighScoreEffect = false;

            /// <summary> レベルアップ用スプライト </summary>
            CSprite m_LevelUpSprite = null;

            /// <summary> スキップ用ボタン </summary>
            CSprite m_DummyToTap = null;

            /// <summary> ポップアップ </summary>
            CPopupWindow m_PopupWindow = null;

            /// <summary> 効果音再生 </summary>
            SystemSound[] m_se = null;

            /// <summary> レベルアップ効果音再生 </summary>
            SystemSound m_levelUpVoice = null;

            /// <summary> ランク確定時のコメント再生 </summary>
            SystemSound m_RankCommentVoice = null;

            /// <summary>ランク確定コメントを再生したか</summary>
            bool m_PlayRankCommentVoice = false;

            /// <summary> スコア確定SE再生キュー作成用カウンタ </summary>
            int m_ScoreDecidedSEPlayCount = 0;

            /// <summary> SEの再生済みフラグ </summary>
            bool m_isSePlay = false;

            /// <summary> スコアがカウント中の処理で要した時間 </summary>
            int m_scoreAnimationStep = 0;

            /// <summary> フレンド申請ウインドウ </summary>
            CLiveResultFriendRequestWindow m_FriendRequestWindow = null;

            /// <summary> ユーザフレンド状況 </summary>
            GameStatus.UserMusicGuestList.UserMusicGuest m_userMusicGuest;

            /// <summary> フレンドのリクエストのセーブ状態ポップアップ </summary>
            CSaveStatusAndErrorPopup<SaveStatus_FriendRequest> m_saveStatusAndErrorPopupFriendRequest = null;

            /// <summary>使用SE一覧</summary>
            static readonly GameStatus.SystemSoundID[] UseSEList =
            {
                GameStatus.SystemSoundID.SE_Score_Decided,
                GameStatus.SystemSoundID.SE_Rank_Decided,
                GameStatus.SystemSoundID.SE_Trust_Max,
                GameStatus.SystemSoundID.SE_Ex_Point,
                GameStatus.SystemSoundID.SE_Full_Combo,
                GameStatus.SystemSoundID.SE_Score_Count,
                GameStatus.SystemSoundID.SE_Lv_Up,
                GameStatus.SystemSoundID.SE_Hi_Score
            };

            /// <summary>
            /// 
            /// ☆コンストラクター
            /// 
            /// </summary>
            public S1521(CGameSceneManager GameSceneManager, GameStatus.UserMusicGuestList.UserMusicGuest userMusicGuest)
                : base(GameSceneManager, LoadStatus_SceneLiveResult.SetupInit())
            {
                // The guest entry from the caller is stored first and the constructor does nothing
                // else with it; Dispose never clears it, so it stays in m_userMusicGuest for as
                // long as the scene object exists.
                m_userMusicGuest = userMusicGuest;
                // 各種UI生成
                m_GameSceneManager.CreateUISet();

                // ステータスバーの更新
                m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.FADEOUTIN);
                // Runs after the home menu is set up on the same home UI set, with no home button
                // disabled (EDisableHomeButton.NONE) and a fade-out-then-in transition; Dispose
                // later reaches a status window through this same home UI set to call UpdateLevel.
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();

            }

            /// <summary>
            /// 
            /// ☆表示切り替え関数
            /// 
            /// </summary>
            public override void onActiveControl(bool InputActive)
            {
                // Every element below is driven by m_Active, the scene's stored flag, rather than
                // by the InputActive argument. Each field is checked for null first because fields
                // start null and Dispose sets them back to null, so this can run at any point
                // without touching a missing element.
                if (m_Background != null)
                {
                    m_Background.ActiveControl(m_Active);
                }
                if (m_Character != null)
                {
                    m_Character.ActiveControl(m_Active);
                }
                // Score block: the base, offset base and label sprites come first, then the number
                // displays in field order, Perfect, Good, Bad, Miss, max combo, score and past
                // high score.
                if (m_ScoreBase != null)
                {
                    m_ScoreBase.ActiveControl(m_Active);
                }
                if (m_ScoreOffsetBase != null)
                {
                    m_ScoreOffsetBase.ActiveControl(m_Active);
                }
                if (m_ScoreLabel != null)
                {
                    m_ScoreLabel.ActiveControl(m_Active);
                }
                if (m_PerfectNumber != null)
                {
                    m_PerfectNumber.ActiveControl(m_Active);
                }
                if (m_GoodNumber != null)
                {
                    m_GoodNumber.ActiveControl(m_Active);
                }
                if (m_BadNumber != null)
                {
                    m_BadNumber.ActiveControl(m_Active);
                }
                if (m_MissNumber != null)
                {
                    m_MissNumber.ActiveControl(m_Active);
                }
                if (m_ComboNumber != null)
                {
                    m_ComboNumber.ActiveControl(m_Active);
                }
                if (m_ScoreNumber != null)
                {
                    m_ScoreNumber.ActiveControl(m_Active);
                }
                if (m_HighScoreNumber != null)
                {
                    m_HighScoreNumber.ActiveControl(m_Active);
                }
                if (m_FullComboMark != null)
                {
                    m_FullComboMark.ActiveControl(m_Active);
                }
                if (m_RankSprite != null)
                {
                    m_RankSprite.ActiveControl(m_Active);
                }

                // Fan, level, coin and experience elements follow the score block; the count-up
                // controllers for these values are plain fields with no ActiveControl call, and
                // only their sprites and the gauge are switched.
                if (m_IncFanOffsetBase != null)
                {
                    m_IncFanOffsetBase.ActiveControl(m_Active);
                }
                if (m_CurrentFanLabel != null)
                {
                    m_CurrentFanLabel.ActiveControl(m_Active);
                }
                if (m_PLVLabel != null)
                {
                    m_PLVLabel.ActiveControl(m_Active);
                }
                if (m_CoinLabel != null)
                {
                    m_CoinLabel.ActiveControl(m_Active);
                }
                if (m_PlusMark != null)
                {
                    m_PlusMark.ActiveControl(m_Active);
                }
                if (m_LeftParenthesis != null)
                {
                    m_LeftParenthesis.ActiveControl(m_Active);
                }
                if (m_RightParenthesis != null)
                {
                    m_RightParenthesis.ActiveControl(m_Active);
                }
                if (m_CurrentFanNumber != null)
                {
                    m_CurrentFanNumber.ActiveControl(m_Active);
                }
                if (m_AddFanNumber != null)
                {
                    m_AddFanNumber.ActiveControl(m_Active);
                }
                if (m_CoinNumber != null)
                {
                    m_CoinNumber.ActiveControl(m_Active);
                }
                if (m_LevelNumber != null)
                {
                    m_LevelNumber.ActiveControl(m_Active);
                }
                if (m_EXPGauge != null)
                {
                    m_EXPGauge.ActiveControl(m_Active);
                }

                // Only the list reference is null-checked, and each view is then called directly,
                // so while the list is set it must hold no null entries; an empty list simply
                // skips the loop.
                if (m_EventPointViewList != null)
                {
                    foreach (CLiveResultEventPointView EventPointView in m_EventPointViewList)
                    {
                        EventPointView.ActiveControl(m_Active);
                    }
                }

                // Trust block: offset base, label, plus mark and the added value, switched one by
                // one like the other sprites.
                if (m_TrustOffsetBase != null)
                {
                    m_TrustOffsetBase.ActiveControl(m_Active);
                }
                if (m_TrustLabel != null)
                {
                    m_TrustLabel.ActiveControl(m_Active);
                }
                if (m_TrustPlusMark != null)
                {
                    m_TrustPlusMark.ActiveControl(m_Active);
                }
                if (m_TrustAddNumber != null)
                {
                    m_TrustAddNumber.ActiveControl(m_Active);
                }

                // m_CardSpriteList is one object that takes a single ActiveControl call, unlike
                // the two List fields, whose views are looped over one by one.
                if (m_CardSpriteList != null)
                {
                    m_CardSpriteList.ActiveControl(m_Active);
                }

                if (m_CardParamTrustLabel != null)
                {
                    m_CardParamTrustLabel.ActiveControl(m_Active);
                }
                if (m_CardParamFanLabel != null)
                {
                    m_CardParamFanLabel.ActiveControl(m_Active);
                }
                // Same pattern as the event point views: the list must hold no null entries, and
                // an empty list switches nothing.
                if (m_CardParamViewList != null)
                {
                    foreach (CLiveResultCardParamView CardParamView in m_CardParamViewList)
                    {
                        CardParamView.ActiveControl(m_Active);
                    }
                }

                if (m_ResultBase != null)
                {
                    m_ResultBase.ActiveControl(m_Active);
                }

                if (m_UpdateHighScoreSprite != null)
                {
                    m_UpdateHighScoreSprite.ActiveControl(m_Active);
                }

                // m_UpdateHighScoreEffect is a Unity GameObject, not one of the project sprite
                // types, and GameObject has no ActiveControl method of its own, so this call must
                // resolve to an extension method.
                if (m_UpdateHighScoreEffect != null)
                {
                    m_UpdateHighScoreEffect.ActiveControl(m_Active);
                }

                if (m_LevelUpSprite != null)
                {
                    m_LevelUpSprite.ActiveControl(m_Active);
                }

                // The tap target is also one of the four elements switched in ColliderControlMain;
                // showing it here and switching its touch input there are separate calls,
                // onActiveControl and onColliderControl.
                if (m_DummyToTap != null)
                {
                    m_DummyToTap.ActiveControl(m_Active);
                }

                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ActiveControl(m_Active);
                }

                // The friend request window and its save status popup come last here, and they are
                // also the last two in ColliderControlMain and near the end of Dispose.
                if (m_FriendRequestWindow != null)
                {
                    m_FriendRequestWindow.ActiveControl(m_Active);
                }
                if (m_saveStatusAndErrorPopupFriendRequest != null)
                {
                    m_saveStatusAndErrorPopupFriendRequest.ActiveControl(m_Active);
                }
            }

            /// <summary>
            /// 
            /// ☆コライダー切り替え関数
            /// 
            /// </summary>
            public override void onColliderControl(bool InputCollider)
            {
                // Passes m_Collider, the scene's stored flag, rather than the InputCollider
                // argument, so ColliderControlMain is the single place that lists which elements
                // take touch input.
                ColliderControlMain(m_Collider);
            }

            /// <summary>
            /// Only four elements receive a collider switch: the tap target m_DummyToTap, the popup
            /// window, the friend request window and its save status popup. The display-only
            /// sprites and numbers get none, so a new tappable element must be added here as well
            /// as in onActiveControl and Dispose.
            /// </summary>
            private void ColliderControlMain(bool Collider)
            {
                // Each element is null-checked, so this works before the windows exist and after
                // Dispose has released and cleared them.
                if (m_DummyToTap != null)
                {
                    m_DummyToTap.ColliderControl(Collider);
                }

                if (m_PopupWindow != null)
                {
                    m_PopupWindow.ColliderControl(Collider);
                }

                if (m_FriendRequestWindow != null)
                {
                    m_FriendRequestWindow.ColliderControl(Collider);
                }
                if (m_saveStatusAndErrorPopupFriendRequest != null)
                {
                    m_saveStatusAndErrorPopupFriendRequest.ColliderControl(Collider);
                }
            }

            /// <summary>
            /// 
            /// ☆解放関数
            /// 
            /// </summary>
            public override void Dispose()
            {
                // ステータスバーの更新
                m_GameSceneManager.GetHomeUISet().GetStatusWindow().UpdateLevel();

                // The status window refresh above runs before any element is released, whatever
                // their state. From here on each element is disposed and its field set to null, so
                // a second Dispose call skips it, though the status window update and the closing
                // GameData call run again each time.
                if (m_Background != null)
                {
                    m_Background.Dispose();
                    m_Background = null;
                }
                // The character alone is released through Dispose(true), an overload on
                // CStoryCharacter; every other element here uses the parameterless Dispose.
                if (m_Character != null)
                {
                    m_Character.Dispose(true);
                    m_Character = null;
                }
                if (m_ScoreBase != null)
                {
                    m_ScoreBase.Dispose();
                    m_ScoreBase = null;
                }
                if (m_ScoreLabel != null)
                {
                    m_ScoreLabel.Dispose();
                    m_ScoreLabel = null;
                }
                if (m_PerfectNumber != null)
                {
                    m_PerfectNumber.Dispose();
                    m_PerfectNumber = null;
                }
                if (m_GoodNumber != null)
                {
                    m_GoodNumber.Dispose();
                    m_GoodNumber = null;
                }
                if (m_BadNumber != null)
                {
                    m_BadNumber.Dispose();
                    m_BadNumber = null;
                }
                if (m_MissNumber != null)
                {
                    m_MissNumber.Dispose();
                    m_MissNumber = null;
                }
                if (m_ComboNumber != null)
                {
                    m_ComboNumber.Dispose();
                    m_ComboNumber = null;
                }
                if (m_ScoreNumber != null)
                {
                    m_ScoreNumber.Dispose();
                    m_ScoreNumber = null;
                }
                if (m_HighScoreNumber != null)
                {
                    m_HighScoreNumber.Dispose();
                    m_HighScoreNumber = null;
                }
                if (m_FullComboMark != null)
                {
                    m_FullComboMark.Dispose();
                    m_FullComboMark = null;
                }
                if (m_RankSprite != null)
                {
                    m_RankSprite.Dispose();
                    m_RankSprite = null;
                }

                // Fan label, level label and coin label are released next, followed by the plus
                // mark and parentheses used when showing the fan increase.
                if (m_CurrentFanLabel != null)
                {
                    m_CurrentFanLabel.Dispose();
                    m_CurrentFanLabel = null;
                }
                if (m_PLVLabel != null)
                {
                    m_PLVLabel.Dispose();
                    m_PLVLabel = null;
                }
                if (m_CoinLabel != null)
                {
                    m_CoinLabel.Dispose();
                    m_CoinLabel = null;
                }

                if (m_PlusMark != null)
                {
                    m_PlusMark.Dispose();
                    m_PlusMark = null;
                }
                if (m_LeftParenthesis != null)
                {
                    m_LeftParenthesis.Dispose();
                    m_LeftParenthesis = null;
                }
                if (m_RightParenthesis != null)
                {
                    m_RightParenthesis.Dispose();
                    m_RightParenthesis = null;
                }
                if (m_IncFanOffsetBase != null)
                {
                    m_IncFanOffsetBase.Dispose();
                    m_IncFanOffsetBase = null;
                }
                if(m_CurrentFanNumber != null)
                {
                    m_CurrentFanNumber.Dispose();
                    m_CurrentFanNumber = null;
                }
                if (m_AddFanNumber != null)
                {
                    m_AddFanNumber.Dispose();
                    m_AddFanNumber = null;
                }
                if(m_CoinNumber != null)
                {
                    m_CoinNumber.Dispose();
                    m_CoinNumber = null;
                }
                
                // The experience gauge and the level number are released here; like the other
                // count-up controllers, m_Exp has no Dispose call in this method.
                if(m_EXPGauge != null)
                {
                    m_EXPGauge.Dispose();
                    m_EXPGauge = null;
                }
                if (m_LevelNumber != null)
                {
                    m_LevelNumber.Dispose();
                    m_LevelNumber = null;
                }
                // Each event point view is disposed and then the field is dropped. The list keeps
                // its disposed entries but is no longer reachable from this scene, and as in
                // onActiveControl every entry must be non-null.
                if (m_EventPointViewList != null)
                {
                    foreach (CLiveResultEventPointView EventPointView in m_EventPointViewList)
                    {
                        EventPointView.Dispose();
                    }
                    m_EventPointViewList = null;
                }

                if (m_TrustAddNumber != null)
                {
                    m_TrustAddNumber.Dispose();
                    m_TrustAddNumber = null;
                }
                if (m_TrustPlusMark != null)
                {
                    m_TrustPlusMark.Dispose();
                    m_TrustPlusMark = null;
                }
                if (m_TrustLabel != null)
                {
                    m_TrustLabel.Dispose();
                    m_TrustLabel = null;
                }
                if (m_TrustOffsetBase != null)
                {
                    m_TrustOffsetBase.Dispose();
                    m_TrustOffsetBase = null;
                }

                // The card sprite list is disposed as one object, while the card parameter views
                // further down are disposed one at a time.
                if (m_CardSpriteList != null)
                {
                    m_CardSpriteList.Dispose();
                    m_CardSpriteList = null;
                }

                if (m_CardParamTrustLabel != null)
                {
                    m_CardParamTrustLabel.Dispose();
                    m_CardParamTrustLabel = null;
                }
                if (m_CardParamFanLabel != null)
                {
                    m_CardParamFanLabel.Dispose();
                    m_CardParamFanLabel = null;
                }
                // Same pattern as the event point views: each view is disposed, then only the
                // field is cleared, and null entries are not allowed.
                if (m_CardParamViewList != null)
                {
                    foreach (CLiveResultCardParamView CardParamView in m_CardParamViewList)
                    {
                        CardParamView.Dispose();
                    }
                    m_CardParamViewList = null;
                }

                if (m_ResultBase != null)
                {
                    m_ResultBase.Dispose();
                    m_ResultBase = null;
                }
                if (m_UpdateHighScoreSprite != null)
                {
                    m_UpdateHighScoreSprite.Dispose();
                    m_UpdateHighScoreSprite = null;
                }
                // The GameObject effect is released through the same Dispose name;
                // UnityEngine.GameObject has no Dispose method of its own, so this must again
                // resolve to an extension method.
                if (m_UpdateHighScoreEffect != null)
                {
                    m_UpdateHighScoreEffect.Dispose();
                    m_UpdateHighScoreEffect = null;
                }
                if (m_LevelUpSprite != null)
                {
                    m_LevelUpSprite.Dispose();
                    m_LevelUpSprite = null;
                }
                if (m_DummyToTap != null)
                {
                    m_DummyToTap.Dispose();
                    m_DummyToTap = null;
                }

                if (m_PopupWindow != null)
                {
                    m_PopupWindow.Dispose();
                    m_PopupWindow = null;
                }
                // The score offset base is released here, after the popup, although
                // onActiveControl switches it within the score block; the two methods do not list
                // their elements in the same order.
                if (m_ScoreOffsetBase != null)
                {
                    m_ScoreOffsetBase.Dispose();
                    m_ScoreOffsetBase = null;
                }

                // Sound objects follow the visual elements: the level-up voice, then the rank
                // comment voice, then each entry of the m_se array.
                if (m_levelUpVoice != null)
                {
                    m_levelUpVoice.Dispose();
                    m_levelUpVoice = null;
                }

                if (m_RankCommentVoice != null)
                {
                    m_RankCommentVoice.Dispose();
                    m_RankCommentVoice = null;
                }

                // m_se entries are disposed without per-entry null checks, so every slot must hold
                // a sound whenever the array is set; an empty array skips the loop.
                if (m_se != null)
                {
                    foreach (SystemSound se in m_se)
                    {
                        se.Dispose();
                    }
                    m_se = null;
                }

                // The friend request window and its save status popup are released after the
                // sounds, as in the other two methods where they are handled last.
                if (m_FriendRequestWindow != null)
                {
                    m_FriendRequestWindow.Dispose();
                    m_FriendRequestWindow = null;
                }
                if (m_saveStatusAndErrorPopupFriendRequest != null)
                {
                    m_saveStatusAndErrorPopupFriendRequest.Dispose();
                    m_saveStatusAndErrorPopupFriendRequest = null;
                }
                // The two number sprite factories are released last among the fields, after every
                // CNumberSprite field above has already been disposed and cleared.
                if (m_ResultNumFanFactory != null)
                {
                    m_ResultNumFanFactory.Dispose();
                    m_ResultNumFanFactory = null;
                }
                if (m_ResultNumTrustFactory != null)
                {
                    m_ResultNumTrustFactory.Dispose();
                    m_ResultNumTrustFactory = null;
                }

                // Runs after every element is released. GameData.inst is reached through the
                // GameData type itself, so its state outlives this scene, and nothing returned by
                // getRemunerationItemsTextAndClear is kept here.
                GameData.inst.getRemunerationItemsTextAndClear();
            }
        }
    }

}
