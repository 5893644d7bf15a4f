/*
 * Two screens in the friend feature. S4011 shows one user's profile (card, levels, name, last
 * login and comment) with two action buttons chosen from the friendship state. Its Event method
 * hands input to whichever modal is open (friend request, comment save, completion popup, comment
 * editor, confirmation popup) before it checks the screen's own buttons. S4021 pages through the
 * friends of one view type: a swipe builds up a scroll offset, and release either changes page or
 * springs back, then eases the list to the page position. Tapping a row opens S4011 with the
 * current page index, so its back button can return to the same page.
 */
using UnityEngine;

namespace Project
{
	public partial class Scene : MonoBehaviour 
	{
		public partial class S4011 : CGameScene
		{
			/// <summary>
			/// Each value picks a button graphic in GetButtonCGName, a confirmation text in
			/// DoButtonFunction and a request type in DoPopupFunction.
			/// </summary>
			enum EButtonFunctionType
			{
				SENDCOMMENT,
				REQUESTAPPLY,
				BAN,
				REQUESTCANCEL,
				REQUESTREFUSAL,
				REQUEST
			}

			/// <summary>
			/// Each owned sprite or window is disposed and its field nulled. A second call
			/// therefore does nothing, and the null checks elsewhere still hold.
			/// </summary>
			public override void Dispose()
			{
				if (m_PopupWindowForSendComment != null)
				{
					m_PopupWindowForSendComment.Dispose();
					m_PopupWindowForSendComment = null;
				}
				if (m_SaveStatusAndErrorPopup != null)
				{
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
				}
				if (m_BackButton != null)
				{
					m_BackButton.Dispose();
					m_BackButton = null;
				}
				if (m_Card != null)
				{
					m_Card.Dispose();
					m_Card = null;
				}
				if (m_CardLevel != null)
				{
					m_CardLevel.Dispose();
					m_CardLevel = null;
				}
				if (m_CardLevelNumber != null)
				{
					m_CardLevelNumber.Dispose();
					m_CardLevelNumber = null;
				}
				if (m_Base != null)
				{
					m_Base.Dispose();
					m_Base = null;
				}
				if (m_Level != null)
				{
					m_Level.Dispose();
					m_Level = null;
				}
				if (m_LevelNumber != null)
				{
					m_LevelNumber.Dispose();
					m_LevelNumber = null;
				}
				if (m_Name != null)
				{
					m_Name.Dispose();
					m_Name = null;
				}
				if (m_LastLogin != null)
				{
					m_LastLogin.Dispose();
					m_LastLogin = null;
				}
				if (m_LastLoginBase != null)
				{
					m_LastLoginBase.Dispose();
					m_LastLoginBase = null;
				}
				if (m_LastLoginTime != null)
				{
					m_LastLoginTime.Dispose();
					m_LastLoginTime = null;
				}
				if (m_CommentBase != null)
				{
					m_CommentBase.Dispose();
					m_CommentBase = null;
				}
				if (m_Comment != null)
				{
					m_Comment.Dispose();
					m_Comment = null;
				}
				if (m_LeftButton != null)
				{
					m_LeftButton.Dispose();
					m_LeftButton = null;
				}
				if (m_RightButton != null)
				{
					m_RightButton.Dispose();
					m_RightButton = null;
				}
				if (m_PopupWindow != null)
				{
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
				}
				if (m_SendCommentWindow != null)
				{
					m_SendCommentWindow.Dispose();
					m_SendCommentWindow = null;
				}
			}

