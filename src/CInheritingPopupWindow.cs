/*
 * One-message popup with a title, a centred description, an OK button and, optionally, a reset
 * button to its left. CInheritingMainView uses it to show the transfer result. The constructor
 * registers the text and buttons with the observer and gives the observer to the popup base;
 * Dispose erases them using the same observer. Tap state is read through the IsTapped methods.
 * CheckInput and UpdatePos have empty bodies, so per-frame calls to them have no effect.
 */
using UnityEngine;

/// =============================================================================
/// <summary>
/// データ引継ぎポップアップウインドウ
/// </summary>
/// =============================================================================
public class CInheritingPopupWindow
{
	CPopupBase		m_Base				= null;
	CTextSprite		m_Text				= null;
	CSprite			m_LeftButton		= null;
	CSprite			m_DecideButton		= null;

	public CInheritingPopupWindow(string TitleText, string DescriptionText, bool UseCancelButton, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
	{
		// ベース
		var PopupCenterPos = new Vector2(960, 540);
		var PopupSize = new Vector2(1170, 700);
		m_Base = new CPopupBase(
			PopupCenterPos,
			ZOrder,
			PopupSize,
			TitleText,
			true,
			GameObjectFactory, "common_img_popup_base"
		);
		m_Base.SetBase(BasePos, BaseZ);

		// 説明テキスト
		var TextPos = new Vector2(960, 600 - 80);
		m_Text = GameObjectFactory.CreateTextSprite(
			"Text",
			TextPos,
			ZOrder + 1,
			40,
			new Vector2(1400, 48)
		);
		m_Text.SetBase(BasePos, BaseZ);
		m_Text.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_Text.SetColor(Color.black);
		m_Text.SetText(DescriptionText);

		// リセットボタン
		if(UseCancelButton)
		{
			m_LeftButton = new CSprite(
				GameObjectFactory.Create(EAssetGroup.S0000, "common_btn_reset"
			    ),
				"RightButton",
				Project.Unity.Scene.Canvas.Layer1,
				Project.Anchor.TopLeft,
				new Vector2(728, 801),
				ZOrder + 1
			);
			m_LeftButton.SetBase(BasePos, BaseZ);
		}
		else
		{
			m_LeftButton = null;
		}

		// 確定ボタン
		var DecideButtonCenterPos = UseCancelButton ? new Vector2(1197, 801) : new Vector2(960, 801);

		m_DecideButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.DefaultSet, "common_btn_ok"
		    ),
			"RightButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			DecideButtonCenterPos,
			ZOrder + 1
		);
		m_DecideButton.SetBase(BasePos, BaseZ);

		m_Base.SetSpriteObserver(SpriteObserver);
		SpriteObserver.Add(m_Text);
		if(m_LeftButton != null)
		{
			SpriteObserver.Add(m_LeftButton);
		}
		SpriteObserver.Add(m_DecideButton);
	}
	public void Dispose(CSpriteObserver SpriteObserver)
	{
		// Each sprite is erased from the observer before disposal, in reverse order of creation,
		// with the base released last.
		if(m_DecideButton != null)
		{
			SpriteObserver.Erase(m_DecideButton);
			m_DecideButton.Dispose();
			m_DecideButton = null;
		}
		if(m_LeftButton != null)
		{
			SpriteObserver.Erase(m_LeftButton);
			m_LeftButton.Dispose();
			m_LeftButton = null;
		}
		if(m_Text != null)
		{
			SpriteObserver.Erase(m_Text);
			m_Text.Dispose();
			m_Text = null;
		}
		if(m_Base != null)
		{
			m_Base.Dispose(SpriteObserver);
			m_Base = null;
		}
	}
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_Text.ActiveControl(Active);
		if(m_LeftButton != null)
		{
			m_LeftButton.ActiveControl(Active);
		}
		m_DecideButton.ActiveControl(Active);
	}
	public void ColliderControl(bool Collider)
	{
		m_Base.ColliderControl(Collider);
		if(m_LeftButton != null)
		{
			m_LeftButton.ColliderControl(Collider);
		}
		m_DecideButton.ColliderControl(Collider);
	}
	public void CheckInput(CInputState InputState)
	{
	}
	public bool IsTappedResetButton()
	{
		// Returns false whenever the popup was built without a reset button.
		return ((m_LeftButton != null) && m_LeftButton.IsTapped());
	}
	public bool IsTappedCloseButton()
	{
		// Closing is reported only from the popup base's close button; OK is reported separately
		// by IsTappedDecideButton.
		return m_Base.IsTappedCloseButton();
	}
	public bool IsTappedDecideButton()
	{
		return m_DecideButton.IsTapped();
	}
	public void UpdatePos()
	{
	}
}
