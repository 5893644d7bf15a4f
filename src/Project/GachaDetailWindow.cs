/*
 * Shows HTML text in a framed, scrollable popup centered at (960, 540). The constructor builds the
 * nine-slice frame, a scroll bar and a close button around a view rectangle of the given size. The
 * web view that renders the text is created on the first Update. Each Update passes input to the
 * web view and close button, then moves the scroll bar box to the web view's scroll rate. Callers
 * poll IsCloseButtonTapped and call Dispose to release the frame, web view, button and scroll bar.
 */
using System;
using UnityEngine;
using LitJson;

namespace Project
{
	public class GachaDetailWindow
	{
		private CSimpleWebView			m_DetailWindow;
		private CSprite					m_DetailWindowCloseButton;

		private CSprite					m_Base;
		private bool					m_Loading;	//ロード開始フラグ
		private string					m_htmlText;

		private int						m_baseZorder;

		private CGameObjectFactory		m_gameObjectFactory;
		
		private Rect					m_viewRect;		//テキスト表示範囲

		private CScrollBar				m_ScrollBar;	//スクロールバー

		public GachaDetailWindow (string htmlText, Vector2 size, CGameObjectFactory gameObjectFactory)
		{
			m_gameObjectFactory = gameObjectFactory;
			m_Loading = true;
			// The parts are placed at offsets from this z order: the web view at +1, the close
			// button at +2 and the scroll bar at +3.
			m_baseZorder = 100;
			
			Vector2 center = new Vector2(960.0f, 540.0f);
			float space = 30.0f;
			// For example, size (800, 600) gives a view rectangle from (560, 240) to (1360, 840).
			m_viewRect = new Rect(center.x-(size.x*0.5f), center.y-(size.y*0.5f), size.x, size.y );
			// The frame extends 30 units past the view on every side; with the example above it is
			// (530, 210, 860, 660).
			Rect baseRect = new Rect( m_viewRect.x-space, m_viewRect.y-space,
			                         m_viewRect.width+space*2, m_viewRect.height+space*2 );

			m_Base = new CSprite ( gameObjectFactory.Create( EAssetGroup.S1100, "common_img_flame2_base" ),
                                   GetType().Name,
                                   Unity.Scene.Canvas.Layer1,
                                   Anchor.TopLeft,
                                   center,
                                   m_baseZorder,
                                   1.0f);

			m_Base.Set9Slice( baseRect.size );
			
			m_htmlText = htmlText;

			// The scroll track is the frame height minus 114. It starts 72 below the frame's top
			// edge, with its x 24 in from the frame's right edge.
			float scorllBoxHeight = baseRect.height - 64.0f - 50.0f;

			m_ScrollBar = new CScrollBar( new Vector2( baseRect.x+baseRect.width-24f, baseRect.y+32.0f+40.0f ), m_baseZorder+3, scorllBoxHeight, m_gameObjectFactory );

			m_DetailWindowCloseButton = new CSprite(
				gameObjectFactory.Create(EAssetGroup.S1700, "common_btn_close"),
				"DetailWindowCloseButton",
				Unity.Scene.Canvas.Layer1,
				Anchor.TopLeft,
				new Vector2(baseRect.x+baseRect.width, baseRect.y),
				m_baseZorder+2,
				1.0f);

			// The web view does not exist yet, so this call returns without moving the scroll box.
			UpdateScrollBoxPos();
		}

		public void Update( CInputState state )
		{
			//準備待ち
			if( CheckLoading() == true )
		 	{
				//ボタン処理
				string dmy = String.Empty;
				// dmy receives an output string from the web view that this window does not use.
				m_DetailWindow.Update( state, ref dmy );
				m_DetailWindowCloseButton.CheckInput( state );
			 }

			if( m_ScrollBar != null )
			{
				// The scroll bar updates its own position first, then its box is set to match the
				// web view's current scroll rate.
				m_ScrollBar.UpdatePos();

				UpdateScrollBoxPos();
			}
		}

		//ロード
		private bool CheckLoading()
		{
			if( m_Loading == false )
			{
				return true;
			}
			
			CreateSimpleWebView( m_htmlText );
			
			m_Loading = false;
			return true;
		}

		//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		//＝ ブラウザの生成
		//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		private void CreateSimpleWebView( string text )
		{
			//消す
			if( m_DetailWindow != null )
			{
				m_DetailWindow.Dispose();
				m_DetailWindow = null;
			}

			//新しいのを作る
			m_DetailWindow = new CSimpleWebView( 32, m_baseZorder+1,
			                                	false,
			                                	m_viewRect,
			                                	new CSimpleWebModel(text),
			                                	m_gameObjectFactory,
			                                	string.Empty  );
		}

		//閉じるボタンが押されたかどうか
		public bool IsCloseButtonTapped()
		{
			// This uses the close button directly, so it needs the window not to have been
			// disposed.
			return m_DetailWindowCloseButton.IsTapped();
		}

		public void ActiveControl( bool isActive )
		{
			// 閉じるボタンのコントロール.
			if( m_DetailWindowCloseButton != null ) {
				m_DetailWindowCloseButton.ActiveControl( isActive );
			}

			// スクロールバーのコントロール.
			if( m_ScrollBar != null ) {
				m_ScrollBar.ActiveControl( isActive );
			}
		}

		public void ColliderControl( bool isCollider )
		{
			// ボタンのコライダー制御.
			if( m_DetailWindowCloseButton != null ) {
				m_DetailWindowCloseButton.ColliderControl( isCollider );
			}
		}

		/// 破棄
		public void Dispose()
		{
			if( m_Base != null )
			{
				m_Base.Dispose();
				m_Base = null;
			}

			if( m_DetailWindow != null )
			{
				m_DetailWindow.Dispose();
				m_DetailWindow = null;
			}

			if( m_DetailWindowCloseButton != null )
			{
				m_DetailWindowCloseButton.Dispose();
				m_DetailWindowCloseButton = null;
			}

			if( m_ScrollBar != null )
			{
				m_ScrollBar.Dispose();
				m_ScrollBar = null;
			}
		}

		//スクロールボックス位置補正
		private void UpdateScrollBoxPos()
		{
			// This guard covers the time before the first Update creates the web view.
			if (m_DetailWindow == null)
			{
				return;
			}
			
			m_ScrollBar.SetBoxPosByRate( m_DetailWindow.GetScrollRate() );
		}
	}
}
