/*
 * Builds the shared frame for a popup: a 9-sliced background, a title text band across its top and
 * an optional close button, all created through the factory at consecutive Z orders (ZOrder, +1,
 * +2). Every other method passes its call on to these parts and skips the close button when it was
 * not created. Dispose and SetSpriteObserver work as a pair: sprites added to an observer are
 * erased from it only when the same observer is passed to Dispose.
 */
using UnityEngine;

//ポップアップウィンドウのベース
public class CPopupBase
{
	private CSprite	m_Base;					//背景画像
	private CTextSprite	m_TitleText;		//タイトル文字
	private CSprite	m_CloseButton;			//バツボタン

	public CPopupBase( Vector2 Pos, int ZOrder, Vector2 Size, string TitleText, bool UseCloseButton, CGameObjectFactory GameObjectFactory, string BaseCGName = "common_img_popup_base" )
	{
		//背景
		m_Base		= new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, BaseCGName ), "PopupBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder, 1.0f );
		m_Base.Set9Slice( Size );

		//タイトル文字
		float TitleAreaHeight	= 101;	//タイトル文字のエリアの高さ
		// Treating Pos as the window center, this puts the title band's center half a band below
		// the top edge; for Size.y 540 the vertical offset is -270 + 50.5 = -219.5.
		Vector2 TitlePos		= Pos + new Vector2( 0.0f, -Size.y * 0.5f + TitleAreaHeight * 0.5f );
		m_TitleText	= GameObjectFactory.CreateTextSprite( "TitleText", TitlePos, ZOrder + 1, 48, new Vector2( Size.x, TitleAreaHeight ) );
		m_TitleText.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_TitleText.SetText( TitleText );

		if( UseCloseButton )
		{
			//とじるボタン
			Vector2 ButtonPos	= Pos + new Vector2( Size.x * 0.5f, -Size.y * 0.5f );
			// The button position, measured from the same center, is the window's top-right
			// corner, Pos + (Size.x / 2, -Size.y / 2).
			m_CloseButton	= new CSprite( GameObjectFactory.Create( EAssetGroup.DefaultSet, "common_btn_close" ), "CloseButton", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, ButtonPos, ZOrder + 2, 1.0f );
		}
		else
		{
			m_CloseButton	= null;
		}
	}

	/// <summary>
	/// Releases the parts in reverse creation order and nulls each one, so a second call does
	/// nothing; with a null observer the sprites are only disposed.
	/// </summary>
	public void	Dispose( CSpriteObserver SpriteObserver = null )
	{
		if( m_CloseButton != null )
		{
			if( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_CloseButton );
			}

			m_CloseButton.Dispose();
			m_CloseButton	= null;
		}

		if( m_TitleText != null )
		{
			if( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_TitleText );
			}

			m_TitleText.Dispose();
			m_TitleText	= null;
		}

		if( m_Base != null )
		{
			if( SpriteObserver != null )
			{
				SpriteObserver.Erase( m_Base );
			}

			m_Base.Dispose();
			m_Base	= null;
		}
	}

	public void ActiveControl( bool Active )
	{
		if( m_Base != null )
		{
			m_Base.ActiveControl( Active );
		}
		if( m_TitleText != null )
		{
			m_TitleText.ActiveControl( Active );
		}
		if( m_CloseButton != null )
		{
			m_CloseButton.ActiveControl( Active );
		}
	}

	public void	ColliderControl( bool Collider )
	{
		if( m_CloseButton != null )
		{
			m_CloseButton.ColliderControl( Collider );
		}
	}

	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		m_Base.SetBase( BasePos, BaseZ );
		m_TitleText.SetBase( BasePos, BaseZ );

		if( m_CloseButton != null )
		{
			m_CloseButton.SetBase( BasePos, BaseZ );
		}
	}

	public void SetSpriteObserver( CSpriteObserver SpriteObserver )
	{
		SpriteObserver.Add( m_Base );
		SpriteObserver.Add( m_TitleText );
		SpriteObserver.Add( m_CloseButton );
	}

	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_TitleText.UpdatePos();

		if( m_CloseButton != null )
		{
			m_CloseButton.UpdatePos();
		}
	}

	/// <summary>
	/// Only the close button takes input; the background and title are never checked.
	/// </summary>
	public void	CheckInput( CInputState InputState )
	{
		if( m_CloseButton != null )
		{
			m_CloseButton.CheckInput( InputState, false );
		}
	}

	public void	ClearInput()
	{
		if( m_CloseButton != null )
		{
			m_CloseButton.ClearInput();
		}
	}

	/// <summary>
	/// A popup built without a close button always reports false here.
	/// </summary>
	public bool	IsTappedCloseButton()
	{
		if( m_CloseButton == null )
		{
			return false;
		}

		return m_CloseButton.IsTapped();
	}
}
