/*
 * Shows the cards won in a gacha draw and their details. CGachaResultView lays out one thumbnail
 * per card in rows of five, next to three buttons. Tapping a thumbnail builds a CGachaResultPopup,
 * which shows the larger card, its title and four CGachaResultParam rows; each row is a label
 * sprite with a right-aligned number. While a popup exists, the view's Update sends input only to
 * it and returns. Closing the popup disposes it and restores the colliders that opening it
 * switched off.
 */
using UnityEngine;
using GameStatus;
using Project;

public class CGachaResultParam
{
	CSprite m_Base;
	CNumberSprite m_Number;
	
	public CGachaResultParam(string BaseCGName, int Number, Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory)
	{
		Vector2 basePos = new Vector2(1162.0f, 476.0f);
		Vector2 pos = Pos;
		// The number sits at a fixed offset of (183, -9) from Pos, taken from the reference pair
		// (1162, 476) and (1345, 467). For Pos (1162, 616) the number lands at (1345, 607).
		Vector2 numberPos = new Vector2(1345.0f, 467.0f) + Pos - basePos;

		m_Base = GameObjectFactory.CreateUISprite(BaseCGName, "Base", pos, ZOrder);

		// Four right-justified, fixed-width digits, so values of different length share a right
		// edge.
		m_Number = GameObjectFactory.CreateNumberSprite(Vector2.zero, ZOrder + 1, CNumberSprite.ECGType.RESULT_NUM_M, Color.black, 4, 1.0f);
		m_Number.SetRightJustified(true);
		m_Number.SetFixedWidth(true);
		m_Number.SetPos(numberPos);
		m_Number.SetNumber(Number);
	}
	
	public void Dispose()
	{
		if (m_Number != null)
		{
			m_Number.Dispose();
			m_Number = null;
		}
		
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_Number.ActiveControl(Active);
	}
}

public class CGachaResultPopup
{
	CHalfBlackBackSprite m_Background;
	CPopupBase m_Base;
	CCardSprite m_Card;
	CGachaResultParam m_StaminaParam;
	CGachaResultParam m_PureParam;
	CGachaResultParam m_ActiveParam;
	CGachaResultParam m_UniqueParam;
	
	/// <summary>
	/// The four rows are 70 apart from y 476 down, and the first row uses CGachaResultParam's own
	/// reference position, so its number lands exactly at (1345, 467).
	/// </summary>
	public CGachaResultPopup(CardInfo cardInfo, int ZOrder, CGameObjectFactory GameObjectFactory)
	{
		// 背景
		m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);
		
		// ベース
		m_Base = new CPopupBase(new Vector2(953.0f, 486.0f), ZOrder + 1, new Vector2(1026.0f, 730.0f), cardInfo.getCardTitleText(), true, GameObjectFactory, "common_img_popup_base");

		// カード
		m_Card = new CCardSprite(cardInfo, CardImageType.Default, new Vector2(674.0f + 64.0f, 365.0f + 179.0f), ZOrder + 2, 0.5f, null, null, null, GameObjectFactory);
		
		// スタミナ
		m_StaminaParam = new CGachaResultParam("gacha_txt_stamina", cardInfo.getLife(), new Vector2(1162.0f, 476.0f), ZOrder + 2, GameObjectFactory);

		// ピュアアタック
		m_PureParam = new CGachaResultParam("gacha_txt_pure", cardInfo.getAttr1(), new Vector2(1162.0f, 546.0f), ZOrder + 2, GameObjectFactory);

		// アクティブアタック
		m_ActiveParam = new CGachaResultParam("gacha_txt_active", cardInfo.getAttr2(), new Vector2(1162.0f, 616.0f), ZOrder + 2, GameObjectFactory);

