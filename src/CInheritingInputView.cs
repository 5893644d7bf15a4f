/*
 * Password-setting popup for data transfer, made of a popup base with title and close button, an
 * instruction text, a password edit box pre-filled with the stored password, and cancel and decide
 * buttons. The constructor registers the text and buttons with the sprite observer and hands it to
 * the popup base; Dispose erases them again, so both calls need the same observer. CheckInput is
 * meant to run every frame: it feeds input to the edit box, then enables or greys out the decide
 * button based on the current text. The owner reads the outcome through IsTappedCancelButton,
 * IsTappedDecideButton and GetPasswordText.
 */
using UnityEngine;

/// =============================================================================
/// <summary>
/// データ引継ぎビュー
/// </summary>
/// =============================================================================
public class CInheritingInputView
{
	CPopupBase			m_Base						= null;
	CTextSprite			m_Text						= null;
	CTextEditBox		m_PasswordTextEditBox		= null;
	CTextSprite			m_PasswordText				= null;
	CSprite				m_CancelButton				= null;
	CSprite				m_DecideButton				= null;

	public CInheritingInputView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
	{
		// ベース
		var PopupCenterPos = new Vector2(960, 540);
		// The popup is centred at (960, 540) with size 1170×700. The positions below are absolute
		// screen coordinates, not offsets from the popup.
		var PopupSize = new Vector2(1170, 700);
		m_Base = new CPopupBase(
			PopupCenterPos,
			ZOrder,
			PopupSize,
			"データ引継ぎ",
			true,
			GameObjectFactory, "common_img_popup_base"
		);
		m_Base.SetBase(BasePos, BaseZ);

		// 説明テキスト
		var TextPos = new Vector2(960, 401 - 80);
		m_Text = GameObjectFactory.CreateTextSprite(
			"Text",
			TextPos,
			ZOrder + 1,
			40,
			new Vector2(1400, 48)
		);
		m_Text.SetBase(BasePos, BaseZ);
		m_Text.SetTextAlignment(TextAnchor.UpperCenter, false);
		m_Text.SetPivot(new Vector2(0.5f, 0.5f));
		m_Text.SetColor(Color.black);
		m_Text.SetText(
			"引継ぎに必要な情報を設定します。" +
			"\n英数字からなるパスワードを設定してください。" +
			"\nパスワードは7文字以上である必要があります。"
		);

		// パスワード入力
		var FirstTextSpritePos = new Vector2(1070, 637);
		var FirstTextSpriteSize = new Vector2(680, 90);
		var SecondTextSpritePos = new Vector2(770, 637);
		var SecondTextSpriteSize = new Vector2(660, 90);
		// The stored password from the global game data pre-fills the box. Null is replaced by an
		// empty string so the edit box always starts with a string.
		string Password = GameData.inst.m_userTakeOverList.getPassword();
		if(Password == null)
		{
			Password = string.Empty;
		}
		// The edit box manages its own sprites. It is not added to the observer here, and its
		// Dispose receives the observer instead.
		m_PasswordTextEditBox = new CTextEditBox(
			Password,
			false,
			FirstTextSpritePos,
			FirstTextSpriteSize,
			SecondTextSpritePos,
			SecondTextSpriteSize,
			ZOrder + 1,
			TextAnchor.MiddleLeft,
			true, GameObjectFactory, null, 20, "common_img_input_textbox"
		);
		m_PasswordTextEditBox.SetBase(BasePos, BaseZ);

		// パスワードテキスト
		var PasswordTextPos = new Vector2(481, 637);
		m_PasswordText = GameObjectFactory.CreateTextSprite(
			"PasswordText",
			PasswordTextPos,
			ZOrder + 1,
			40,
			new Vector2(256, 48)
		);
		m_PasswordText.SetBase(BasePos, BaseZ);
		m_PasswordText.SetColor(Color.black);
		m_PasswordText.SetText("パスワード:");

		// キャンセルボタン
		m_CancelButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.DefaultSet, "common_btn_cancel"
		    ),
			"RightButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(728, 781),
			ZOrder + 1
		);
		m_CancelButton.SetBase(BasePos, BaseZ);

		// 確定ボタン
		m_DecideButton = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S0000, "common_btn_decision"
		    ),
			"RightButton",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			new Vector2(1197, 781),
			ZOrder + 1
		);
		m_DecideButton.SetBase(BasePos, BaseZ);

		// Only the text sprites and buttons are registered directly; the popup base is given the
		// observer to register its own parts.
		m_Base.SetSpriteObserver(SpriteObserver);
		SpriteObserver.Add(m_Text);
		SpriteObserver.Add(m_PasswordText);
		SpriteObserver.Add(m_CancelButton);
		SpriteObserver.Add(m_DecideButton);
	}
	public void Dispose(CSpriteObserver SpriteObserver)
	{
		// Sprites are erased from the observer before being disposed, in reverse order of
		// creation, with the popup base released last.
		if(m_DecideButton != null)
		{
			SpriteObserver.Erase(m_DecideButton);
			m_DecideButton.Dispose();
			m_DecideButton = null;
		}
		if(m_CancelButton != null)
		{
			SpriteObserver.Erase(m_CancelButton);
			m_CancelButton.Dispose();
			m_CancelButton = null;
		}
		if(m_PasswordText != null)
		{
			SpriteObserver.Erase(m_PasswordText);
			m_PasswordText.Dispose();
			m_PasswordText = null;
		}
		if(m_PasswordTextEditBox != null)
		{
			m_PasswordTextEditBox.Dispose(SpriteObserver);
			m_PasswordTextEditBox = null;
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
		m_PasswordTextEditBox.ActiveControl(Active);
		m_PasswordText.ActiveControl(Active);
		m_CancelButton.ActiveControl(Active);
		m_DecideButton.ActiveControl(Active);
	}
	/// <summary>
	/// Only the base, edit box and buttons have their colliders toggled; the two text sprites never
	/// take input.
	/// </summary>
	public void ColliderControl(bool Collider)
	{
		m_Base.ColliderControl(Collider);
		m_PasswordTextEditBox.ColliderControl(Collider);
		m_CancelButton.ColliderControl(Collider);
		m_DecideButton.ColliderControl(Collider);
	}
	public void CheckInput(CInputState InputState)
	{
		// The edit box processes input first, so the validity check below sees the text as edited
		// this frame.
		m_PasswordTextEditBox.CheckInput(InputState);

		// ボタンの押せる押せない更新
		bool CanDecideButton = CStartInheritingInputView.IsSafePasswordText(m_PasswordTextEditBox.GetText());
		m_DecideButton.ColliderControl(CanDecideButton);
		m_DecideButton.SetAlpha(CanDecideButton ? 1.0f : 0.5f);
	}
	public bool IsTappedCancelButton()
	{
		// Cancelling is reported for either the popup's own close button or the explicit cancel
		// button.
		return m_Base.IsTappedCloseButton() || m_CancelButton.IsTapped();
	}
	public bool IsTappedDecideButton()
	{
		return m_DecideButton.IsTapped();
	}
	public void UpdatePos()
	{
		m_PasswordTextEditBox.UpdatePos();
	}
	public string GetPasswordText()
	{
		return m_PasswordTextEditBox.GetText();
	}
}