			public override void Initialize()
			{
				PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

				this.m_BackButton = CreateUISprite("common_btn_back", "BackButton", new Vector2(1784, 53), 0);
				
				// The card loads asynchronously: IsLoading reports it, and Update drives it
				// through UpdateLoading.
				this.m_Card = new CCardSprite(this.m_UserFriend.m_mainCard, GameStatus.CardImageType.Default, new Vector2(368, 545), 0, 0.8f, null, null, null, base.GetGameObjectFactory());
				
				this.m_CardLevelNumber = base.GetGameObjectFactory().CreateNumberSprite(new Vector2(653, 154), 1, CNumberSprite.ECGType.COMMON_NUM_CARD_LV, Color.white, 3, 0.9f);
				// The number is right-justified at x=653, so its digits grow leftward.
				this.m_CardLevelNumber.SetRightJustified(true);
				this.m_CardLevelNumber.SetNumber(this.m_UserFriend.m_mainCardLv);
				// The level label is placed from the number's left edge, 21 px further left. It
				// then sits beside the digits whatever their count.
				this.m_CardLevel = CreateUISprite("common_num_card_lv", "CardLevel", this.m_CardLevelNumber.GetLeftPos() + new Vector2(-21f, 7f), 1);

				this.m_Base = CreateUISprite("common_img_flame3_base", "Base", new Vector2(1303, 462), 0);
				// Nine-slicing stretches the frame to 940x630 without scaling its corners.
				this.m_Base.Set9Slice(new Vector2(940, 630));
				
				this.m_Level = CreateUISprite("common_img_lv_w", "Level", new Vector2(887f, 197f), 1);
				this.m_LevelNumber = base.GetGameObjectFactory().CreateNumberSprite(new Vector2(910, 186), 1, CNumberSprite.ECGType.COMMON_NUM, Color.white, 3, 0.9f);
				this.m_LevelNumber.SetLeftJustified(true);
				this.m_LevelNumber.SetNumber(this.m_UserFriend.m_lv);
				
				// A pivot of (0, 0.5) anchors the name's left edge at x=1058, so longer names
				// extend to the right.
				this.m_Name = base.GetGameObjectFactory().CreateTextSprite("Name", new Vector2(1058, 190), 1, 0x24, new Vector2(512, 40));
				this.m_Name.SetPivot(new Vector2(0f, 0.5f));				
				// Rich text is off, so markup characters in a user's name are shown as typed.
				this.m_Name.SetUseRichText(false);
				this.m_Name.SetText(this.m_UserFriend.m_name, 0f, true);

				this.m_LastLogin = base.GetGameObjectFactory().CreateTextSprite("LastLogin", new Vector2(1460, 268), 1, 0x1a, new Vector2(512, 40));
				// The component values are fractions of 255, as Unity's Color expects.
				this.m_LastLogin.SetColor(new Color(0f, 0.83137256f, 0.95686275f, 1));
				this.m_LastLogin.SetTextAlignment(TextAnchor.MiddleCenter, true);
				this.m_LastLogin.SetText("最終ログイン", 0f, true);

				this.m_LastLoginBase = CreateUISprite("friend_img_login_base", "LastLoginBase", new Vector2(1620, 268), 1);
				// Draw order 2 puts the time text above its base sprite, which is drawn at order
				// 1.
				this.m_LastLoginTime = base.GetGameObjectFactory().CreateTextSprite("LastLoginTime", new Vector2(1614, 268), 2, 0x1a, new Vector2(512, 40));
				this.m_LastLoginTime.SetColor(Color.black);
				this.m_LastLoginTime.SetTextAlignment(TextAnchor.MiddleCenter, true);
				this.m_LastLoginTime.SetText(this.m_UserFriend.m_lastLoginText, 0f, true);

				this.m_CommentBase = CreateUISprite("common_img_flame", "CommentBase", new Vector2(1303, 462), 1);
				this.m_CommentBase.Set9Slice(new Vector2(850, 310));
				this.m_Comment = base.GetGameObjectFactory().CreateTextSprite("Comment", new Vector2(900, 320), 2, 0x28, new Vector2(800, 250));
				this.m_Comment.SetColor(Color.black);
				this.m_Comment.SetTextAlignment(TextAnchor.UpperLeft, false);
				// A top-left pivot keeps the comment's first line at (900, 320) however many lines
				// follow.
				this.m_Comment.SetPivot(new Vector2(0, 1));
				this.m_Comment.SetText(this.m_UserFriend.m_comment, 0f, true);

				// 自分は無し.
				if (this.m_UserFriend.m_id != GameData.inst.m_userCommon.m_id)
				{
					// When the profile is the player's own, neither button is created and both
					// fields stay null. Every later use of m_LeftButton or m_RightButton checks
					// for null first.
					this.m_LeftButton = CreateUISprite(GetButtonCGName(GetLeftButtonFunctionType()), "LeftButton", new Vector2(1124, 690), 1);
				}
				if (this.m_UserFriend.m_id != GameData.inst.m_userCommon.m_id)
				{
					this.m_RightButton = CreateUISprite(GetButtonCGName(GetRightButtonFunctionType()), "RightButton", new Vector2(1476, 690), 1);
				}
				// Registered sprites are positioned together by SetBase below. The card is a
				// composite, so it registers its own parts through SetSpriteObserver instead.
				m_SpriteObserver.Add(this.m_BackButton);
				this.m_Card.SetSpriteObserver(m_SpriteObserver);
				m_SpriteObserver.Add(this.m_CardLevel);
				m_SpriteObserver.Add(this.m_CardLevelNumber);
				m_SpriteObserver.Add(this.m_Base);
				m_SpriteObserver.Add(this.m_Level);
				m_SpriteObserver.Add(this.m_LevelNumber);
				m_SpriteObserver.Add(this.m_Name);
				m_SpriteObserver.Add(this.m_LastLogin);
				m_SpriteObserver.Add(this.m_LastLoginBase);
				m_SpriteObserver.Add(this.m_LastLoginTime);
				m_SpriteObserver.Add(this.m_CommentBase);
				m_SpriteObserver.Add(this.m_Comment);
				if (this.m_LeftButton != null)
				{
					m_SpriteObserver.Add( this.m_LeftButton );
				}
				if (this.m_RightButton != null)
				{
					m_SpriteObserver.Add( this.m_RightButton );
				}
				m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
				
				m_GameSceneManager.SetNextTitleText(GameStatus.TextID.FriendDetail);
			}