		// ユニークアタック
		m_UniqueParam = new CGachaResultParam("gacha_txt_unique", cardInfo.getAttr3(), new Vector2(1162.0f, 686.0f), ZOrder + 2, GameObjectFactory);
	}
	
	public void Dispose()
	{
		if (m_UniqueParam != null)
		{
			m_UniqueParam.Dispose();
			m_UniqueParam = null;
		}
		
		if (m_PureParam != null)
		{
			m_PureParam.Dispose();
			m_PureParam = null;
		}
		
		if (m_ActiveParam != null)
		{
			m_ActiveParam.Dispose();
			m_ActiveParam = null;
		}
		
		if (m_StaminaParam != null)
		{
			m_StaminaParam.Dispose();
			m_StaminaParam = null;
		}

		if (m_Card != null)
		{
			m_Card.Dispose();
			m_Card = null;
		}
		
		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
		
		if (m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
	}

	public void ActiveControl(bool Active)
	{
		m_Background.ActiveControl(Active);
		m_Base.ActiveControl(Active);
		m_Card.ActiveControl(Active);
		m_StaminaParam.ActiveControl(Active);
		m_PureParam.ActiveControl(Active);
		m_ActiveParam.ActiveControl(Active);
		m_UniqueParam.ActiveControl(Active);
	}
	
	/// <summary>
	/// Only the popup base takes collider changes; the card and the rows are left alone.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		m_Base.ColliderControl(Collider);
	}
	
	public void UpdateLoading()
	{
		m_Card.UpdateLoading();
	}
	
	/// <summary>
	/// Input goes only to the popup base, which IsTappedCloseButton also reads.
	/// </summary>
	public void Update(CInputState InputState)
	{
		m_Base.CheckInput(InputState);
	}

	public bool IsTappedCloseButton()
	{
		return m_Base.IsTappedCloseButton();
	}
}

public class CGachaResultView
{
	/// <summary>
	/// Maps a tapped thumbnail's index back to its card; m_CardList is filled in the same order.
	/// </summary>
	CardInfo[] m_CardInfoList;
	/// <summary>
	/// Kept so a popup opened later can be layered at m_ZOrder + 3, above the thumbnails at + 2.
	/// </summary>
	int m_ZOrder;
	CGameObjectFactory m_GameObjectFactory;
	CSprite m_Base;
	CCardSpriteList m_CardList;
	CSprite m_TeamingButton;
	CSprite m_OnceButton;
	CSprite m_HomeButton;
	CGachaResultPopup m_Popup;

	public CGachaResultView(CardInfo[] CardInfoList, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory)
	{
		m_CardInfoList = CardInfoList;
		m_ZOrder = ZOrder;
		m_GameObjectFactory = GameObjectFactory;

		m_Base = GameObjectFactory.CreateUISprite("gacha_album_base", "Base", new Vector2(944.0f, 470.0f), ZOrder + 1);
		m_Base.SetBase(BasePos, BaseZ);
		
		m_CardList = new CCardSpriteList();
		
		// A null list leaves m_CardList empty, so the card loop in Update does nothing.
		if (CardInfoList != null)
		{
			for (int i = 0; i < CardInfoList.Length; i++)
			{
				// Five per row: column i % 5 moves x by 217 from 524, and row i / 5 moves y by 295
				// from 312. Card 7 is column 2, row 1, at (958, 607). No row limit is applied.
				Vector2 position = new Vector2(524.0f + 217.0f * (i % 5), 156.0f * 2.0f + 147.5f * 2.0f * (i / 5));
				m_CardList.Add(new CCardSprite(CardInfoList[i], CardImageType.Thumbnail, position, ZOrder + 2, 0.95767194f, BasePos, BaseZ, null, GameObjectFactory));
			}
		}
		
		// チーム編成ボタン
		m_TeamingButton = GameObjectFactory.CreateUISprite("gacha_btn_hensei", "TeamingButton", new Vector2(488.0f, 488.0f * 2.0f - 2.0f), ZOrder + 1);
		m_TeamingButton.SetBase(BasePos, BaseZ);
		
		// もういちど挑戦ボタン
		m_OnceButton = GameObjectFactory.CreateUISprite("gacha_btn_moichido", "OnceButton", new Vector2(958.0f, 488.0f * 2.0f - 2.0f), ZOrder + 1);
		m_OnceButton.SetBase(BasePos, BaseZ);
		
		// ホームボタン
		m_HomeButton = GameObjectFactory.CreateUISprite("gacha_btn_home", "HomeButton", new Vector2(714.0f * 2.0f, 487.0f * 2.0f), ZOrder + 1);
		m_HomeButton.SetBase(BasePos, BaseZ);

		// No popup exists until a thumbnail is tapped.
		m_Popup = null;
	}

