/*
 * Three scenes share this file, and each one's Event method acts on input for one layer at a time.
 * S1782 handles a card list with an optional sort overlay. A tapped card is written into a slot of
 * Scene.m_GameData.m_userUnitList[m_PageIndexToReturn], and then control moves to S1781. S2301
 * builds a tabbed draw screen with one banner and one price pair per gacha type. It then runs a
 * confirm popup, a save-status popup and, on success, moves to S2321 with the cards returned.
 * S2321 shows an animation and a result view, and it can start the same draw again from the stored
 * type and count flag. Every overlay turns off the colliders under it while it is open and turns
 * them back on when it closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameStatus;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {

		/**
		 * カード管理画面
		 */
		public partial class S1782 : CGameScene
		{

			/// <summary>
			/// Handles input for this frame. While the sort view exists it takes all input, and the
			/// header, the card list and the sort button are not polled until it closes.
			/// </summary>
			void Event()
			{
				// 並び替え画面が開いていたら並び変えの処理を優先
				if (m_MemorySortView != null)
				{
					// The sort view gets the card list view and the sort button along with the
					// input state and game data.
					m_MemorySortView.Update(m_GameSceneManager.GetInputState(), m_GameSceneManager.GetGameData(), m_MemoryCardListView, m_GameSceneManager.GetMemoryUISet().GetSortButton());

					// OK and close both dispose the view. They differ only in the sound: the tap
					// sound for OK, SE_Back for close.
					if (m_MemorySortView.IsTapOKButton())
					{
						PlayTapSE();
						CloseSortView(); // 並び替えビュー閉じる
					}
					else if (m_MemorySortView.IsTapCloseButton())
					{
						PlaySE(SystemSoundID.SE_Back);
						CloseSortView(); // 並び替えビュー閉じる
					}
				}
				else
				{

					// Starting the transition does not return early, so the list update and the
					// sort button check below still run in this same frame.
					if (m_GameSceneManager.GetMemoryUISet().GetHeader().IsTapBackButton())
					{
						PlaySE(SystemSoundID.SE_Back);

						m_GameSceneManager.BeginTransition(new S1781(m_GameSceneManager, m_PageIndexToReturn), ESceneTransitionType.SLIDERIGHT);
					}

					// リスト更新
					m_MemoryCardListView.Update(m_GameSceneManager.GetInputState());

					// ユーザーカードリストの情報
					GameStatus.UserCard newUserCardData = null;
					// A tap fills newUserCardData through the ref argument, and the card is then
					// placed into the unit at m_PageIndexToReturn, slot m_TappedCardIndex.
					if (m_MemoryCardListView.IsTappedCard(ref newUserCardData))
					{
						PlayTapSE();

						// 元々未編成のカードを編成の候補として選んでいたら、リストの選んだカードを入れればよいだけ
						if (m_SourceUserCardData == null)
						{
							// The card is stored only when the tapped slot is still empty. If the
							// slot is filled, the unit is left unchanged and the scene still
							// transitions.
							if (Scene.m_GameData.m_userUnitList[m_PageIndexToReturn].m_UserCardList[m_TappedCardIndex] == null)
							{
								// カードが空だったらカードを格納
								Scene.m_GameData.m_userUnitList[m_PageIndexToReturn].m_UserCardList[m_TappedCardIndex] = newUserCardData;
							}
						}
						else
						{
							// 元々編成していたカードをチーム編成画面で選んでいたので、被りが無いかチェックしてから編成
							for (int i = 0; i < Scene.m_GameData.m_userUnitList[m_PageIndexToReturn].m_UserCardList.Length; i++)
							{
								// 被っていたら交換する
								if (Scene.m_GameData.m_userUnitList[m_PageIndexToReturn].m_UserCardList[i] == m_SourceUserCardData)
								{
									// Only the first slot that holds m_SourceUserCardData,
									// compared by reference, is replaced. If no slot holds it, the
									// unit stays unchanged.
									Scene.m_GameData.m_userUnitList[m_PageIndexToReturn].m_UserCardList[i] = newUserCardData;
									break;
								}
							}
						}

						// After either branch the scene returns to S1781 on the same page index,
						// whether or not the unit was changed.
						m_GameSceneManager.BeginTransition(new S1781(m_GameSceneManager, m_PageIndexToReturn), ESceneTransitionType.SLIDERIGHT);
					}
					else if (m_MemoryCardListView.IsLongTappedCard(ref newUserCardData))
					{
						// 所持カードの詳細へ
						m_GameSceneManager.BeginTransition(
							new S1762(
								m_GameSceneManager,
								newUserCardData,
								m_PageIndexToReturn,
								m_MemoryCardListView.GetScrollX(),
								"S1782",                // 戻ってくるシーン名
								m_SourceUserCardData,   // S1782で元々選択していたカード
								m_SelectedUserCardData, // S1762で最終的に選択していたカード
								null,
								m_TappedCardIndex     // このシーンに来た際にどのカードをタップしたか
							),
							ESceneTransitionType.SLIDELEFT);
					}

					// 並び替えボタン
					if (m_GameSceneManager.GetMemoryUISet().GetSortButton().IsTapped())
					{
						// The sort button is polled after the card checks, so a tap on it in the
						// same frame as a card tap still opens the view.
						PlayTapSE();
						OpenSortView(); // 並び替えビュー開く
					}
				}
			}

			/// <summary>
			/// Opens the sort overlay and moves input to it. Main-scene and UI-set colliders are
			/// turned off and the view's own colliders are turned on.
			/// </summary>
			void OpenSortView()
			{
				// Guards against a second view, which would orphan the first one without disposing
				// it.
				if (m_MemorySortView != null)
				{
					return;
				}
				// The current card sort type from game data is passed in, so the view opens on the
				// saved ordering.
				m_MemorySortView = new CMemorySortView(100, m_GameSceneManager.GetGameData().GetCardSortType(), GetGameObjectFactory());
				ColliderControlMain(false);
				m_MemorySortView.ColliderControl(true);
				m_GameSceneManager.ColliderControlUISet(false);
			}

			/// <summary>
			/// Reverses OpenSortView by disposing and clearing the view and then turning main and
			/// UI-set colliders back on. Clearing the field is what sends Event back to the normal
			/// list branch.
			/// </summary>
			void CloseSortView()
			{
				if (m_MemorySortView == null)
				{
					return;
				}
				m_MemorySortView.Dispose();
				m_MemorySortView = null;
				ColliderControlMain(true);
				m_GameSceneManager.ColliderControlUISet(true);
			}



		}


		/**
		 * ガチャTOP画面
		 */
		public class S2301 : CGameScene
		{
			/// <summary>
			/// Values follow the order in which tab buttons are added in Initialize: 0 is rare, 1
			/// is normal, 2 is limit. This matters because a tapped index is cast straight to this
			/// enum.
			/// </summary>
			enum ETabState
			{
				RARE,
				NORMAL,
				LIMIT
			}

			/// <summary>
			/// Filled in Initialize in a fixed order: 0 Normal, 1 Rare, 2 Event. Any entry can be
			/// null when getGachaType returns nothing, and getNowGachaType maps tabs to these
			/// indexes.
			/// </summary>
			List<BaseGachaTypeList.BaseGachaType> m_GachaType = null;

			ETabState m_TabState = ETabState.RARE;
			CAsyncSpriteList m_BannerList = null;
			CTabWindow m_TabWindow = null;
			CTextSprite m_DescriptionText = null;
			CSprite m_Gacha1Button = null;
			CTextSprite m_Gacha1Text = null;
			CSprite m_Gacha1Icon = null;
			CSprite m_GachaContinuityButon = null;
			CTextSprite m_GachaContinuityText = null;
			CSprite m_GachaContinuityIcon = null;
			CSprite m_PurchaseButton = null;
			CSprite m_DetailButton = null;
			GachaDetailWindow m_DetailWindow = null;
			CGachaConfirmPopup m_ConfirmPopup = null;
			CSaveStatusAndErrorPopup<SaveStatus_GachaLot> m_SaveStatusAndErrorPopup = null;

			/// <summary>
			/// True for a single draw and false for a repeat draw. It is set before the confirm
			/// popup opens and read again by the popup, BeginSaveStatus and the S2321 transition.
			/// </summary>
			bool m_Gacha1 = false;
		
			GameStatus.CardInfo[] m_GetCardList = null;
		
			/// <summary>
			/// The constructor only sets the slide offset to one view width to the right and tells
			/// the home UI set which shared parts to show next. Widgets are built later, in
			/// Initialize.
			/// </summary>
			public S2301(CGameSceneManager GameSceneManager)
				: base(GameSceneManager, null, null)
			{
				SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));
				m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
				m_GameSceneManager.GetHomeUISet().SetNextUseHomeMenu(CHomeMenu.EDisableHomeButton.GACHA, ESceneTransitionType.SLIDEOUTIN);
				m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
				m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
			}

			/// <summary>
			/// Forwards the scene's m_Active flag to each widget. The null checks skip widgets that
			/// are not built yet or that were created only on demand.
			/// </summary>
			override public void onActiveControl(bool InputActive)
			{
				if (m_BannerList != null) m_BannerList.ActiveControl(m_Active);
				if (m_TabWindow != null) m_TabWindow.ActiveControl(m_Active);
				if (m_DescriptionText != null) m_DescriptionText.ActiveControl(m_Active);
				if (m_Gacha1Button != null) m_Gacha1Button.ActiveControl(m_Active);
				if (m_Gacha1Text != null) m_Gacha1Text.ActiveControl(m_Active);
				if (m_Gacha1Icon != null) m_Gacha1Icon.ActiveControl(m_Active);
				if (m_GachaContinuityButon != null) m_GachaContinuityButon.ActiveControl(m_Active);
				if (m_GachaContinuityText != null) m_GachaContinuityText.ActiveControl(m_Active);
				if (m_GachaContinuityIcon != null) m_GachaContinuityIcon.ActiveControl(m_Active);
				if (m_PurchaseButton != null) m_PurchaseButton.ActiveControl(m_Active);
				if (m_DetailButton != null) m_DetailButton.ActiveControl(m_Active);
				if (m_DetailWindow != null) m_DetailWindow.ActiveControl(m_Active);
				if (m_ConfirmPopup != null) m_ConfirmPopup.ActiveControl(m_Active);
				if (m_SaveStatusAndErrorPopup != null) m_SaveStatusAndErrorPopup.ActiveControl(m_Active);
			}
		
			/// <summary>
			/// Applies the scene's m_Collider flag through ColliderControlMain, which also reaches
			/// any open popup or detail window.
			/// </summary>
			override public void onColliderControl(bool InputCollider)
			{
				ColliderControlMain(m_Collider);
			}
		
			void ColliderControlMain(bool Collider)
			{
				if (m_TabWindow != null) m_TabWindow.ColliderControl(Collider);
				if (m_Gacha1Button != null) m_Gacha1Button.ColliderControl(Collider);
				if (m_GachaContinuityButon != null) m_GachaContinuityButon.ColliderControl(Collider);
				if (m_PurchaseButton != null) m_PurchaseButton.ColliderControl(Collider);
				if (m_DetailButton != null) m_DetailButton.ColliderControl(Collider);
				if (m_DetailWindow != null) m_DetailWindow.ColliderControl(Collider);
				if (m_ConfirmPopup != null) m_ConfirmPopup.ColliderControl(Collider);
				if (m_SaveStatusAndErrorPopup != null) m_SaveStatusAndErrorPopup.ColliderControl(Collider);
			}

			/// <summary>
			/// Disposes the popups first and then the static widgets, setting each field to null.
			/// This makes a repeated call skip everything already released.
			/// </summary>
			override public void Dispose()
			{
				if (m_SaveStatusAndErrorPopup != null)
				{
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
				}
				if (m_ConfirmPopup != null)
				{
					m_ConfirmPopup.Dispose();
					m_ConfirmPopup = null;
				}
				if (m_BannerList != null)
				{
					m_BannerList.Dispose();
					m_BannerList = null;
				}
				if (m_TabWindow != null)
				{
					m_TabWindow.Dispose();
					m_TabWindow = null;
				}
				if (m_DescriptionText != null)
				{
					m_DescriptionText.Dispose();
					m_DescriptionText = null;
				}
				if (m_Gacha1Button != null)
				{
					m_Gacha1Button.Dispose();
					m_Gacha1Button = null;
				}
				if (m_Gacha1Text != null)
				{
					m_Gacha1Text.Dispose();
					m_Gacha1Text = null;
				}
				if (m_Gacha1Icon != null)
				{
					m_Gacha1Icon.Dispose();
					m_Gacha1Icon = null;
				}
				if (m_GachaContinuityButon != null)
				{
					m_GachaContinuityButon.Dispose();
					m_GachaContinuityButon = null;
				}
				if (m_GachaContinuityText != null)
				{
					m_GachaContinuityText.Dispose();
					m_GachaContinuityText = null;
				}
				if (m_GachaContinuityIcon != null)
				{
					m_GachaContinuityIcon.Dispose();
					m_GachaContinuityIcon = null;
				}
				if (m_PurchaseButton != null)
				{
					m_PurchaseButton.Dispose();
					m_PurchaseButton = null;
				}
				if (m_DetailButton != null)
				{
					m_DetailButton.Dispose();
					m_DetailButton = null;
				}
				if (m_DetailWindow != null)
				{
					m_DetailWindow.Dispose();
					m_DetailWindow = null;
				}
			}
		
			/// <summary>
			/// Builds everything on the screen. SetTabState must be called after the tab window,
			/// the texts and the purchase button exist, because it dereferences them without null
			/// checks.
			/// </summary>
			override public void Initialize()
			{
				PlayBGM(SystemSoundID.BGM8);

				m_GachaType = new List<BaseGachaTypeList.BaseGachaType>();
				m_GachaType.Add(GameData.inst.m_baseGachaTypeList.getGachaType(BaseGachaTypeList.Type.Normal));
				m_GachaType.Add(GameData.inst.m_baseGachaTypeList.getGachaType(BaseGachaTypeList.Type.Rare));
				m_GachaType.Add(GameData.inst.m_baseGachaTypeList.getGachaType(BaseGachaTypeList.Type.Event));
				
				m_TabWindow = new CTabWindow("common_tab_base2", new Vector2(1380.0f, 560.0f), 0, new Vector2(1043.0f, 543.0f), GetGameObjectFactory());
				m_TabWindow.AddOffButton("gacha_tab_rare_off", new Vector2(1027.0f, 248.0f));
				m_TabWindow.AddOffButton("gacha_tab_normal_off", new Vector2(1380.0f, 248.0f));
				// The limit tab's off and on buttons are added only when an Event gacha type
				// exists. Without it the tab window holds two buttons, for indexes 0 and 1.
				if (m_GachaType[2] != null)
				{
					m_TabWindow.AddOffButton("gacha_tab_limit_off", new Vector2(1733.0f, 248.0f));
				}
				m_TabWindow.AddOnButton("gacha_tab_rare_on", new Vector2(1027.0f, 248.0f));
				m_TabWindow.AddOnButton("gacha_tab_normal_on", new Vector2(1380.0f, 248.0f));
				if (m_GachaType[2] != null)
				{
					m_TabWindow.AddOnButton("gacha_tab_limit_on", new Vector2(1733.0f, 248.0f));
				}
				m_BannerList = new CAsyncSpriteList();

				// One banner slot per gacha type. A null type gets a null slot so that banner
				// indexes stay aligned with m_GachaType indexes.
				for (int i = 0; i < m_GachaType.Count; ++i)
				{
					if (m_GachaType[i] == null) 
					{
						m_BannerList.Add(null);
						continue;
					}

					// Each banner is named by its index, for example Banner0 for the Normal type,
					// and loads asynchronously from the type's banner_asset.
					CAsyncSprite BannerSprite = new CAsyncSprite("Banner" + i.ToString(), m_GachaType[i].m_info.banner_asset, AssetPath.Type.Banner, Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(410.0f, 465.0f), 0, GetGameObjectFactory(), 1.0f);
					BannerSprite.SetLocalScale(0.95f);
					m_BannerList.Add(BannerSprite);
				}
				// The banner list and the tab window register their sprites through
				// m_SpriteObserver, and the other widgets are added to it one by one. SetBase then
				// positions them all.
				m_BannerList.SetSpriteObserver(m_SpriteObserver);
				m_DescriptionText = GetGameObjectFactory().CreateTextSprite("DescriptionText", new Vector2(928.0f, 304.0f), 2, 30, new Vector2(900.0f, 128.0f));
				m_DescriptionText.SetTextAlignment(TextAnchor.UpperLeft);
				m_DescriptionText.SetPivot(new Vector2(0.0f, 1.0f));
				m_DescriptionText.SetColor(Color.black);
				m_DescriptionText.SetUseOutline(false);
				m_DescriptionText.SetUseShadow(false);

				m_Gacha1Button = CreateUISprite("gacha_btn_1", "Gacha1Button", new Vector2(1200.0f, 530.0f), 2);
				m_Gacha1Text = GetGameObjectFactory().CreateTextSprite("Gacha1DescriptionText", new Vector2(1216.0f, 560.0f), 3, 26, new Vector2(274.0f, 46.0f));
				m_Gacha1Text.SetPivot(new Vector2(0.5f, 0.5f));
				m_Gacha1Text.SetColor(new Color(1.0f, 1.0f, 0.0f));
				m_Gacha1Text.SetUseShadow(false);
				m_Gacha1Text.SetBestFit(true);
				m_Gacha1Text.SetMaxSize(26);

				m_GachaContinuityButon = CreateUISprite("gacha_btn_ontinuity", "GachaContinuityButton", new Vector2(1200.0f, 712.0f), 2);
				m_GachaContinuityText = GetGameObjectFactory().CreateTextSprite("GachaContinuityDescriptionText", new Vector2(1216.0f, 744.0f), 3, 26, new Vector2(274.0f, 46.0f));
				m_GachaContinuityText.SetPivot(new Vector2(0.5f, 0.5f));
				m_GachaContinuityText.SetColor(new Color(1.0f, 1.0f, 0.0f));
				m_GachaContinuityText.SetUseShadow(false);
				m_GachaContinuityText.SetBestFit(true);
				m_GachaContinuityText.SetMaxSize(26);

				m_PurchaseButton = CreateUISprite("gacha_btn_orb", "PurchaseButton", new Vector2(1703.0f, 572.0f), 2);
				m_DetailButton = CreateUISprite("gacha_btn_detail", "DetailButton", new Vector2(1703.0f, 745.0f), 2);

				m_TabWindow.SetSpriteObserver(m_SpriteObserver);
				m_SpriteObserver.Add(m_DescriptionText);
				m_SpriteObserver.Add(m_Gacha1Button);
				m_SpriteObserver.Add(m_Gacha1Text);
				m_SpriteObserver.Add(m_GachaContinuityButon);
				m_SpriteObserver.Add(m_GachaContinuityText);
				m_SpriteObserver.Add(m_PurchaseButton);
				m_SpriteObserver.Add(m_DetailButton);

				// Starts on the rare tab. This sets the price texts, creates the icons and shows
				// only the rare banner before the first frame.
				SetTabState(ETabState.RARE);
				m_SpriteObserver.SetBase(m_BasePos, m_BaseZ);

				m_GameSceneManager.SetNextTitleText(TextID.Gacha);
			}
		
			/// <summary>
			/// Reports loading while any banner is still loading.
			/// </summary>
			override public bool IsLoading()
			{
				if (m_BannerList != null && m_BannerList.IsLoading()) return true;
				return false;
			}
		
			/// <summary>
			/// Banner loading advances every frame, even while the scene is inactive. Input is
			/// handled only when the scene is both active and accepting colliders.
			/// </summary>
			override public void Update()
			{
				if (m_BannerList != null) m_BannerList.UpdateLoading();
				if (m_Active && m_Collider) Event();
			}

			/// <summary>
			/// Overlays are checked in priority order: the confirm popup, then the save status,
			/// then the detail window. Each returns early, so buttons underneath never see input
			/// while one is open.
			/// </summary>
			void Event()
			{
				if (m_ConfirmPopup != null)
				{
					UpdateConfirmPopup();
					return;
				}
				if (m_SaveStatusAndErrorPopup != null)
				{
					UpdateSaveStatus();
					return;
				}
				if (m_DetailWindow != null)
				{
					m_DetailWindow.Update(m_GameSceneManager.GetInputState());
					if (m_DetailWindow.IsCloseButtonTapped())
					{
						PlaySE(SystemSoundID.SE_Back);
						CloseDetailWindow();
					}
					return;
				}

				// GetTappedIndex returns -1 when no tab was tapped. Any other value is cast
				// directly to ETabState.
				int TappedTabState = m_TabWindow.GetTappedIndex();
				if (TappedTabState != -1)
				{
					PlayTapSE();
					SetTabState((ETabState)TappedTabState);
				}
				// The button checks are separate ifs. If two buttons report a tap in one frame,
				// the later one's m_Gacha1 value decides the draw.
				if (m_Gacha1Button.IsTapped()) 
				{
					PlayTapSE();
					m_Gacha1 = true;
					OpenConfirmPopup();
				}
				if (m_GachaContinuityButon.IsTapped()) 
				{
					PlayTapSE();
					m_Gacha1 = false;
					OpenConfirmPopup();
				}
				if (m_PurchaseButton.IsTapped())
				{
					PlayTapSE();
					// The purchase button leads to S2402 and passes S2301 as the previous scene.
					// The button is shown only on the rare tab.
					m_GameSceneManager.BeginTransition(new S2402(m_GameSceneManager, S2402.PrevScene.S2301), ESceneTransitionType.SLIDEOUTIN);
				}
				if (m_DetailButton.IsTapped()) 
				{
					PlayTapSE();
					OpenDetailWindow();
				}
			}
		
			/// <summary>
			/// Applies a tab change. The previous price icons are erased from the observer before
			/// being disposed, and new icons are built from the selected type's price item.
			/// </summary>
			void SetTabState(ETabState TabState)
			{
				m_TabState = TabState;
				m_TabWindow.SetActive((int)TabState);
				// The purchase button is visible only on the rare tab.
				m_PurchaseButton.SetShow(m_TabState == ETabState.RARE);

				if (m_Gacha1Icon != null)
				{
					m_SpriteObserver.Erase(m_Gacha1Icon);
					m_Gacha1Icon.Dispose();
					m_Gacha1Icon = null;
				}
				if (m_GachaContinuityIcon != null)
				{
					m_SpriteObserver.Erase(m_GachaContinuityIcon);
					m_GachaContinuityIcon.Dispose();
					m_GachaContinuityIcon = null;
				}

				// A null type, for example the limit tab with no Event entry, clears all three
				// texts and leaves no icons.
				var gachaTpe = getNowGachaType();
				if (gachaTpe != null)
				{
					GachaPriceInfo priceInfo = gachaTpe.getUsePriceInfo();

					// For example, an m_price1 of 300 gives "300を消費して1回". With m_priceRepeat 3000
					// and m_dispRepeatNum 10, the repeat text reads "3000を消費して10回".
					m_Gacha1Text.SetText("" + priceInfo.m_price1 + "を消費して1回", 0.0f, true);
					m_GachaContinuityText.SetText("" + priceInfo.m_priceRepeat + "を消費して" + priceInfo.m_dispRepeatNum + "回", 0.0f, true);
					m_DescriptionText.SetText(getNowGachaType().m_helpMessage, 0.0f, true);
					// Both icons use the same small item icon, looked up from the price's
					// m_item_id.
					string iconName = GameData.inst.m_baseItemList.getItemIconName(priceInfo.m_item_id, ItemIconType.Small);
					m_Gacha1Icon = GetGameObjectFactory().CreateUISprite(iconName, "Gacha1Icon", new Vector2(1040.0f, 560.0f), 4);
					m_Gacha1Icon.SetBase(m_BasePos, m_BaseZ);
					m_SpriteObserver.Add(m_Gacha1Icon);
					m_GachaContinuityIcon = GetGameObjectFactory().CreateUISprite(iconName, "GachaContinuityIcon", new Vector2(1040.0f, 744.0f), 4);
					m_GachaContinuityIcon.SetBase(m_BasePos, m_BaseZ);
					m_SpriteObserver.Add(m_GachaContinuityIcon);

					if (m_BannerList != null)
					{
						// Banners are matched by asset name, not by index. Alpha is 1 where
						// GetAssetName equals the current type's banner_asset and 0 elsewhere, so
						// types sharing an asset would both show.
						for (int i = 0; i < m_BannerList.GetNumof(); ++i)
						{
							if (m_BannerList[i] == null) continue;
							m_BannerList[i].SetAlpha(m_BannerList[i].GetAssetName().Equals(gachaTpe.m_info.banner_asset) ? 1.0f : 0.0f);
						}
					}
				}
				else
				{
					m_Gacha1Text.SetText("", 0.0f, true);
					m_GachaContinuityText.SetText("", 0.0f, true);
					m_DescriptionText.SetText("", 0.0f, true);

				}

			}
		
			/// <summary>
			/// Maps the tab to its m_GachaType index: RARE to 1, NORMAL to 0, LIMIT to 2, and any
			/// other value to 0. The result can be null.
			/// </summary>
			GameStatus.BaseGachaTypeList.BaseGachaType getNowGachaType()
			{
				switch (m_TabState)
				{
					case ETabState.RARE:
						return m_GachaType[1];
					case ETabState.NORMAL:
						return m_GachaType[0];
					case ETabState.LIMIT:
						return m_GachaType[2];
					default:
						return m_GachaType[0];
				}
			}

			/// <summary>
			/// Opens at most one detail window and only for a non-null type. Main and UI-set
			/// colliders are turned off, and the window's own colliders are turned on.
			/// </summary>
			void OpenDetailWindow()
			{
				if (m_DetailWindow != null || getNowGachaType() == null) return;
				m_DetailWindow = new GachaDetailWindow(getNowGachaType().m_helpHtmlText, getNowGachaType().m_helpHtmlSize, GetGameObjectFactory());
				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
				m_DetailWindow.ColliderControl(true);
			}
		
			/// <summary>
			/// Mirrors OpenDetailWindow, and clearing the field returns Event to the main buttons.
			/// </summary>
			void CloseDetailWindow()
			{
				if (m_DetailWindow == null) return;
				m_DetailWindow.Dispose();
				m_DetailWindow = null;
				ColliderControlMain(true);
				m_GameSceneManager.ColliderControlUISet(true);
			}

			/// <summary>
			/// Does nothing when the current type is null. Otherwise it closes any existing popup
			/// before creating one for the current price and the m_Gacha1 mode.
			/// </summary>
			void OpenConfirmPopup()
			{
				if (getNowGachaType() == null) return;
				CloseConfirmPopup();
				m_ConfirmPopup = new CGachaConfirmPopup(getNowGachaType().getUsePriceInfo(), m_Gacha1, GetGameObjectFactory());
				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
				m_ConfirmPopup.ColliderControl(true);
			}
		
			/// <summary>
			/// Cancel turns main and UI-set colliders back on. Decide leaves them off, because
			/// BeginSaveStatus keeps input blocked while the request runs.
			/// </summary>
			void UpdateConfirmPopup()
			{
				m_ConfirmPopup.Update(m_GameSceneManager.GetInputState());
				if (m_ConfirmPopup.IsTappedCancelButton())
				{
					PlaySE(SystemSoundID.SE_Back);
					CloseConfirmPopup();
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
				}
				else if (m_ConfirmPopup.IsTappedDecideButton())
				{
					PlayTapSE();
					CloseConfirmPopup();
					BeginSaveStatus();
				}
			}
		
			void CloseConfirmPopup()
			{
				if (m_ConfirmPopup == null) return;
				m_ConfirmPopup.Dispose();
				m_ConfirmPopup = null;
			}

			/// <summary>
			/// Starts the draw request. Any earlier status popup is closed first.
			/// </summary>
			void BeginSaveStatus()
			{
				CloseSaveStatus();

				// 引く回数
				int drawingCount = m_Gacha1 ? 1 : getNowGachaType().getUsePriceInfo().m_dispRepeatNum;

				// ユーザー情報送信、開始
				m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_GachaLot>(SaveStatus_GachaLot.Init(getNowGachaType(), drawingCount).Start() as SaveStatus_GachaLot, GetGameObjectFactory());

				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
			}
		
			/// <summary>
			/// Acts on the status popup's result for this frame. UPDATING and DOPOPUP need no
			/// action here.
			/// </summary>
			void UpdateSaveStatus()
			{
				switch (m_SaveStatusAndErrorPopup.Update(m_GameSceneManager.GetInputState()))
				{
				case ESaveStatusAndErrorPopupStatus.UPDATING:
					break;
				case ESaveStatusAndErrorPopupStatus.SUCCEEDED:
					// The card list is read before CloseSaveStatus disposes the popup and clears
					// the field. It is then passed to S2321 along with the type and m_Gacha1.
					m_GetCardList = m_SaveStatusAndErrorPopup.GetSaveStatus().getCardList();
					CloseSaveStatus();
					m_GameSceneManager.BeginTransition(new S2321(m_GameSceneManager, m_GetCardList, getNowGachaType(), m_Gacha1), ESceneTransitionType.FADEOUTIN);
					break;
				case ESaveStatusAndErrorPopupStatus.OPENPOPUP:
					// When the popup opens an error dialog, the dialog's colliders are turned on
					// and main input stays blocked.
					ColliderControlMain(false);
					m_GameSceneManager.ColliderControlUISet(false);
					m_SaveStatusAndErrorPopup.ColliderControl(true);
					break;
				case ESaveStatusAndErrorPopupStatus.DOPOPUP:
					break;
				// Cancel drops the request and turns main and UI-set input back on, so the screen
				// can be used again.
				case ESaveStatusAndErrorPopupStatus.CANCEL:
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					ColliderControlMain(true);
					m_GameSceneManager.ColliderControlUISet(true);
					break;
				case ESaveStatusAndErrorPopupStatus.REBOOT:
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
					// REBOOT disposes the popup and moves to S1011 with a fade.
					m_GameSceneManager.BeginTransition(new S1011(m_GameSceneManager), ESceneTransitionType.FADEOUTIN);
					break;
				}
			}
		
			void CloseSaveStatus()
			{
				if (m_SaveStatusAndErrorPopup == null) return;
				m_SaveStatusAndErrorPopup.Dispose();
				m_SaveStatusAndErrorPopup = null;
			}
		}

		/**
		 * ガチャ結果画面
		 */
		public partial class S2321 : CGameScene
		{
			/// <summary>
			/// The cards received, the gacha type and the single-or-repeat flag are kept so that
			/// the once button can start the same kind of draw again.
			/// </summary>
			GameStatus.CardInfo[] m_GetCardList;
			BaseGachaTypeList.BaseGachaType m_GachaType;
			bool m_Gacha1 = false;

			GachaAnimation m_gachaAnimation = null;
			CSprite m_FadeIn = null;
			float m_FadeInParseTime = 0.0f;
			CGachaResultView m_ResultView = null;
			CGachaConfirmPopup m_ConfirmPopup = null;
			CSaveStatusAndErrorPopup<SaveStatus_GachaLot> m_SaveStatusAndErrorPopup = null;

			/// <summary>
			/// The base is given LoadStatus_SceneSetCard.SetupInit() as its load step. Offsets one
			/// view width to each side let the scene slide in from either direction.
			/// </summary>
			public S2321(CGameSceneManager GameSceneManager, GameStatus.CardInfo[] GetCardList, BaseGachaTypeList.BaseGachaType gachaType, bool Gacha1)
				: base(GameSceneManager, LoadStatus_SceneSetCard.SetupInit(), null)
			{
				m_GetCardList = GetCardList;
				m_GachaType = gachaType;
				m_Gacha1 = Gacha1;
				SetLeftOffsetPos(new Vector2(-GetViewSize().x, 0.0f));
				SetRightOffsetPos(new Vector2(GetViewSize().x, 0.0f));
				m_GameSceneManager.GetHomeUISet().SetNextUseBackground();
			}
		
			/// <summary>
			/// Forwards m_Active to the fade panel, the result view and any open popup.
			/// </summary>
			override public void onActiveControl(bool InputActive)
			{
				if (m_FadeIn != null) m_FadeIn.ActiveControl(m_Active);
				if (m_ResultView != null) m_ResultView.ActiveControl(m_Active);
				if (m_ConfirmPopup != null) m_ConfirmPopup.ActiveControl(m_Active);
				if (m_SaveStatusAndErrorPopup != null) m_SaveStatusAndErrorPopup.ActiveControl(m_Active);
			}
		
			override public void onColliderControl(bool InputCollider)
			{
				ColliderControlMain(m_Collider);
			}
		
			/// <summary>
			/// Only the result view and the popups carry colliders here. The fade panel and the
			/// animation are not included.
			/// </summary>
			void ColliderControlMain(bool Collider)
			{
				if (m_ResultView != null) m_ResultView.ColliderControl(Collider);
				if (m_ConfirmPopup != null) m_ConfirmPopup.ColliderControl(Collider);
				if (m_SaveStatusAndErrorPopup != null) m_SaveStatusAndErrorPopup.ColliderControl(Collider);
			}
		
			/// <summary>
			/// Releases popups first, then the result view, the fade panel and the animation,
			/// setting each field to null.
			/// </summary>
			override public void Dispose()
			{
				if (m_SaveStatusAndErrorPopup != null)
				{
					m_SaveStatusAndErrorPopup.Dispose();
					m_SaveStatusAndErrorPopup = null;
				}
				if (m_ConfirmPopup != null) 
				{
					m_ConfirmPopup.Dispose();
					m_ConfirmPopup = null;
				}
				if (m_ResultView != null) 
				{
					m_ResultView.Dispose();
					m_ResultView = null;
				}
				if (m_FadeIn != null) 
				{
					m_FadeIn.Dispose();
					m_FadeIn = null;
				}
				if (m_gachaAnimation != null)
				{
					m_gachaAnimation.Dispose();
					m_gachaAnimation = null;
				}
			}

			/// <summary>
			/// The animation is started before the result view is built. Event then routes all
			/// input to the animation while m_gachaAnimation is non-null.
			/// </summary>
			override public void Initialize()
			{
				PlayBGM(SystemSoundID.BGM8);

				LoadingMask.SetNowLoading(true, false, true);

				// エフェクト指定
				PlayGachaAnimation(m_GetCardList);

				// A black, fully opaque panel sized to the background and placed at depth 240.
				m_FadeIn = new CSprite(GetGameObjectFactory().Create(EAssetGroup.S0000, "64Panel"), "FadeIn", Project.Unity.Scene.Canvas.Layer1, Anchor.MiddleCenter, Vector2.zero, 240, 1.0f);
				m_FadeIn.Set9Slice(GetBackGroundSize());
				m_FadeIn.SetColor(Color.black);
				m_FadeIn.SetAlpha(1.0f);

				// The result view is built from the same card list and positioned from the scene's
				// base position and depth.
				m_ResultView = new CGachaResultView(m_GetCardList, 0, m_BasePos, m_BaseZ, GetGameObjectFactory());

				SetShowPopup(false);
				m_GameSceneManager.SetNextTitleText(TextID.GachaGetCard);
				m_GameSceneManager.SetMemoryNextDescriptionText(TextID.GachaGetCardHelp);
			}
		
			/// <summary>
			/// Loading lasts while either the result view or the animation is still loading.
			/// </summary>
			override public bool IsLoading()
			{
				if (m_ResultView != null) if (m_ResultView.IsLoading()) return true;

				if (m_gachaAnimation != null && m_gachaAnimation.IsLoading()) return true;

				return false;
			}
		
			/// <summary>
			/// Result view loading advances every frame, and input is handled only when the scene
			/// is active and colliders are on.
			/// </summary>
			override public void Update()
			{
				if (m_ResultView != null) m_ResultView.UpdateLoading();
				if (m_Active && m_Collider) Event();
			}

			/// <summary>
			/// The base position is updated first, and the result view then follows it.
			/// </summary>
			public override void UpdatePos()
			{
				base.UpdatePos();
				if (m_ResultView != null) m_ResultView.UpdatePos();
			}

			/// <summary>
			/// The branches are exclusive and checked in order: the animation, the confirm popup,
			/// the save status, and then the result view buttons.
			/// </summary>
			void Event()
			{
				if (m_gachaAnimation != null)
				{
					EventGachaAnimation();
				}
				else if (m_ConfirmPopup != null)
				{
					UpdateConfirmPopup();
				}
				else if (m_SaveStatusAndErrorPopup != null)
				{
					UpdateSaveStatus();
				}
				else
				{
					m_ResultView.Update(m_GameSceneManager.GetInputState());
					if (m_ResultView.IsTappedTeamingButton()) 
					{
						PlayTapSE();
						// The teaming button opens S1781 at page index 0.
						m_GameSceneManager.BeginTransition(new S1781(m_GameSceneManager, 0), ESceneTransitionType.SLIDEOUTIN);
					}
					if (m_ResultView.IsTappedOnceButton()) 
					{
						PlayTapSE();
						// Drawing again reuses the stored m_Gacha1, so the popup offers the same
						// single or repeat draw as before.
						OpenConfirmPopup();
					}
					if (m_ResultView.IsTappedHomeButton()) 
					{
						PlayTapSE();
						m_GameSceneManager.BeginTransition(new S1101(m_GameSceneManager), ESceneTransitionType.SLIDEOUTIN);
					}
				}
			}

			/// <summary>
			/// Any open popup is replaced. Only the scene's own colliders are turned off here, and
			/// UI-set colliders stay as they are until BeginSaveStatus runs.
			/// </summary>
			void OpenConfirmPopup()
			{
				CloseConfirmPopup();
				m_ConfirmPopup = new CGachaConfirmPopup(m_GachaType.getUsePriceInfo(), m_Gacha1, GetGameObjectFactory());
				ColliderControlMain(false);
				m_ConfirmPopup.ColliderControl(true);
			}
		
			/// <summary>
			/// Cancel turns the result view back on for input, and Decide goes straight to the draw
			/// request.
			/// </summary>
			void UpdateConfirmPopup()
			{
				m_ConfirmPopup.Update(m_GameSceneManager.GetInputState());
				if (m_ConfirmPopup.IsTappedCancelButton())
				{
					PlaySE(SystemSoundID.SE_Back);
					CloseConfirmPopup();
					ColliderControlMain(true);
				}
				else if (m_ConfirmPopup.IsTappedDecideButton())
				{
					PlayTapSE();
					CloseConfirmPopup();
					BeginSaveStatus();
				}
			}
		
			void CloseConfirmPopup()
			{
				if (m_ConfirmPopup == null) return;
				m_ConfirmPopup.Dispose();
				m_ConfirmPopup = null;
			}

			/// <summary>
			/// Sends a new draw for the stored type. The count is 1 for a single draw and
			/// m_dispRepeatNum otherwise, and input stays blocked while the request is pending.
			/// </summary>
			void BeginSaveStatus()
			{
				CloseSaveStatus();

				// 引く回数
				int drawingCount = m_Gacha1 ? 1 : m_GachaType.getUsePriceInfo().m_dispRepeatNum;

				// ユーザー情報送信、開始
				m_SaveStatusAndErrorPopup = new CSaveStatusAndErrorPopup<SaveStatus_GachaLot>(SaveStatus_GachaLot.Init(m_GachaType, drawingCount).Start() as SaveStatus_GachaLot, GetGameObjectFactory());

				ColliderControlMain(false);
				m_GameSceneManager.ColliderControlUISet(false);
			}
		}
    }
}
