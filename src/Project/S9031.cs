/*
 * Shows one login bonus from GameData.inst.loginBonus2, picked by index, and steps the player
 * through it with taps. The constructor selects the bonus. Initialize builds the background,
 * title, character, message balloon, the bonus sheet and an optional second sheet for notice
 * items. Update drives loading and, while the scene is active and collidable, calls Event. Event
 * runs the timed sheet scroll and passes taps to DoTap, which moves m_LocalState from START
 * through GET (plus SCROLL on the last item) to NEXT. At NEXT a tap either opens a new instance of
 * this scene for the following index or, after the last bonus, moves to S1101.
 */
using System;
using UnityEngine;
using Canvas = Project.Unity.Scene.Canvas;

namespace Project
{
    /// <summary>
    /// ログインボーナス画面.
    /// </summary>
    public partial class Scene
    {
        public class S9031 : CGameScene
        {
            /// <summary>
            /// ローカルステイト
            /// </summary>
            private enum ELocalState
            {
                START,              //!< ステージ演出開始
                GET,                //!< ステージ演出獲得
                /// <summary>
                /// Entered only from GET when the current item is the last of m_item; DoTap has no
                /// case for it, so taps during the scroll can only skip unfinished balloon text.
                /// </summary>
                SCROLL,             //!< ステージ演出スクロール
                NEXT,               //!< 次のステージボーナスへ
            }

            /// <summary>
            /// ログインボーナス
            /// </summary>
            private GameStatus.UserLoginBonusList.UserLoginBonus m_LoginBonus = null;
            /// <summary>
            /// Position of m_LoginBonus in GameData.inst.loginBonus2; in the NEXT state DoTap
            /// compares index + 1 with that array's length to decide whether another bonus scene
            /// follows.
            /// </summary>
            private int m_LoginBonusIndex = 0;

            /// <summary>
            /// ローカルステイト
            /// </summary>
            private ELocalState m_LocalState = ELocalState.START;

            /// <summary>
            /// Set in the constructor only when the bonus is an event and eventBGName is non-null;
            /// Initialize then loads that background and creates no event character.
            /// </summary>
            private bool m_isEventBackground = false;
            private CBGSprite m_Background = null;
            private CSprite m_Title = null;
            /// <summary>
            /// Parent positions for the current and next sheet; during SCROLL, Event moves the
            /// current one up off screen and the next one from one view height below up to zero.
            /// </summary>
            private CSpriteBasePos m_BonusSheetBasePos = null;
            private CSpriteBasePos m_BonusSheetNextBasePos = null;
            private CLoginBonusSheet m_BonusSheet = null;
            /// <summary>
            /// Built with its flag argument set to true and created only when
            /// m_LoginBonus.m_noticeItem is non-null, so it can stay null for the whole scene.
            /// </summary>
            private CLoginBonusSheet m_BonusSheetNext = null;
            /// <summary>
            /// Seconds spent in SCROLL; DoTap sets it to zero on entry and Event adds
            /// Time.deltaTime each frame until it reaches one second.
            /// </summary>
            private float m_BonusSheetScrollTime = 0f;
            private CAsyncSprite m_Character = null;
            private CMessageBalloon m_MessageBalloon = null;
            private CSprite m_CommentBase = null;
            private CTextSprite m_CommentText = null;
            private CTapSprite m_ScreenTapSprite = null;

            //.........................................................
            /// <summary>
            /// コンストラクタ.
            /// </summary>
            /// <param name="index">ログインボーナスレベル</param>
            public S9031(CGameSceneManager GameSceneManager, int index) : base(GameSceneManager, null, null)
            {
                // Indexes loginBonus2 directly, so index must lie within that array; DoTap passes
                // index + 1 only after checking it against the array length.
                m_LoginBonus = GameData.inst.loginBonus2[index];
                m_LoginBonusIndex = index;
                m_LocalState = ELocalState.START;
                m_Background = null;
                m_Title = null;
                m_BonusSheet = null;
                m_BonusSheetNext = null;
                m_Character = null;
                m_MessageBalloon = null;
                m_CommentBase = null;
                m_CommentText = null;
                m_ScreenTapSprite = null;
                m_BonusSheetScrollTime = 0f;
                m_isEventBackground = false;
                // An event bonus without a background name keeps the flag false, and Initialize
                // falls back to the office background with a character.
                if (m_LoginBonus.isEvent && m_LoginBonus.eventBGName != null)
                {
                    m_isEventBackground = true;
                }
            }