			/// <summary>
			/// Only the card can hold the scene in loading; the other sprites are treated as ready
			/// at once.
			/// </summary>
			public override bool IsLoading()
			{
				if(this.m_Card != null && this.m_Card.IsLoading())
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Loading advances every frame. Input is handled only while the scene is both active
			/// and accepting colliders.
			/// </summary>
			public override void Update()
			{
                if(this.m_Card != null)
                {
                    this.m_Card.UpdateLoading();
                }

				if( m_Active && m_Collider )
				{
					Event();
				}
			}

			/// <summary>
			/// Only one handler runs per frame, and the early returns make the order a priority.
			/// While any request or window exists, the back, left and right buttons are not read.
			/// </summary>
			private void Event()
			{
				if( m_friendRequest != null )
				{
					UpdateFriendRequest();
					return;
				}
				if (m_SaveStatusAndErrorPopup != null)
				{
					UpdateSaveStatus();
					return;
				}
				if (m_PopupWindowForSendComment != null)
				{
					UpdatePopupWindowForSendComment();
					return;
				}
				if (m_SendCommentWindow != null)
				{
					UpdateSendCommentWindow();
					return;
				}
				if (m_PopupWindow != null)
				{
					DoPopupWindow();
					return;
				}
				
				// The destination comes from m_ReturnSceneName, and each case passes back what
				// that scene needs to restore its view: a page index, a scroll position or event
				// state. A name with no case starts no transition.
				if (this.m_BackButton.IsTapped())
				{
					this.PlaySE(GameStatus.SystemSoundID.SE_Back);
					switch (this.m_ReturnSceneName)
					{
						case "S1501"	: this.m_GameSceneManager.BeginTransition(new S1501(this.m_GameSceneManager, this.m_LiveSelectModel), ESceneTransitionType.FADEOUTIN); break;
						case "S4021"	: this.m_GameSceneManager.BeginTransition(new S4021(this.m_GameSceneManager, this.m_BeginPageIndexToReturn), ESceneTransitionType.SLIDEOUTIN); break;
                        case "S4031"	: this.m_GameSceneManager.BeginTransition(new S4031(this.m_GameSceneManager, this.m_ScrollYToReturn), ESceneTransitionType.SLIDEOUTIN); break;
						case "S4022"	: this.m_GameSceneManager.BeginTransition(new S4022(this.m_GameSceneManager, this.m_BeginPageIndexToReturn), ESceneTransitionType.SLIDEOUTIN); break;
						case "S4023"	: this.m_GameSceneManager.BeginTransition(new S4023(this.m_GameSceneManager, this.m_BeginPageIndexToReturn), ESceneTransitionType.SLIDEOUTIN); break;
						case "S4001"	: this.m_GameSceneManager.BeginTransition(new S4001(this.m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN); break;
						case "S8001"  : 
							this.m_GameSceneManager.BeginTransition( new S8001(
								this.m_GameSceneManager, this.m_BaseEvent, this.m_EventStartState, this.m_EventStartRankingMode, this.m_EventBeginScrollY), 
								ESceneTransitionType.SLIDEOUTIN); 
							break;
					}
				}
				if (this.m_LeftButton != null && this.m_LeftButton.IsTapped())
				{	// 送信
					PlayTapSE();
					// GetLeftButtonFunctionType returns SENDCOMMENT in every case, so this path
					// opens the comment editor without a confirmation step.
					DoButtonFunction(GetLeftButtonFunctionType());
				}
				if (this.m_RightButton != null && this.m_RightButton.IsTapped())
				{
					PlayTapSE();
					// For every right-button function except SENDCOMMENT, nothing is sent here. A
					// confirmation popup opens, and DoPopupWindow acts on its OK.
					DoButtonFunction(GetRightButtonFunctionType());
				}
			}

			private void OpenSendCommentWindow()
			{
				// The guard stops a second tap from replacing an open editor.
				if( m_SendCommentWindow != null )
				{
					return;
				}
				m_SendCommentWindow = new CTextEditWindow(100, false, string.Empty,
					"コメント送信", string.Format("「{0}」さんに\n送るメッセージを入力して送信して下さい。", m_UserFriend.m_name),
					false, "common_btn_cancel", "common_btn_send", GetGameObjectFactory());

				// The scene and the shared UI set are locked so that only the editor takes taps.
				// Both are restored on cancel, or after the save result is shown.
				ColliderControlMain(false);
				m_SendCommentWindow.ColliderControl(true);
				m_GameSceneManager.ColliderControlUISet(false);
			}

			private void UpdateSendCommentWindow()
			{
				m_SendCommentWindow.CheckInput(m_GameSceneManager.GetInputState());
				// The send button is re-enabled or disabled each frame from the current text. For
				// example, an empty field or 21 characters greys it out.
				bool SafeText = IsSafeCommentText(m_SendCommentWindow.GetText());
				m_SendCommentWindow.SetEnableRightButton(SafeText);

				if (m_SendCommentWindow.IsTappedLeftButton() || m_SendCommentWindow.IsTappedCloseButton())
				{
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					m_SendCommentWindow.Dispose();
					m_SendCommentWindow = null;
				}
				else if (m_SendCommentWindow.IsTappedRightButton())
				{
					PlayTapSE();
					// The text is read before Dispose because the window is released right after.
					string SendCommentText = m_SendCommentWindow.GetText();
					m_SendCommentWindow.Dispose();
					m_SendCommentWindow = null;
	
					// Input stays locked here. UpdatePopupWindowForSendComment or the CANCEL
					// result of UpdateSaveStatus unlocks it later.
					BeginSaveStatus(m_UserFriend.m_id, SendCommentText);
				}
			}

			private void OpenPopupWindow(string Title, string Description, CPopupMode popupMode = CPopupMode.YES_NO)
			{
				// If a popup is already open, the call is ignored rather than stacking a second
				// window.
				if( m_PopupWindow != null )
				{
					return;
				}
				// Every caller in this class passes only two arguments, so the YES_NO branch is
				// the one taken.
				if (popupMode == CPopupMode.OK)
				{
					m_PopupWindow = new CPopupWindow(
						100, 
						Title, 
						Description,
						GetGameObjectFactory(),popupMode, "ＯＫ",
						"いいえ");
				}
				else
				{
					m_PopupWindow = new CPopupWindow(
						100, 
						Title, 
						Description,
						GetGameObjectFactory(),popupMode, "はい",
						"いいえ");
				}
				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
				m_PopupWindow.ColliderControl(true);
			}

			private void DoPopupWindow()
			{
				m_PopupWindow.Update(m_GameSceneManager.GetInputState());
				if( m_PopupWindow.IsTappedOKButton() ) 
				{
					PlayTapSE();
					// The confirmation popup is only ever opened by a right-button action, so OK
					// replays the right button's function. SENDCOMMENT uses its own window and
					// never reaches here.
					// Input is restored first, then disabled again inside DoPopupFunction while a
					// request runs. The order matters: swapping these calls would leave the screen
					// unlocked during the request.
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					DoPopupFunction(GetRightButtonFunctionType());
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
				}
				else if( m_PopupWindow.IsTappedCancelButton() ) 
				{
					// Cancelling sends nothing and only returns input to the screen.
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					m_PopupWindow.Dispose();
					m_PopupWindow = null;
				}
			}

			private void DoButtonFunction(EButtonFunctionType ButtonFunctionType)
			{
				// Each function other than SENDCOMMENT only opens a confirmation with its own
				// title and message.
				switch (ButtonFunctionType)
				{
				case EButtonFunctionType.SENDCOMMENT:
					OpenSendCommentWindow();
					break;
				case EButtonFunctionType.REQUESTAPPLY:
					OpenPopupWindow("フレンド承認", "相手の申請を承諾します。<br>よろしいですか？");
					break;
				case EButtonFunctionType.BAN:
					OpenPopupWindow("フレンド解消", "フレンドを解消します。<br>よろしいですか？");
					break;
				case EButtonFunctionType.REQUESTCANCEL:
					OpenPopupWindow("申請取り消し", "フレンドへの申し込みを取り消します。<br>よろしいですか？");
					break;
				case EButtonFunctionType.REQUESTREFUSAL:
					OpenPopupWindow("拒否", "相手の申請を拒否します。<br>よろしいですか？");
					break;
				case EButtonFunctionType.REQUEST:
					OpenPopupWindow("フレンド申請", "フレンドに申し込みます。<br>よろしいですか？");
					break;
				}
			}
			private void DoPopupFunction(EButtonFunctionType ButtonFunctionType)
			{
				// Each request is stored in m_friendRequest, and from then on Event routes every
				// frame to UpdateFriendRequest. Input is locked while it runs. SENDCOMMENT starts
				// nothing because comments travel through BeginSaveStatus.
				switch (ButtonFunctionType)
				{
				case EButtonFunctionType.SENDCOMMENT:
					break;
				case EButtonFunctionType.REQUESTAPPLY:
					m_friendRequest = SaveStatus_FriendRequest.SetupInit(m_UserFriend.m_id, SaveStatus_FriendRequest.RequestType.Permit);
					m_friendRequest.Start();
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					break;
				case EButtonFunctionType.BAN:
					m_friendRequest = SaveStatus_FriendRequest.SetupInit(m_UserFriend.m_id, SaveStatus_FriendRequest.RequestType.Break);
					m_friendRequest.Start();
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					break;
				case EButtonFunctionType.REQUESTCANCEL:
				// Cancelling one's own application and refusing another's both send the Reject
				// type.
				case EButtonFunctionType.REQUESTREFUSAL:
					// RequestはRejectしかない
					m_friendRequest = SaveStatus_FriendRequest.SetupInit(m_UserFriend.m_id, SaveStatus_FriendRequest.RequestType.Reject);
					m_friendRequest.Start();
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					break;
				case EButtonFunctionType.REQUEST:
					m_friendRequest = SaveStatus_FriendRequest.SetupInit(m_UserFriend.m_id, SaveStatus_FriendRequest.RequestType.Request);
					m_friendRequest.Start();
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					break;
				}
			}

			private EButtonFunctionType GetLeftButtonFunctionType()
			{
				// Every listed state, and any other value, gives SENDCOMMENT.
				switch (m_UserFriend.m_state)
				{
				case GameStatus.FriendState.Unrelated:
					return EButtonFunctionType.SENDCOMMENT;
				case GameStatus.FriendState.Friend:
					return EButtonFunctionType.SENDCOMMENT;
				case GameStatus.FriendState.Applying:
					return EButtonFunctionType.SENDCOMMENT;
				case GameStatus.FriendState.Pending:
					return EButtonFunctionType.SENDCOMMENT;
				}
				return EButtonFunctionType.SENDCOMMENT;
			}

			private EButtonFunctionType GetRightButtonFunctionType()
			{
				// Unrelated gives REQUEST, Friend gives BAN, Applying gives REQUESTCANCEL and
				// Pending gives REQUESTREFUSAL. Any other state falls back to SENDCOMMENT, which
				// makes the right button a second comment button.
				switch (m_UserFriend.m_state)
				{
				case GameStatus.FriendState.Unrelated:
					return EButtonFunctionType.REQUEST;
				case GameStatus.FriendState.Friend:
					return EButtonFunctionType.BAN;
				case GameStatus.FriendState.Applying:
					return EButtonFunctionType.REQUESTCANCEL;
				case GameStatus.FriendState.Pending:
					return EButtonFunctionType.REQUESTREFUSAL;
				}
				return EButtonFunctionType.SENDCOMMENT;
			}

			private string GetButtonCGName(EButtonFunctionType ButtonFunctionType)
			{
				switch (ButtonFunctionType)
				{
				case EButtonFunctionType.SENDCOMMENT:
					return "friend_btn_send_comment";
				case EButtonFunctionType.REQUESTAPPLY:
					return "friend_btn_request_apply";
				case EButtonFunctionType.BAN:
					return "friend_btn_friendban";
				case EButtonFunctionType.REQUESTCANCEL:
					return "friend_btn_request_cancel";
				case EButtonFunctionType.REQUESTREFUSAL:
					return "friend_btn_request_refusal";
				case EButtonFunctionType.REQUEST:
					return "friend_btn_request";
				}
				// A value with no case yields an empty graphic name.
				return string.Empty;
			}

			private void UpdateFriendRequest()
			{
				// Once an error popup is open, it is driven every frame until DoErrorPopupWindow
				// reports it done. The request is then dropped and input restored, so the user can
				// try again.
				if( IsOpenErrorPopupWindow() )
				{
					if( DoErrorPopupWindow(m_friendRequest) )
					{
						m_friendRequest = null;
						ColliderControlMain(true);
						m_GameSceneManager.ColliderControlUISet(true);
					}
					return;
				}
				// If none of the four flags is set, the request is still running and this frame
				// does nothing.
				if( m_friendRequest.isSuccess )
				{
					// 成功したら戻る
					m_friendRequest = null;
					// On success the scene leaves for S4001 without unlocking input, because the
					// scene is being replaced.
					m_GameSceneManager.BeginTransition(new S4001(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
				}
				else if( m_friendRequest.isError ) 
				{
					// Error, reboot and cancel results are all shown through the same error popup
					// and handled by the branch above.
					OpenErrorPopupWindow(m_friendRequest);
					ColliderControlMain(false);
				}
				else if( m_friendRequest.isReboot ) 
				{
					OpenErrorPopupWindow(m_friendRequest);
					ColliderControlMain(false);
				}
				else if( m_friendRequest.isCancel ) 
				{
					OpenErrorPopupWindow(m_friendRequest);
					ColliderControlMain(false);
				}
			}

			//-------------------------------------------------------------------------
			// ステータス保存.

			private void BeginSaveStatus(long friendID, string CommentText)
			{
				// Any earlier save popup is released first, so only one save is tracked in
				// m_SaveStatusAndErrorPopup.
				CloseSaveStatus();

				// ステータス保存.
				SaveStatus_FriendMessage SaveStatus = SaveStatus_FriendMessage.SetupInit(friendID, CommentText).Start() as SaveStatus_FriendMessage;

				// クラス作成.
				m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_FriendMessage>(SaveStatus, base.GetGameObjectFactory());
			}

			private void UpdateSaveStatus()
			{
				// The popup object runs the save and reports its stage each frame. Only the stages
				// that need the scene to act do anything.
				ESaveStatusAndErrorPopupStatus Status = m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState());
				switch (Status)
				{
				case ESaveStatusAndErrorPopupStatus.UPDATING:
					// 更新中.
					break;
				case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
					// 成功.
					CloseSaveStatus();
					OpenPopupWindowForSendComment();
					break;
				case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
					// ポップアップ開いた.
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					m_SaveStatusAndErrorPopup.ColliderControl(true);
					break;
				case ESaveStatusAndErrorPopupStatus.DOPOPUP:
					// ポップアップ処理中.
					break;
				case ESaveStatusAndErrorPopupStatus.CANCEL:
					// キャンセル.
					// 画面を終了しない.
					m_SaveStatusAndErrorPopup.Dispose();
					// The field must be nulled, or Event would keep routing here and the screen
					// would never take input again.
					m_SaveStatusAndErrorPopup = null;
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					break;
				case ESaveStatusAndErrorPopupStatus.REBOOT:
					// やり直し.
					// タイトルに戻る
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// A reboot result leaves for S1011 with a fade instead of returning to this
					// screen.
					m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
					break;
				}
			}

			private void CloseSaveStatus()
			{
				// The null check makes the call safe to repeat and safe when no save is running.
				if (m_SaveStatusAndErrorPopup == null)
				{ return; }
				m_SaveStatusAndErrorPopup.Dispose();
				m_SaveStatusAndErrorPopup = null;
			}

			private void OpenPopupWindowForSendComment()
			{
				ClosePopupWindowForSendComment();

				string description = "コメントを送信しました。";
				// The system-popup z order draws this window above the scene's own sprites.
				m_PopupWindowForSendComment = new CPopupWindow((int)CGameSceneManager.EZOrder.SYSTEMPOPUP, "コメント送信完了", description, GetGameObjectFactory()
					, CPopupMode.OK, "OK", string.Empty, true);
				m_PopupWindowForSendComment.ColliderControl(true);
			}

			private void UpdatePopupWindowForSendComment()
			{
				m_PopupWindowForSendComment.Update(m_GameSceneManager.GetInputState());

				// Only the OK button is checked; the popup is built in OK mode.
				if (m_PopupWindowForSendComment.IsTappedOKButton())
				{
					ClosePopupWindowForSendComment();
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
				}
			}

			private void ClosePopupWindowForSendComment()
			{
				if (m_PopupWindowForSendComment == null)
				{ return; }
				m_PopupWindowForSendComment.Dispose();
				m_PopupWindowForSendComment = null;
			}

			/// <summary>
			/// The rule is 1 to 20 characters inclusive, counted by string.Length. For example, 0
			/// gives false, 20 gives true and 21 gives false.
			/// </summary>
			private static bool IsSafeCommentText(string Text)
			{
				if (Text.Length < 1)
				{ return false; }
				if (Text.Length > 20)
				{ return false; }
				return true;
			}
		}

		public partial class S4021 : CGameScene
		{
			/// <summary>
			/// This page is shown first at Initialize. S4011 receives it and hands it back when the
			/// user returns.
			/// </summary>
			int m_BeginPageIndex = 0;

			/// <summary>
			/// DEFAULT is idle, and TRANSITION_PAGE means the list is easing toward a page
			/// position.
			/// </summary>
			private enum ELocalState
			{
				DEFAULT,
				TRANSITION_PAGE,
			}

			private ELocalState m_LocalState = ELocalState.DEFAULT;

			private CFriendPageViewList m_PageViewList = null;
			private CTextSprite m_NumofFriend = null;
			private CLRArrow m_LRArrow = null;
			private CInputRect m_InputRect = null;
			/// <summary>
			/// The sum of swipe deltas in the current drag. Zero means no finished drag is waiting
			/// to be handled.
			/// </summary>
			private float m_TotalScrollX = 0.0f;
			
			/// <summary>
			/// These are the start and target scroll of the current settle, the seconds elapsed in
			/// it, and the state to return to when it ends.
			/// </summary>
			private float			m_BeginScrollX				= 0.0f;
			private float			m_EndScrollX				= 0.0f;
			private float			m_LocalTransitionParseTime	= 0.0f;
			private ELocalState		m_NextLocalState			= ELocalState.DEFAULT;	
 
			/// <summary>
			/// The friend data loads through LoadStatus_SceneSetFriend before Initialize. The home
			/// background, menu, title bar and header are requested for this scene.
			/// </summary>
			public S4021(CGameSceneManager GameSceneManager, int BeginPageIndex) : base(GameSceneManager, LoadStatus_SceneSetFriend.SetupInit(true), null)
			{
				m_BeginPageIndex = BeginPageIndex;
				// m_LeftBasePos gets its own position object. The friend-count text uses it
				// instead of m_BasePos.
				m_LeftBasePos = new CSpriteBasePos();
				SetLeftOffsetPos(new Vector2(-GetViewSize().x * 0.25f, 0.0f));
				SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));

				m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.NONE, ESceneTransitionType.SLIDEOUTIN);
				m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
				m_GameSceneManager.GetMemoryUISet().SetNextUseHeader();
			}

