/*
 * Controller for the data-transfer screen. It owns a half-black background that lives as long as
 * the view, plus at most one foreground window: either the password input view or the result
 * popup. Opening either window first closes both, so the two are never shown together. The owner
 * calls Update each frame, polls the IsTapped methods to decide what to open next, and calls
 * UpdateTransition while fading. The stored z-order, bases, observer and factory let windows be
 * created later at ZOrder + 1, above the background.
 */
using UnityEngine;

/// =============================================================================
/// <summary>
/// データ引継ぎメインビュー
/// </summary>
/// =============================================================================
public class CInheritingMainView
{
	int						m_ZOrder					= 0;
	CSpriteBasePos			m_BasePos					= null;
	CSpriteBaseZ			m_BaseZ						= null;
	CSpriteObserver			m_SpriteObserver			= null;
	CGameObjectFactory		m_GameObjectFactory			= null;

	CHalfBlackBackSprite	m_Background				= null;
	CInheritingInputView	m_InputView					= null;
	CInheritingPopupWindow	m_ResultPopup				= null;

	public CInheritingMainView(int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory)
	{
		m_ZOrder = ZOrder;
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		m_SpriteObserver = SpriteObserver;
		m_GameObjectFactory = GameObjectFactory;

		// 背景
		m_Background = new CHalfBlackBackSprite(
			ZOrder,
			BaseZ, GameObjectFactory
		);

		// データ入力画面
		m_InputView = null;

		// 結果ポップアップ
		m_ResultPopup = null;
	}
	/// <summary>
	/// Windows are closed before the background, using the observer passed in rather than the
	/// stored one.
	/// </summary>
	public void Dispose(CSpriteObserver SpriteObserver)
	{
		CloseResultPopup(SpriteObserver);
		CloseInputView(SpriteObserver);

		if(m_Background != null)
		{
			m_Background.Dispose();
			m_Background = null;
		}
	}
	public void ActiveControl(bool Active)
	{
		if(m_InputView != null)
		{
			m_InputView.ActiveControl(Active);
		}
		if(m_ResultPopup != null)
		{
			m_ResultPopup.ActiveControl(Active);
		}
	}
	public void ColliderControl(bool Collider)
	{
		if(m_InputView != null)
		{
			m_InputView.ColliderControl(Collider);
		}
		if(m_ResultPopup != null)
		{
			m_ResultPopup.ColliderControl(Collider);
		}
	}
	/// <summary>
	/// Both close helpers ignore an absent window, so this works whichever window, if any, is open.
	/// </summary>
	private void CloseAllPopup()
	{
		CloseResultPopup(m_SpriteObserver);
		CloseInputView(m_SpriteObserver);
	}
	public void OpenInputView()
	{
		CloseAllPopup();

		m_InputView = new CInheritingInputView(m_ZOrder + 1, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameObjectFactory);
		// A newly opened window has its colliders enabled immediately so it can be tapped on its
		// first frame.
		m_InputView.ColliderControl(true);
	}
	private void CloseInputView(CSpriteObserver SpriteObserver)
	{
		if(m_InputView != null)
		{
			m_InputView.Dispose(SpriteObserver);
			m_InputView = null;
		}
	}
	/// <summary>
	/// ShowResetButton becomes the popup's UseCancelButton flag, which adds a reset button to the
	/// left of OK.
	/// </summary>
	public void OpenResultPopup(string UserIDText, string PasswordText, bool ShowResetButton)
	{
		CloseAllPopup();

		// The first three lines are wrapped in a rich-text red colour tag. The code and password
		// lines follow in the text's default colour.
		var DescriptionText =
			"<color=red>引継ぎコードとパスワードは大切に保管してください。" +
			"\n異なるOS間で想い出のカケラを引継ぐ事はできません。" +
			"\n※詳しくはヘルプを参照してください。</color>" +
			"\n" +
			"\n引継ぎコード:" + UserIDText +
			"\nパスワード:" + PasswordText;

		m_ResultPopup = new CInheritingPopupWindow("データ引継ぎ", DescriptionText, ShowResetButton, m_ZOrder + 1, m_BasePos, m_BaseZ, m_SpriteObserver, m_GameObjectFactory);
		m_ResultPopup.ColliderControl(true);
	}
	private void CloseResultPopup(CSpriteObserver SpriteObserver)
	{
		if(m_ResultPopup != null)
		{
			m_ResultPopup.Dispose(SpriteObserver);
			m_ResultPopup = null;
		}
	}
	public void UpdatePos()
	{
		m_Background.UpdatePos();
		if(m_InputView != null)
		{
			m_InputView.UpdatePos();
		}
		if(m_ResultPopup != null)
		{
			m_ResultPopup.UpdatePos();
		}
	}
	/// <summary>
	/// Rate is used directly as the background alpha: 0 leaves it fully transparent and 1 fully
	/// opaque.
	/// </summary>
	public void UpdateTransition(float Rate)
	{
		m_Background.SetAlpha(Rate);
		UpdatePos();
	}
	public void Update(CInputState InputState)
	{
		if(m_InputView != null)
		{
			m_InputView.CheckInput(InputState);
		}
		if(m_ResultPopup != null)
		{
			m_ResultPopup.CheckInput(InputState);
		}
	}
	/// <summary>
	/// Each IsTapped method returns false when its window is absent, so it can be polled in any
	/// state.
	/// </summary>
	public bool IsTappedDecideButton()
	{
		if((m_InputView != null) && m_InputView.IsTappedDecideButton())
		{
			return true;
		}
		return false;
	}
	public bool IsTappedResetButton()
	{
		if((m_ResultPopup != null) && m_ResultPopup.IsTappedResetButton())
		{
			return true;
		}
		return false;
	}
	public bool IsTappedResultPopupOKButton()
	{
		if((m_ResultPopup != null) && m_ResultPopup.IsTappedDecideButton())
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Cancelling covers both windows: the input view's cancel or close button, and the result
	/// popup's close button.
	/// </summary>
	public bool IsTappedCancelButton()
	{
		if((m_InputView != null) && m_InputView.IsTappedCancelButton())
		{
			return true;
		}
		if((m_ResultPopup != null) && m_ResultPopup.IsTappedCloseButton())
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Precondition: the input view must be open, because m_InputView is dereferenced without a
	/// check.
	/// </summary>
	public string GetPasswordText()
	{
		return m_InputView.GetPasswordText();
	}
}