            /// <summary>
            /// 活性状態が変化した時に呼ばれる.
            /// </summary>
            /// <param name="InputActive">true/active</param>
            public override void onActiveControl(bool InputActive)
            {
                // Each part receives the scene's m_Active field, not the InputActive parameter.
                // The null checks cover parts Initialize may skip, such as the title for event
                // bonuses or the next sheet when there are no notice items.
                if (m_Background != null)
                {
                    m_Background.ActiveControl(m_Active);
                }
                if (m_Title != null)
                {
                    m_Title.ActiveControl(m_Active);
                }
                if (m_BonusSheet != null)
                {
                    m_BonusSheet.ActiveControl(m_Active);
                }
                if (m_BonusSheetNext != null)
                {
                    m_BonusSheetNext.ActiveControl(m_Active);
                }
                if (m_Character != null)
                {
                    m_Character.ActiveControl(m_Active);
                }
                if (m_MessageBalloon != null)
                {
                    m_MessageBalloon.ActiveControl(m_Active);
                }
                if (m_CommentBase != null)
                {
                    m_CommentBase.ActiveControl(m_Active);
                }
                if (m_CommentText != null)
                {
                    m_CommentText.ActiveControl(m_Active);
                }
                if (m_ScreenTapSprite != null)
                {
                    m_ScreenTapSprite.ActiveControl(m_Active);
                }
            }

            /// <summary>
            /// コリジョン状態が変化した時に呼ばれる.
            /// </summary>
            /// <param name="InputCollider">true/collider</param>
            public override void onColliderControl(bool InputCollider)
            {
                if (m_ScreenTapSprite != null)
                {
                    // Only the full-screen tap sprite takes collision, because all input here
                    // comes through its tap check in Event.
                    m_ScreenTapSprite.ColliderControl(m_Collider);
                }
            }

            /// <summary>
            /// 破棄する.
            /// </summary>
            public override void Dispose()
            {
                // Each part is disposed and its field set to null, so a second Dispose call skips
                // it; only the background's Dispose takes an argument, passed as null.
                if (m_Background != null)
                {
                    m_Background.Dispose(null);
                    m_Background = null;
                }
                if (m_Title != null)
                {
                    m_Title.Dispose();
                    m_Title = null;
                }
                if (m_BonusSheet != null)
                {
                    m_BonusSheet.Dispose();
                    m_BonusSheet = null;
                }
                if (m_BonusSheetNext != null)
                {
                    m_BonusSheetNext.Dispose();
                    m_BonusSheetNext = null;
                }
                if (m_Character != null)
                {
                    m_Character.Dispose();
                    m_Character = null;
                }
                if (m_MessageBalloon != null)
                {
                    m_MessageBalloon.Dispose();
                    m_MessageBalloon = null;
                }
                if (m_CommentBase != null)
                {
                    m_CommentBase.Dispose();
                    m_CommentBase = null;
                }
                if (m_CommentText != null)
                {
                    m_CommentText.Dispose();
                    m_CommentText = null;
                }
                if (m_ScreenTapSprite != null)
                {
                    m_ScreenTapSprite.Dispose();
                    m_ScreenTapSprite = null;
                }
            }

            /// <summary>
            /// 初期化する.
            /// </summary>
            public override void Initialize()
            {
                PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

                // Background
                if (m_LoginBonus.isEvent)
                {
                    // Event bonuses split on m_isEventBackground. With an event image, no
                    // character is made. Otherwise the office background gets a character on the
                    // left at x 400; the regular-bonus character is placed later on the right at x
                    // 1542.
                    if (m_isEventBackground)
                    {
                        m_Background = new CBGSprite(m_LoginBonus.eventBGName, 0, GetGameObjectFactory());
                    }
                    else
                    {
                        m_Background = new CBGSprite("BG_003Office2", 0, GetGameObjectFactory());
                        m_Character = new CAsyncSprite("Character", "ui_character" + 10.ToString(), AssetPath.Type.UICharacter, Canvas.Layer1, Anchor.TopLeft, new Vector2(400, 700), 1, GetGameObjectFactory());
                        m_Character.SetLocalScale(1.5f);
                    }
                }
                else
                {
                    m_Background = new CBGSprite("BG_002Aisle", 0, GetGameObjectFactory());
                }

                // Title
                if (!m_LoginBonus.isEvent)
                {
                    // Only regular bonuses get the title image; event bonuses leave m_Title null.
                    m_Title = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S1000, "loginbonus_img_h1"), "Title", Canvas.Layer1, Anchor.TopLeft, new Vector2(712, 82), 1);
                }