			/// <summary>
			/// The scene's m_Active value is forwarded to the list, the count text and the arrows.
			/// </summary>
			public override void onActiveControl(bool InputActive)
			{
				if( m_PageViewList != null )
				{
					m_PageViewList.ActiveControl(m_Active);
				}
				if( m_NumofFriend != null )
				{
					m_NumofFriend.ActiveControl(m_Active);
				}
				if( m_LRArrow != null )
				{
					m_LRArrow.ActiveControl(m_Active);
				}
			}

			public override void onColliderControl(bool InputCollider)
			{
				if( m_PageViewList != null )
				{
					m_PageViewList.ColliderControl(m_Collider);
				}
			}

			public override void Dispose()
			{
				if( m_PageViewList != null )
				{
					m_PageViewList.Dispose();
					m_PageViewList = null;
				}
				if( m_NumofFriend != null )
				{
					m_NumofFriend.Dispose();
					m_NumofFriend = null;
				}
				if( m_LRArrow != null )
				{
					m_LRArrow.Dispose();
					m_LRArrow = null;
				}
			}

			public override void Initialize()
			{
				PlayBGM(GameStatus.SystemSoundID.BGM3_Home);

				// Only friends in the state matching m_ViewType are listed.
				GameStatus.FriendCommonList FriendList = Scene.m_GameData.m_userFriendList.getListOfState( GetFriendState(m_ViewType) );

				// The rect leaves 60 px on each side, running from x=60 to the view width minus
				// 60. It bounds both the list layout and the swipe area below.
				Rect ListTempleteRect = new Rect(60, 0, GetViewSize().x - 120, GetViewSize().y);
				m_PageViewList = new CFriendPageViewList(Vector2.zero, 0, m_BasePos, m_BaseZ, 
						ListTempleteRect, m_ViewType, FriendList,
						GetGameObjectFactory(), GetNumberSpriteFactory(), GetPoolTransform());
				m_PageViewList.SetPage(m_BeginPageIndex);
				m_NumofFriend = GetGameObjectFactory().CreateTextSprite("NumofFriend", new Vector2(200, 955), 0, 40, new Vector2(512, 40));
				m_NumofFriend.SetColor(Color.black);
				m_NumofFriend.SetTextAlignment(TextAnchor.UpperCenter, false);
				m_NumofFriend.SetPivot(new Vector2(0.5f, 0.5f));
				// The count always shows friends in the Friend state against the limit, whichever
				// view type is open.
				m_NumofFriend.SetText(string.Format("フレンド数\n{0} / {1}人", Scene.m_GameData.m_userFriendList.getListOfState( GameStatus.FriendState.Friend ).Length, GameData.inst.m_userCommon.getFriendLimitNum()), 0f, true);
				m_LRArrow = new CLRArrow(new Vector2(23, 537), new Vector2(1894, 537), 4, GetGameObjectFactory(), "common_img_arrow");
				
				m_InputRect = new CInputRect( ListTempleteRect );
				
				m_LRArrow.SetSpriteObserver( m_SpriteObserver );	// m_PageViewListのは親で制御されているので追加しない
				m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);
				// The count text follows m_LeftBasePos instead of the scene base.
				m_NumofFriend.SetBase(m_LeftBasePos, m_BaseZ);
				UpdateShowButton();
				// Both arrays are indexed by (int)m_ViewType, so each needs an entry for every
				// view type.
				m_GameSceneManager.SetNextTitleText(TitleText[(int)m_ViewType]);
				m_GameSceneManager.SetMemoryNextDescriptionText(HelpText[(int)m_ViewType]);