	/// <summary>
	/// Disposes any open popup first, then the rest in reverse creation order.
	/// </summary>
	public void Dispose()
	{
		if (m_Popup != null)
		{
			m_Popup.Dispose();
			m_Popup = null;
		}
		
		if (m_HomeButton != null)
		{
			m_HomeButton.Dispose();
			m_HomeButton = null;
		}
		
		if (m_OnceButton != null)
		{
			m_OnceButton.Dispose();
			m_OnceButton = null;
		}
		
		if (m_TeamingButton != null)
		{
			m_TeamingButton.Dispose();
			m_TeamingButton = null;
		}
		
		if (m_CardList != null)
		{
			m_CardList.Dispose();
			m_CardList = null;
		}

		if (m_Base != null)
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}

	/// <summary>
	/// m_Popup is not included here, nor in UpdatePos or SetShow.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_CardList.ActiveControl(Active);
		m_TeamingButton.ActiveControl(Active);
		m_OnceButton.ActiveControl(Active);
		m_HomeButton.ActiveControl(Active);
	}

	public void ColliderControl(bool Collider)
	{
		m_CardList.ColliderControl(Collider);
		m_TeamingButton.ColliderControl(Collider);
		m_OnceButton.ColliderControl(Collider);
		m_HomeButton.ColliderControl(Collider);
	}

	public void UpdateLoading()
	{
		m_CardList.UpdateLoading();
	}

	public bool IsLoading()
	{
		if (m_CardList.IsLoading())
		{
			return true;
		}

		return false;
	}

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_CardList.UpdatePos();
		m_TeamingButton.UpdatePos();
		m_OnceButton.UpdatePos();
		m_HomeButton.UpdatePos();
	}

	public void SetShow(bool Show)
	{
		m_Base.SetShow(Show);
		m_CardList.SetShow(Show);
		m_TeamingButton.SetShow(Show);
		m_OnceButton.SetShow(Show);
		m_HomeButton.SetShow(Show);
	}

	/// <summary>
	/// While a popup is open, only the popup receives input; thumbnails and buttons are not
	/// checked.
	/// </summary>
	public void Update(CInputState InputState)
	{
		if (m_Popup != null)
		{
			UpdatePopup(InputState);
			return;
		}

		m_CardList.CheckInput(InputState, false, null);
		m_TeamingButton.CheckInput(InputState, false, null);
		m_OnceButton.CheckInput(InputState, false, null);
		m_HomeButton.CheckInput(InputState, false, null);
		
		// Indexes in m_CardList and m_CardInfoList match because cards were added in order. If
		// several thumbnails report a tap in one frame, each opens a popup in turn and only the
		// last one stays.
		for (int i = 0; i < m_CardList.GetNumof(); i++)
		{
			if (!m_CardList[i].IsTapped())
			{
				continue;
			}

			SystemSoundManager.GetInstance().Play(SystemSoundID.SE_Main_Button, false);

			OpenPopup(m_CardInfoList[i]);
		}
	}

	public bool IsTappedTeamingButton()
	{
		return m_TeamingButton.IsTapped();
	}

	public bool IsTappedOnceButton()
	{
		return m_OnceButton.IsTapped();
	}
	
	public bool IsTappedHomeButton()
	{
		return m_HomeButton.IsTapped();
	}

	/// <summary>
	/// Replaces any open popup. Only the teaming and once buttons lose their colliders; the home
	/// button and the thumbnails keep theirs, though Update skips them while a popup is open.
	/// </summary>
	void OpenPopup(CardInfo cardInfo)
	{
		ClosePopup();

		m_Popup = new CGachaResultPopup(cardInfo, m_ZOrder + 3, m_GameObjectFactory);

		m_TeamingButton.ColliderControl(false);
		m_OnceButton.ColliderControl(false);
		m_Popup.ColliderControl(true);
	}

	void UpdatePopup(CInputState InputState)
	{
		// The popup's card is polled for loading on every frame the popup is open.
		m_Popup.UpdateLoading();
		m_Popup.Update(InputState);
		
		if (m_Popup.IsTappedCloseButton())
		{
			SystemSoundManager.GetInstance().Play(SystemSoundID.SE_Back, true);
			
			ClosePopup();
			
			// Restores exactly the two colliders OpenPopup switched off.
			m_TeamingButton.ColliderControl(true);
			m_OnceButton.ColliderControl(true);
		}
	}

	/// <summary>
	/// Does nothing when no popup is open, which lets OpenPopup call it unconditionally.
	/// </summary>
	void ClosePopup()
	{
		if (m_Popup == null)
		{
			return;
		}
		
		m_Popup.Dispose();
		m_Popup = null;
	}
}