                // BonusSheet
                m_BonusSheetBasePos = new CSpriteBasePos();
                // Event bonuses anchor both sheets to m_BasePos and regular ones to m_LeftBasePos.
                m_BonusSheetBasePos.SetParent(m_LoginBonus.isEvent ? m_BasePos : m_LeftBasePos);
                m_BonusSheetNextBasePos = new CSpriteBasePos();
                m_BonusSheetNextBasePos.SetParent(m_LoginBonus.isEvent ? m_BasePos : m_LeftBasePos);
                // The next sheet starts one view height below the current one; with a view height
                // of 1080 it sits at y 1080 until the scroll brings it to 0.
                m_BonusSheetNextBasePos.Set(new Vector2(0f, GetViewSize().y));
                m_BonusSheet = new CLoginBonusSheet(GetGameObjectFactory(), m_LoginBonus, false, m_BonusSheetBasePos, m_BaseZ);
                // With no notice items, DoTap's START case sends the last item straight to NEXT,
                // so SCROLL never runs while this sheet is null.
                if (m_LoginBonus.m_noticeItem != null)
                {
                    m_BonusSheetNext = new CLoginBonusSheet(GetGameObjectFactory(), m_LoginBonus, true, m_BonusSheetNextBasePos, m_BaseZ);
                }

                // Character
                if (!m_LoginBonus.isEvent)
                {
                    m_Character = new CAsyncSprite("Character", "ui_character" + 10.ToString(), AssetPath.Type.UICharacter, Canvas.Layer1, Anchor.TopLeft, new Vector2(1542, 700), 1, GetGameObjectFactory());
                    m_Character.SetLocalScale(1.5f);
                }

                // MessageBalloon
                Vector2 Add = new Vector2( m_LoginBonus.isEvent ? (-1124f) : 0f, 0f);
                // For event bonuses the Add offset shifts the balloon 1124 units left: the frame
                // moves from (1526, 720) to (402, 720) and the text from (1213, 695) to (89, 695).
                m_MessageBalloon = new CMessageBalloon(false, 28, new Vector2(640, 180), GetGameObjectFactory());
                m_MessageBalloon.SetFramePos(new Vector2(1526, 720) + Add);
                m_MessageBalloon.SetTextPos(new Vector2(1213, 695) + Add);
                m_MessageBalloon.SetShow(true);
                if (m_LoginBonus.isEvent)
                {
                    m_MessageBalloon.SetText(m_LoginBonus.message01);
                }
                else
                {
                    // Regular bonuses prefer the text of the system sound entry that getScene
                    // returns for LoginBonus and also play it; message01 is used when no entry
                    // exists.
                    GameStatus.BaseSystemSound SystemMessage = GameData.inst.m_systemSoundList.getScene(10u, GameStatus.SystemSoundType.LoginBonus);
                    if (SystemMessage == null)
                    {
                        m_MessageBalloon.SetText(m_LoginBonus.message01);
                    }
                    else
                    {
                        m_MessageBalloon.SetText(SystemMessage.m_message);
                        SystemMessage.play(true);
                    }
                }

