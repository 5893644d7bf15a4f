/*
 * Holds the song select screen's helpers for sliding between the unit and guest windows,
 * refreshing the song panel, the error popup and switching song lists. The two windows slide side
 * by side over 0.5 s, and the one that left is disposed at the end. UpdateMusicInfo compares the
 * jacket selector's index with m_SelectMusicIndex and redraws only on change, and ChangeMusicList
 * rebuilds the selector and resets that index to -1 to force a redraw. The error popup turns the
 * other colliders off while it is open and back on when it closes.
 */
using System;
using UnityEngine;
using GameStatus;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        // S1501
        //  LIVE楽曲選択
        public partial class S1501 : CGameScene
        {
            /// <summary>
            /// Which horizontal slide, if any, DoLocalTransition is animating.
            /// </summary>
            private enum ELocalState
            {
                DEFAULT,
                TRANSITION_TOGUEST,//ゲスト選択に導入中
                TRANSITION_RETURNTOUNIT,//ゲスト選択からユニット選択に戻る中
            }

            /// <summary>
            /// While either window is still loading, only their Update runs and the timer does not
            /// advance, so the slide waits for both.
            /// </summary>
            private void DoLocalTransition()
            {
                if (m_GuestWindow.IsLoading() == true || m_UnitWindow.IsLoading() == true)
                {

                    m_GuestWindow.Update(m_GameSceneManager.GetInputState(), m_GameSceneManager);
                    m_UnitWindow.Update(m_GameSceneManager.GetInputState());
                    return;
                }

                // Accumulated slide time; 0.5 s is the full length.
                m_LocalTransitionParseTime += Time.deltaTime;

                // At the end, the arriving window snaps to the origin and the departing one is
                // disposed.
                if (m_LocalTransitionParseTime >= 0.5f)
                {
                    switch (m_LocalState)
                    {
                        case ELocalState.TRANSITION_TOGUEST:
                            m_GuestWindow.SetBasePos(Vector2.zero);
                            m_GuestWindow.UpdatePos();

                            m_UnitWindow.Dispose();
                            m_UnitWindow = null;
                            break;

                        case ELocalState.TRANSITION_RETURNTOUNIT:
                            m_GuestWindow.Dispose();
                            m_GuestWindow = null;

                            m_UnitWindow.SetBasePos(Vector2.zero);
                            m_UnitWindow.UpdatePos();
                            break;
                    }


                    // Back to DEFAULT right after the snap, so the snap and dispose run once.
                    m_LocalState = ELocalState.DEFAULT;
                    return;
                }

                //この場合は移動処理中
                {
                    // Progress from 0 to 1; e.g. at 0.25 s t is 0.5, so with a 1920 wide view a
                    // move to guest puts the guest window at x 960 and the unit window at -960.
                    float t = m_LocalTransitionParseTime / 0.5f;


                    switch (m_LocalState)
                    {
                        case ELocalState.TRANSITION_TOGUEST:
                            m_GuestWindow.SetBasePos(new Vector2(GetViewSize().x * (1.0f - t), 0.0f));
                            m_GuestWindow.UpdatePos();

                            m_UnitWindow.SetBasePos(new Vector2(-GetViewSize().x * t, 0.0f));
                            m_UnitWindow.UpdatePos();
                            break;

                        case ELocalState.TRANSITION_RETURNTOUNIT:

                            m_GuestWindow.SetBasePos(new Vector2(GetViewSize().x * t, 0.0f));
                            m_GuestWindow.UpdatePos();

                            m_UnitWindow.SetBasePos(new Vector2(-GetViewSize().x * (1.0f - t), 0.0f));
                            m_UnitWindow.UpdatePos();
                            break;
                    }

                    // Both windows still get input updates during the slide.
                    m_GuestWindow.Update(m_GameSceneManager.GetInputState(), m_GameSceneManager);
                    m_UnitWindow.Update(m_GameSceneManager.GetInputState());
                }
            }





            /// <summary>
            /// 楽曲情報を更新します。
            /// </summary>
            private void UpdateMusicInfo()
            {
                // The panel is redrawn only when the selected jacket changes.
                int iCurrentIndex = m_CDJacketSelecter.GetCurrentIndex();

                if (m_SelectMusicIndex == iCurrentIndex)
                {
                    return;
                }

                // Out-of-range indexes, including -1 from an empty list, leave the panel as it is.
                if (iCurrentIndex < 0 || iCurrentIndex >= m_BaseMusicIDList.Length)
                {
                    return;
                }

                // Hard selected on a song without hard switches to normal and returns before the
                // index is stored, so the next call redraws fully.
                if (m_Model.difficultyLevel.Equals(Difficulty.hard) && IsShowHard() == false)
                {
                    SetDifficultyLevel(Difficulty.normal);
                    return;
                }

                BaseMusicIDList.BaseMusicID baseMusicID = m_BaseMusicIDList[iCurrentIndex];


                m_SongTitleText.SetText(baseMusicID.m_res.m_name, 0.0f, true);//楽曲名のセット

                // Also reads the current selection and difficulty to set the level and LP.
                UpdateLiveLevel();

                // Score and combo rank names for easy and normal come from the song's user score.
                m_EasyDifficultyStatusView.SetStatus(GameData.inst.m_baseMusicRankList.getRankName(baseMusicID.m_userScore.getScoreRankID(GameStatus.Difficulty.easy)), GameData.inst.m_baseMusicRankList.getRankName(baseMusicID.m_userScore.getComboRankID(GameStatus.Difficulty.easy)));
                m_NormalDifficultyStatusView.SetStatus(GameData.inst.m_baseMusicRankList.getRankName(baseMusicID.m_userScore.getScoreRankID(GameStatus.Difficulty.normal)), GameData.inst.m_baseMusicRankList.getRankName(baseMusicID.m_userScore.getComboRankID(GameStatus.Difficulty.normal)));




                //ハード難易度 アクティブ制御
                {
                    // The hard button and its rank view are shown and made tappable together only
                    // when the song has hard enabled.
                    bool isHardShow = IsShowHard();
                    m_HardButton.ColliderControl(isHardShow);
                    m_HardButton.ActiveControl(isHardShow);
                    m_HardDifficultyStatusView.ActiveControl(isHardShow);
                    m_HardDifficultyStatusView.SetStatus(GameData.inst.m_baseMusicRankList.getRankName(baseMusicID.m_userScore.getScoreRankID(GameStatus.Difficulty.hard)), GameData.inst.m_baseMusicRankList.getRankName(baseMusicID.m_userScore.getComboRankID(GameStatus.Difficulty.hard)));
                }



                //鑑賞モード用ボタンのアクティブ制御
                {
                    // The watch button is shown only if the user music list allows the viewing
                    // mode for this song.
                    bool isWatchButtonShow = IsShowWatchButton();
                    m_WatchButton.ActiveControl(isWatchButtonShow);
                    m_WatchButton.ColliderControl(isWatchButtonShow);
                }


                // Stored last, so any early return above makes the next call try again.
                m_SelectMusicIndex = iCurrentIndex;

            }


            /// <summary>
            /// レベルを更新します。
            /// </summary>
            private void UpdateLiveLevel()
            {
                //選曲情報更新
                int iCurrentIndex = m_CDJacketSelecter.GetCurrentIndex();

                // Ignores an out-of-range selection, like UpdateMusicInfo.
                if (iCurrentIndex < 0 || iCurrentIndex >= m_BaseMusicIDList.Length)
                {
                    return;
                }

                BaseMusicIDList.BaseMusicID baseMusicID = m_BaseMusicIDList[iCurrentIndex];

                // The difficulty's enum value indexes the song's mode array.
                int index = (int)m_Model.difficultyLevel;
                GameStatus.BaseMusicInfoList.BaseMusicInfo.Mode mode = baseMusicID.m_info.m_mode[index];


                //ライブレベルの値をセット
                int iLevel = mode.m_lv;
                m_LiveLevelNumber.SetNumber(iLevel);


                //ライブレベル、星と星小の制御
                {
                    // Large stars are level / 10, clamped to the pool size, and small stars are
                    // level % 10, placed after them; e.g. level 23 puts large stars at x 205 and
                    // 227.4, then small ones at 249.8, 263.4 and 277.0.
                    int iLevelStarCount = Mathf.Clamp(iLevel / 10, 0, m_LiveLevelStar.GetNumof());
                    int iLevelMinStarCount = iLevel % 10;

                    Vector2 vPos = new Vector2(205.0f, 809.0f);
                    //星のアクティブ制御
                    {
                        for (int i = 0; i < iLevelStarCount; i++)
                        {
                            m_LiveLevelStar[i].SetPos(vPos);
                            m_LiveLevelStar[i].SetShow(true);
                            vPos.x += 22.4f;
                        }

                        // Stars left over from a higher level are hidden.
                        for (int i = iLevelStarCount; i < m_LiveLevelStar.GetNumof(); i++)
                        {
                            m_LiveLevelStar[i].SetShow(false);
                        }
                    }


                    //星小のアクティブ制御
                    {
                        for (int i = 0; i < iLevelMinStarCount; i++)
                        {
                            m_LiveLevelStarMin[i].SetPos(vPos);
                            m_LiveLevelStarMin[i].SetShow(true);
                            vPos.x += 13.6f;
                        }

                        for (int i = iLevelMinStarCount; i < m_LiveLevelStarMin.GetNumof(); i++)
                        {
                            m_LiveLevelStarMin[i].SetShow(false);
                        }
                    }
                }

                //使用LPの値をセット
                {
                    // Only mode entries whose m_useItemID is 0 are handled; any other value
                    // throws.
                    if (mode.m_useItemID != 0)
                    {
                        throw new System.Exception("ToDo:消費アイテムの処理は未作成です。");
                    }

                    // The LP shown is the mode's item count.
                    int iUsedLP = mode.m_useItemNum;

                    m_UsedLPNumber.SetNumber(iUsedLP);

                }
            }



            /// <summary>
            /// エラーポップアップウインドウを開きます。
            /// </summary>
            /// <param name="ErrorMessage"></param>
            private void OpenErrorPopupWindow(string ErrorMessage)
            {
                // Closing first removes any open popup; closing turns colliders on, so they are
                // turned off again below with only the popup left tappable.
                CloseErrorPopupWindow();

                m_ErrorPopupWindow = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "エラー", ErrorMessage, GetGameObjectFactory(), CPopupMode.OK, "ＯＫ", string.Empty, true);

                ColliderControlMain(false);
                m_GameSceneManager.ColliderControlUISet(false);

                m_ErrorPopupWindow.ColliderControl(true);

            }

            /// <summary>
            /// エラーポップアップウインドウの制御を行います。
            /// </summary>
            private void DoErrorPopupWindow()
            {
                // Does nothing with no popup; OK plays the back sound and closes it.
                if (m_ErrorPopupWindow == null)
                {
                    return;
                }

                m_ErrorPopupWindow.Update(m_GameSceneManager.GetInputState());

                if (m_ErrorPopupWindow.IsTappedOKButton())
                {
                    PlaySE(SystemSoundID.SE_Back);
                    CloseErrorPopupWindow();
                    return;
                }
            }

            /// <summary>
            /// エラーポップアップウインドウを閉じます。
            /// </summary>
            private void CloseErrorPopupWindow()
            {
                // Colliders are turned on even when no popup was open.
                if (m_ErrorPopupWindow != null)
                {
                    m_ErrorPopupWindow.Dispose();
                    m_ErrorPopupWindow = null;
                }

                ColliderControlMain(true);
                m_GameSceneManager.ColliderControlUISet(true);
            }


            /// <summary>
            /// 楽曲リストを変更します。
            /// </summary>
            /// <param name="deliveryType"></param>
            private void ChangeMusicList(GameStatus.MusicDeliveryType deliveryType)
            {
                // The old selector is disposed and a new one built for the new list, keeping the
                // current selected song ID.
                m_BaseMusicIDList = GameStatus.BaseMusicIDList.getMusicList(deliveryType);//変更処理
                if (m_CDJacketSelecter != null)
                {
                    m_CDJacketSelecter.Dispose();
                    m_CDJacketSelecter = null;
                }
                m_CDJacketSelecter = new CCDJacketSelecter(m_BaseMusicIDList, 90, GetGameObjectFactory(), m_Model.selectedMusicID);
                m_CDJacketSelecter.OnUpdateMusicID += (uint currentMusicID) =>
                {
                    // Each selection change is written back to the model's selected song ID.
                    m_Model.selectedMusicID = currentMusicID;
                };
                m_CDJacketSelecter.ColliderControl(true);

                //状態の反映
                m_DefaultButton.SetOn(deliveryType == GameStatus.MusicDeliveryType.Default);
                // The special and event tabs can be null, so only existing ones are updated.
                if (m_SpecialButton != null)
                {
                    m_SpecialButton.SetOn(deliveryType == GameStatus.MusicDeliveryType.Daily);
                }
                if (m_EventButton != null)
                {
                    m_EventButton.SetOn(deliveryType == GameStatus.MusicDeliveryType.Event);
                }

                //楽曲リストタイプを反映する
                m_Model.selectedMusicDeliveryType = deliveryType;

                // -1 makes the next UpdateMusicInfo redraw the panel for the new list.
                m_SelectMusicIndex = -1;
            }

            private bool IsShowHard()
            {
                // Indexes the list with no range check; in this file it is called only after
                // UpdateMusicInfo's range check.
                BaseMusicIDList.BaseMusicID baseMusicID = m_BaseMusicIDList[m_CDJacketSelecter.GetCurrentIndex()];

                return baseMusicID.m_userScore.isEnable(Difficulty.hard);
            }

            private bool IsShowWatchButton()
            {
                BaseMusicIDList.BaseMusicID baseMusicID = m_BaseMusicIDList[m_CDJacketSelecter.GetCurrentIndex()];

                // Visibility is decided by the user music list from the song's resource record.
                return GameData.inst.m_userMusicList.isShowMode(baseMusicID.m_res);
            }
        }
    }
}
