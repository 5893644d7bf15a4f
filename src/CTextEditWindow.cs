/*
 * Shows a text entry popup at fixed screen coordinates. It is made of a half-black background, a
 * popup base with a title and close button, a CTextEditBox, a pencil icon, a description with an
 * optional alert icon, and left and right buttons. The caller runs CheckInput, then polls the
 * IsTapped methods and GetText. In multi-line mode the base and box grow by 200 and the lower
 * items move down by half of that.
 */
using UnityEngine;

public class CTextEditWindow
{
	CHalfBlackBackSprite m_Background;					// 池

	CPopupBase m_Base;									// ベース

	CTextEditBox m_TextEditBox;							// 入力BOX

	CSprite m_PencilIcon;								// 鉛筆

	CTextSprite m_Description;							// 説明文
	CSprite m_AlertIcon;

	CSprite m_LeftButton;								// やめるボタン
	CSprite m_RightButton;								// やるボタン
	
	public CTextEditWindow(int ZOrder, bool MultiLine,
		string Text, string TitleText, string DescriptionText, bool UseAlertIcon,
		string LeftButtonCGName, string RightButtonCGName,
		CGameObjectFactory GameObjectFactory, int maxLength = 0)
	{
		//-----------------------------------------------------------------
		// 定数

		Vector2 BasePos = new Vector2(960f, 531f);
		Vector2 TextPos = new Vector2(527f, 421f);
		Vector2 TextBoxBasePos = new Vector2(960f, 421f);
		Vector2 PencilIconPos = new Vector2(1360f, 420f);
		Vector2 DescriptionPos = new Vector2(968f, 533f);
		Vector2 CancelButtonPos = new Vector2(729f, 694f);
		Vector2 OkButtonPos = new Vector2(1192f, 694f);
		Vector2 BaseSize = new Vector2(1139f, 572f);
		Vector2 TextBoxBaseSize = new Vector2(904f, 94f);

		// For multi-line, the base height goes from 572 to 772 and the pencil, description and
		// buttons move down 100. The box position stays the same while its height and the text
		// area height grow by 200.
		float AddHeight = MultiLine ? 200f : 0f;
		if (MultiLine)
		{
			// シートのサイズを広げて中央揃え変更
			BaseSize.y += AddHeight;
			TextBoxBaseSize.y += AddHeight;
			PencilIconPos.y += AddHeight / 2f;
			DescriptionPos.y += AddHeight / 2f;
			CancelButtonPos.y += AddHeight / 2f;
			OkButtonPos.y += AddHeight / 2f;
		}

		//-----------------------------------------------------------------
		
		// 池
		m_Background = new CHalfBlackBackSprite(ZOrder, null, GameObjectFactory);

		// ベース
		m_Base = new CPopupBase(BasePos, ZOrder + 1,
			BaseSize, TitleText, true, GameObjectFactory,"common_img_popup_base");

		// テキスト入力ボックス
		m_TextEditBox = new CTextEditBox(
			Text, MultiLine, TextBoxBasePos, TextBoxBaseSize, TextPos, new Vector2(859f, 50f + AddHeight), ZOrder + 2, TextAnchor.UpperLeft, false, GameObjectFactory, null, maxLength);

		// 鉛筆
		m_PencilIcon = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "common_icon_editpen"), "PencilIcon", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 4, 1f);
		m_PencilIcon.SetPos(PencilIconPos);

		// 説明文
		m_Description = GameObjectFactory.CreateTextSprite("DescriptionText", DescriptionPos, ZOrder + 2, 30, new Vector2(BaseSize.x, 70f));
		m_Description.SetTextAlignment(TextAnchor.MiddleCenter, true);
		m_Description.SetColor(Color.black);
		m_Description.SetText(DescriptionText);
		// The description is fitted before the alert icon is placed, because that placement reads
		// its size.
		m_Description.FitRect();

		// アラートアイコン
		if (UseAlertIcon)
		{
			m_AlertIcon = new CSprite(GameObjectFactory.Create(EAssetGroup.S0000, "common_icon_alert"), "AlertIcon", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder + 2, 1f);
            // Places the icon half the description width plus its own width left of the
            // description's position. At X 968, with a fitted width of 400 and an icon 60 wide,
            // the icon X is 968 - 200 - 60 = 708.
            Vector2 AlertIconPos = m_Description.GetPos() + new Vector2(-m_Description.GetSize().x * 0.5f - m_AlertIcon.GetSize().x, 0f);
            m_AlertIcon.SetPos(AlertIconPos);
		}
		else
		{
			m_AlertIcon = null;
		}

		// やめる
		m_LeftButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S4000, LeftButtonCGName), "LeftButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, CancelButtonPos, ZOrder + 2, 1f);

		// やる
		m_RightButton = new CSprite(GameObjectFactory.Create(EAssetGroup.S1700, RightButtonCGName), "RightButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, OkButtonPos, ZOrder + 2, 1f);
	}

	public void Dispose()
	{
		// Releases the parts in reverse order of creation.
		if (m_RightButton != null) { m_RightButton.Dispose(); m_RightButton = null; }
		if (m_LeftButton != null) { m_LeftButton.Dispose(); m_LeftButton = null; }
		if (m_AlertIcon != null) { m_AlertIcon.Dispose(); m_AlertIcon = null; }
		if (m_Description != null) { m_Description.Dispose(); m_Description = null; }
		if (m_PencilIcon != null) { m_PencilIcon.Dispose(); m_PencilIcon = null; }
		if (m_TextEditBox != null) { m_TextEditBox.Dispose(null); m_TextEditBox = null; }
		if (m_Base != null) { m_Base.Dispose(null); m_Base = null; }
		if (m_Background != null) { m_Background.Dispose(); m_Background = null; }
	}

	public void ActiveControl(bool Active)
	{
		if (m_Background != null) { m_Background.ActiveControl(Active); }
		if (m_Base != null) { m_Base.ActiveControl(Active); }
		if (m_TextEditBox != null) { m_TextEditBox.ActiveControl(Active); }
		if (m_PencilIcon != null) { m_PencilIcon.ActiveControl(Active); }
		if (m_Description != null) { m_Description.ActiveControl(Active); }
		if (m_AlertIcon != null) { m_AlertIcon.ActiveControl(Active); }
		if (m_LeftButton != null) { m_LeftButton.ActiveControl(Active); }
		if (m_RightButton != null) { m_RightButton.ActiveControl(Active); }
	}

	public void ColliderControl(bool Collider)
	{
		// The background, pencil, description and alert icon are display only and get no collider
		// control.
		if (m_Base != null) { m_Base.ColliderControl(Collider); }
		if (m_TextEditBox != null) { m_TextEditBox.ColliderControl(Collider); }
		if (m_LeftButton != null) { m_LeftButton.ColliderControl(Collider); }
		if (m_RightButton != null) { m_RightButton.ColliderControl(Collider); }
	}

	//-----------------------------------------------------------------
	// CTextEditWindow public

	public void CheckInput(CInputState InputState)
	{
		m_Base.CheckInput(InputState);
		m_LeftButton.CheckInput(InputState);
		m_RightButton.CheckInput(InputState);

		m_TextEditBox.CheckInput(InputState);
	}

	public bool IsTappedLeftButton()
	{
		return m_LeftButton.IsTapped();
	}
	public bool IsTappedRightButton()
	{
		return m_RightButton.IsTapped();
	}
	public bool IsTappedCloseButton()
	{
		return m_Base.IsTappedCloseButton();
	}

	public void SetEnableRightButton(bool Enable)
	{
		// Disabling turns the collider off and halves the alpha. A later ColliderControl call sets
		// the collider again but leaves the alpha as it is.
		m_RightButton.ColliderControl(Enable);
		m_RightButton.SetAlpha(Enable ? 1f : 0.5f);
	}

	public string GetText()
	{
		// Returns an empty string after Dispose, once the box is gone.
		if (m_TextEditBox == null)
		{
			return string.Empty;
		}
		return m_TextEditBox.GetText();
	}
}
