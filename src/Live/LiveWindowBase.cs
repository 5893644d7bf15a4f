/*
 * Base for popups used during a live. The constructor builds a group named after the concrete
 * class, a "childs" group used for scaling, a gray layer, a 9-sliced base panel and the title,
 * then calls the subclass's InitWindow. Add is overridden so that every child goes under
 * m_childParent, and SetChildScale then scales all content together. Show starts a 0.3 s state
 * that Update plays by scaling the children from 0 to 1.
 */
using UnityEngine;
using System;

namespace Live
{
	// ウインドウ系のアセットのベース(ライブ内で使用するポップ的なアセットに使ってください)
	public abstract class LiveWindowBase : LiveUIBase
	{
		// 状態
		protected enum LiveWindowState
		{
			None,		// 何もしてない
			Fadein,		// 出現させる
			Fadeout,	// 消滅させる
		}

		protected GameObject m_parentObj;
		protected GameObject m_childParent;

		// グレーレイヤー
		protected LiveGraphic m_grayLayer;
		// ベースの画像
		protected LiveGraphic m_baseGraphic;
		// タイトル
		protected LiveText m_titleText;
		// フォント
		protected Font m_font;

		// 現在の状態
		protected LiveWindowState m_nowState;
		// アニメーション時間
		private float m_animTime;
		// 現在の時間
		private float m_nowTime;

		protected abstract void InitWindow();

		public abstract void SetTouchEnabled( bool isTouchEnabled );

		/// <summary>
		/// InitWindow runs inside this constructor, before any derived constructor body, so derived
		/// fields set there are not yet assigned.
		/// </summary>
		public LiveWindowBase( Font font, string title )
		{
			Init( font, title );
		}

		private void Init( Font font, string title )
		{
			// フォントの選定
			m_font = font;

			// 現在のクラスと同じ名前のゲームオブジェクト
			m_parentObj = GraphicsControl.CreateGroup( LiveCommon.grpSystem, GetType().Name );
			m_parentObj.transform.localPosition = Vector3.zero;
			// サイズ変更用の親
			m_childParent = GraphicsControl.CreateGroup( m_parentObj, "childs" );
			m_childParent.transform.localPosition = new Vector3( 0f, 0f, -1.2f );
			Add( m_childParent );

			Add( m_parentObj );

			// グレーレイヤー
			m_grayLayer = GraphicsControl.CreateGrayLayer( LiveSpriteShader.Type.UI );
			m_grayLayer.SetParent( m_parentObj );
			Add( m_grayLayer );

			// ベース画像
			m_baseGraphic = LiveCommon.popupBase.Clone();
			m_baseGraphic.SetName( "Base" );
			Add( m_baseGraphic );
			
			// サイズ これを標準で使う
			var size = new Vector2( 200f, 150f );
			m_baseGraphic.SetSize( size );
			// 基準が決められているものではないので 9スライス
			m_baseGraphic.Slice9( 40f, 0.8f );
			m_baseGraphic.SetScale( 0.025f );

			// ポジション
			var scale = (Vector2)m_baseGraphic.GetLocalScale();
			// Example: 200 x 150 at scale 0.025 is 5 x 3.75, so yPos is 1.875 and the base is
			// shifted by (-2.5, -1.875), half its scaled size.
			var yPos = ( size.y * scale.y ) / 2f;
			m_baseGraphic.SetPos( new Vector3( size.x * scale.x / -2f, -yPos, 0.1f ) );

			// タイトルの部分
			m_titleText = LiveText.Create( title, font, 60 );
			Add( m_titleText );
			m_titleText.SetAnchor( TextAnchor.UpperCenter );
			m_titleText.SetPos( new Vector3( 0f, yPos - 25f, 0f ) );
			m_titleText.SetName( "Title" );

			// 初期動作
			InitWindow();
		}

		/// <summary>
		/// Whatever parent a caller set earlier, the child ends up under m_childParent.
		/// </summary>
		protected override void Add( LiveMeshBase child )
		{
			base.Add( child );
			child.SetParent( m_childParent );
		}

		/// <summary>
		/// A null button reads as not tapped, so windows can poll a button they did not create.
		/// </summary>
		protected bool CheckTapButton( LiveButton btn )
		{
			// ボタンが無ければ選択不能
			if( btn == null )
			{
				return false;
			}

			if( btn.IsTapped() )
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		protected void Show()
		{
			// 出現モード
			m_nowState = LiveWindowState.Fadein;

			m_nowTime = 0f;
			// The duration is fixed at 0.3 s; calling Show again restarts the timer from zero.
			m_animTime = 0.3f;
		}

		protected void SetChildScale(Vector3 scale)
		{
			m_childParent.transform.localScale = scale;
		}

		public virtual void Update()
		{
			if( m_nowState == LiveWindowState.None )
			{
				return;
			}

			m_nowTime += Time.deltaTime;
			// Example: 0.15 s into 0.3 s gives x 0.5 and half scale; once x reaches 1 it is
			// clamped, so the final scale is exactly 1 (or 0 when fading out), and the state
			// returns to None.
			float x = m_nowTime / m_animTime;
			bool isEnd = false;

			if( 1.0f <= x )
			{
				isEnd = true;
				x = 1.0f;
			}

			switch( m_nowState )
			{
				case LiveWindowState.Fadein:
					SetChildScale( Vector3.one * x );
					break;
				case LiveWindowState.Fadeout:
					SetChildScale( Vector3.one - ( Vector3.one * x ) );
					break;
			}

			if( isEnd )
			{
				m_nowState = LiveWindowState.None;
			}
		}
	}
}