				// The flag update runs after the list has been built from the same state.
				GameData.inst.m_userFriendList.UpdateLocalFlag(GetFriendState(m_ViewType));
			}

			public override bool IsLoading()
			{
				if(this.m_PageViewList != null && this.m_PageViewList.IsLoading())
				{
					return true;
				}
				return false;
			}

			public override void Update()
			{
                if(this.m_PageViewList != null)
                {
                    this.m_PageViewList.UpdateLoading();
                }

				if( m_Active && m_Collider )
				{
					Event();
				}
			}

			/// <summary>
			/// The count text and the page list are not in the sprite observer, so they are
			/// repositioned here.
			/// </summary>
			public override void UpdatePos()
			{
				base.UpdatePos();

				if( m_NumofFriend != null )
				{
					m_NumofFriend.UpdatePos();
				}
				if( m_PageViewList != null )
				{
					m_PageViewList.UpdatePos();
				}
			}

			private void Event()
			{
				if( m_LRArrow != null )
				{
					m_LRArrow.UpdateFrame();
				}
				m_PageViewList.CheckInput(m_GameSceneManager.GetInputState());
				// When UpdateApplyRequest returns true, the rest of this frame is skipped: swipe,
				// settle, back button and row taps.
				if( UpdateApplyRequest() ) return;
				m_InputRect.Check( m_GameSceneManager.GetInputState() );
				UpdateLocalTransition();
				CheckPageSwipe();
				if( m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton() )
				{
					PlaySE(GameStatus.SystemSoundID.SE_Back);
					m_GameSceneManager.BeginTransition(new S4001(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
				}
				GameStatus.FriendCommon Common = null;
				// Common receives the tapped row's friend. GetType().Name gives "S4021", which
				// S4011's back button matches to return here on the current page.
				if( m_PageViewList.IsTappedRightButton( ref Common ) )
				{
					PlayTapSE();
					m_GameSceneManager.BeginTransition(new S4011(m_GameSceneManager, Common, GetType().Name
											, m_PageViewList.GetCurrentPageIndex(), 0),
											ESceneTransitionType.SLIDEOUTIN);
				}
				
			}
			
			//----------------------------------------
			// スワイプ処理.
			private void CheckPageSwipe()
			{
				// While the finger is down, each frame's delta moves the list directly. On release
				// a total of -100 or less goes to the next page and +100 or more to the previous
				// one. For example, -150 turns a page, while +60 keeps the page and only springs
				// back. Either way the list then eases from its current scroll to the page
				// position.
				if(m_InputRect.IsSwiping())
				{					
					float deltaX = m_InputRect.GetSwipeDistance().x;
					m_TotalScrollX	+= deltaX;
                    
					if(m_PageViewList != null)
					{
						m_PageViewList.AddScrollX( deltaX );
						m_PageViewList.UpdatePos();
					}
				}
				else
				{	// スワイプの終了.
					if(m_TotalScrollX != 0.0f)
					{
						if(m_TotalScrollX <= -100.0f)
						{		// 左へ戻る
							m_PageViewList.AddPage( 1, true );
						}
						else if(m_TotalScrollX >= 100.0f)
						{		// 右へ進む
							m_PageViewList.AddPage( -1, true );
						}

                        m_BeginScrollX = m_PageViewList.GetScrollX();
                        m_EndScrollX = m_PageViewList.GetCurrentPagePosX();
                        // The state to return to is the current one. If a settle is already
                        // running, it keeps the state that settle was going to return to.
                        BeginLocalTransition(m_LocalState == ELocalState.TRANSITION_PAGE ? m_NextLocalState : m_LocalState, ELocalState.TRANSITION_PAGE);
						m_TotalScrollX = 0.0f;
						// Taps are re-enabled on the list once the drag is resolved.
						m_PageViewList.ColliderControl(true);
						m_PageViewList.UpdatePos();
					}
				}
			}
			
			//----------------------------------------
			// ローカルステートのトランジション.
			private void BeginLocalTransition(ELocalState NextLocalState, ELocalState TransitionState)
			{
				// The timer restarts and the arrows update at once, so they reflect the new page
				// before the easing ends.
				m_LocalTransitionParseTime	= 0.0f;
				m_NextLocalState			= NextLocalState;

				m_LocalState				= TransitionState;
				UpdateShowButton();
			}

			private void EndLocalTransition()
			{
				// Control returns to the state saved by BeginLocalTransition, and the arrows are
				// refreshed.
				m_LocalState = m_NextLocalState;
				UpdateShowButton();
			}

			private void UpdateLocalTransition()
			{
				// Only TRANSITION_PAGE has per-frame work; DEFAULT does nothing.
				switch (m_LocalState)
				{
				case ELocalState.TRANSITION_PAGE		: UpdateLocalTransitionPage(); break;
				}
			}
			
			//----------------------------------------
			// ページトランジション処理
			private void UpdateLocalTransitionPage()
			{
				m_LocalTransitionParseTime += Time.deltaTime;
				// The duration is 0.5 s per full view width of distance. For example, with a
				// 1920-wide view, easing 960 px takes 0.25 s. A zero distance gives EndTime 0,
				// which the check below meets on the first frame, so the division further on never
				// sees a zero.
				float EndTime = 0.5f * Mathf.Abs( m_EndScrollX - m_BeginScrollX ) / GetViewSize().x;
				if( m_LocalTransitionParseTime >= EndTime )
				{
					// The list lands exactly on the target, so rounding in the eased steps leaves
					// no offset.
					m_PageViewList.SetScrollX(m_EndScrollX);
					EndLocalTransition();
					m_PageViewList.UpdatePos();
					return;
				}
				// This is a linear interpolation from the start to the target scroll by the
				// elapsed fraction of EndTime.
				float t = m_BeginScrollX + (m_EndScrollX - m_BeginScrollX) * (m_LocalTransitionParseTime / EndTime);
				m_PageViewList.SetScrollX(t);
				m_PageViewList.UpdatePos();
			}

			//----------------------------------------
			// The arrows hide at the first and the last page, as in CLiveSelectUnitView.
			private void UpdateShowButton()
			{
				// The left arrow shows past the first page and the right arrow before the last.
				// With 3 pages, page 0 shows only the right arrow and page 2 only the left. With a
				// single page neither shows.
				m_LRArrow.SetShowLeft( m_PageViewList.GetCurrentPageIndex() > 0 );
				m_LRArrow.SetShowRight( m_PageViewList.GetCurrentPageIndex() < m_PageViewList.GetNumofPage() - 1 );
			}
		}
	}
}