                // CommentBase
                m_CommentBase = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S0000, "loginbonus_img_messagebase"), "CommentBase", Canvas.Layer1, Anchor.TopLeft, new Vector2(974, 960), 2);
                // Stretches the frame as a 9-slice to width 1323 and keeps its own height.
                m_CommentBase.Set9Slice(new Vector2(1323f, m_CommentBase.GetSize().y));
                // The comment frame and its text both stay hidden until the first tap in START
                // shows them.
                m_CommentBase.SetShow(false);

                // CommentText
                m_CommentText = GetGameObjectFactory().CreateTextSprite("CommentText", new Vector2(974, 960), 3, 45, new Vector2(1300, 60));
                m_CommentText.SetTextAlignment(TextAnchor.MiddleCenter, true);
                // Names the item at m_nowItemIndex, followed by a fixed sentence saying it was
                // sent to the present box; this text is built once here and later states do not
                // change it.
                m_CommentText.SetText(m_LoginBonus.m_item[m_LoginBonus.m_nowItemIndex].getName(GameStatus.ItemNameType.NumSet_Type1) + "がプレゼントボックスに送られました。", 0.0f, true);
                m_CommentText.SetShow(false);

                // ScreenTapSprite
                m_ScreenTapSprite = new CTapSprite(GetViewSize(), Anchor.MiddleCenter, 4, GetGameObjectFactory(), null, null, null, null );

                // SpriteObserver
                if (m_Background != null)
                {
                    // Only the background, title, character, comment parts and tap sprite join the
                    // sprite observer. The two bonus sheets are moved by their own UpdatePos calls
                    // in this scene's UpdatePos, and the balloon runs through its own Event call.
                    m_Background.SetSpriteObserver(m_SpriteObserver);
                }
                if (m_Title != null)
                {
                    m_SpriteObserver.Add(m_Title);
                }
                if (m_Character != null)
                {
                    m_SpriteObserver.Add(m_Character);
                }
                m_SpriteObserver.Add(m_CommentBase);
                m_SpriteObserver.Add(m_CommentText);
                m_ScreenTapSprite.SetSpriteObserver(m_SpriteObserver);
            }

            /// <summary>
            /// ロード中か？
            /// </summary>
            /// <returns>true/ロード中</returns>
            public override bool IsLoading()
            {
                // Only the background and the character are checked for loading; either may be
                // null, depending on the kind of bonus.
                if (m_Background != null && m_Background.IsLoading())
                {
                    return true;
                }
                if (m_Character != null && m_Character.IsLoading())
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// 更新する.
            /// </summary>
            public override void Update()
            {
                if (m_Background != null)
                {
                    // Loading advances every frame whether or not the scene is active, while input
                    // waits for both m_Active and m_Collider.
                    m_Background.UpdateLoading();
                }
                if (m_Character != null)
                {
                    m_Character.UpdateLoading();
                }

                if (m_Active && m_Collider)
                {
                    Event();
                }
            }

            /// <summary>
            /// 座標を更新する.
            /// </summary>
            public override void UpdatePos()
            {
                // The sheets are outside the sprite observer, so they are repositioned here after
                // the base update for any base-position change to reach them.
                base.UpdatePos();
                if (m_BonusSheet != null)
                {
                    m_BonusSheet.UpdatePos();
                }
                if (m_BonusSheetNext != null)
                {
                    m_BonusSheetNext.UpdatePos();
                }
            }

            /// <summary>
            /// 更新する.
            /// </summary>
            private void Event()
            {
                if (m_LocalState == ELocalState.SCROLL)
                {
                    // Uses the first notice item's name when the current item is the last one,
                    // otherwise the following item's name. SCROLL is only entered on the last
                    // item, so the notice branch is the one used here.
                    String NextItemName = (m_LoginBonus.m_nowItemIndex + 1 >= m_LoginBonus.m_item.Length ? m_LoginBonus.m_noticeItem[0].getName(GameStatus.ItemNameType.NumSet_Type1) : m_LoginBonus.m_item[m_LoginBonus.m_nowItemIndex + 1].getName(GameStatus.ItemNameType.NumSet_Type1));
                    m_BonusSheetScrollTime += Time.deltaTime; 
                    // After one second the sheets snap to their final places: the current one a
                    // full view height up, the next one at the origin. The balloon then announces
                    // the next item and the state moves to NEXT.
                    if (m_BonusSheetScrollTime >= 1f)
                    {
                        m_BonusSheetBasePos.Set(new Vector2(0, -GetViewSize().y));
                        m_BonusSheetNextBasePos.Set(new Vector2(0, 0));
                        m_MessageBalloon.SetShow(true);
                        GameStatus.BaseSystemSound SystemMessage = GameData.inst.m_systemSoundList.getScene(10u, GameStatus.SystemSoundType.NextLoginBonus);
                        // With no matching system sound entry, the balloon shows a built-in
                        // sentence naming the next item; with one, its text is shown and its sound
                        // played.
                        if (SystemMessage == null)
                        {
                            m_MessageBalloon.SetText("次は" + NextItemName + "をプレゼントしますね！");
                        }
                        else
                        {
                            m_MessageBalloon.SetText(SystemMessage.m_message);
                            SystemMessage.play(true);
                        }
                        m_LocalState = ELocalState.NEXT;
                    }
                    else
                    {
                        // Linear over one second: at 0.25 s with a view height of 1080, the
                        // current sheet sits at y -270 and the next one at y 810.
                        float Rate = m_BonusSheetScrollTime / 1f;
                        m_BonusSheetBasePos.Set(new Vector2(0, -GetViewSize().y * Rate));
                        m_BonusSheetNextBasePos.Set(new Vector2(0, GetViewSize().y * (1f - Rate)));
                    }
                    // Called on every SCROLL frame, because the sheets are outside the sprite
                    // observer and would otherwise not move.
                    UpdatePos();
                }

                // Taps are read in every state, including during the scroll.
                if (m_ScreenTapSprite.IsTapped())
                {
                    DoTap();
                }
                // The balloon's own Event runs every frame, after the tap is handled, so its text
                // display keeps advancing.
                m_MessageBalloon.Event();
            }


            /// <summary>
            /// タップ処理.
            /// </summary>
            private void DoTap()
            {
                // 台詞が流れきってなければスキップ
                if (!m_MessageBalloon.IsEndShowText())
                {
                    // A tap while the balloon is still printing only completes the text; the state
                    // advances on a later tap.
                    m_MessageBalloon.SkipText();
                    return;
                }

                switch (m_LocalState)
                {
                case ELocalState.START:
                    // START shows the target mark on the sheet and the comment naming the item,
                    // and hides the balloon.
                    m_BonusSheet.SetTargetMarkShow(true);
                    m_CommentBase.SetShow(true);
                    m_CommentText.SetShow(true);
                    m_MessageBalloon.SetShow(false);
                    // 最終日なら次へ
                    if (m_LoginBonus.m_nowItemIndex == m_LoginBonus.m_item.Length - 1 && m_LoginBonus.m_noticeItem == null)
                    {
                        // On the last item with no notice items, GET is skipped. For a 7-item
                        // bonus at index 6 with m_noticeItem null, the next tap goes straight to
                        // NEXT.
                        m_LocalState = ELocalState.NEXT;
                    }
                    else
                    {
                        // Every other case goes through GET, including the last item when notice
                        // items exist.
                        m_LocalState = ELocalState.GET;
                    }
                    break;

                case ELocalState.GET:
                    int StageIndex = m_LoginBonus.m_nowItemIndex;
                    int StageEnd = m_LoginBonus.m_item.Length;
                    // On the last item the get mark is set and the sheet scrolls away to reveal
                    // the notice sheet. Otherwise the next mark shows at once and the balloon
                    // names the following item.
                    if (StageIndex == StageEnd - 1)
                    {
                        m_BonusSheet.SetTargetMarkShow(false);
                        m_BonusSheet.SetGetMarkShow(StageIndex, true);
                        m_CommentBase.SetShow(false);
                        m_CommentText.SetShow(false);
                        // Reset so the one-second scroll in Event starts from zero.
                        m_BonusSheetScrollTime = 0f;
                        m_LocalState = ELocalState.SCROLL;
                    }
                    else
                    {
                        // The current index is below the last one here, so the name is taken from
                        // item m_nowItemIndex + 1.
                        String NextItemName = (m_LoginBonus.m_nowItemIndex + 1 >= m_LoginBonus.m_item.Length ? m_LoginBonus.m_noticeItem[0].getName(GameStatus.ItemNameType.NumSet_Type1) : m_LoginBonus.m_item[m_LoginBonus.m_nowItemIndex + 1].getName(GameStatus.ItemNameType.NumSet_Type1));
                        m_BonusSheet.SetTargetMarkShow(false);
                        m_BonusSheet.SetGetMarkShow(StageIndex, true);
                        m_BonusSheet.SetNextMarkShow(true);
                        m_CommentBase.SetShow(false);
                        m_CommentText.SetShow(false);
                        m_MessageBalloon.SetShow(true);
                        m_MessageBalloon.SetText("次は" + NextItemName + "をプレゼントしますね！");
                        m_LocalState = ELocalState.NEXT;
                    }
                    break;

                case ELocalState.NEXT:
                    // With three entries in loginBonus2, indexes 0 and 1 open a fresh copy of this
                    // scene for the next bonus, and index 2 leads to S1101.
                    if (m_LoginBonusIndex + 1 < GameData.inst.loginBonus2.Length)
                    {
                        m_GameSceneManager.BeginTransition(new Scene.S9031(m_GameSceneManager, m_LoginBonusIndex + 1), ESceneTransitionType.FADEOUTIN);
                    }
                    else
                    {
                        // The balloon is hidden only on the way to S1101; the chained transition
                        // above leaves it as it is.
                        m_MessageBalloon.SetShow(false);
                        m_GameSceneManager.BeginTransition(new Scene.S1101(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
                    }
                    break;
                }
            }
        }
    }
}
