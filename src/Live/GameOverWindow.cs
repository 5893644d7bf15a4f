/*
 * Builds the continue-or-give-up window shown after the stamina runs out. InitWindow creates the
 * buttons, the message and a money preview, then hides all content at zero scale with touch off
 * and starts a GameOverAnime. Update waits until the window is idle, polls that animation, and
 * disposes of it once it ends. It then calls the retire callback if the player cannot pay the
 * continue price; otherwise it shows the window and enables touch. Callers poll
 * IsTapContinueButton and IsTapRetireButton.
 */
using UnityEngine;
using System;
using GameStatus;

namespace Live
{
	// ゲームオーバーウインドウ
	public class GameOverWindow : LiveWindowBase
	{
		private const string TITLE = "ライブ失敗…";
		private LiveButton m_continueButton;
		private LiveButton m_retireButton;

		private GameOverAnime m_gameoverAnime;

		/// <summary>
		/// リタイアするときに呼ばれるメソッド
		/// </summary>
		private Action OnRetire;

		/// <summary>
		/// リトライ時の金額
		/// </summary>
		private int m_retryMoney;

		/// <summary>
		/// The retire action may be null; it is invoked from Update only when the continue price
		/// cannot be paid.
		/// </summary>
		public GameOverWindow( Font font, Action retire ) : base( font, TITLE )
		{
			OnRetire = retire;
		}

		protected override void InitWindow()
		{
			m_retireButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "あきらめる", m_font, 45, Color.black );
			m_retireButton.SetName( "RetireButton" );
			Add( m_retireButton );
			m_retireButton.SetScaleX( 0.7f );
			m_retireButton.SetPos( new Vector3( -285, -180 ) );

			// リトライ代
			m_retryMoney = GameData.inst.m_baseSystemPriceList.GetSystemPrice( BaseSystemPriceList.SystemPriceID.Continue ).m_price;

			// m_retryMoney is read once in InitWindow and used both for this label and for the
			// affordability check in Update.
			m_continueButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), string.Format( "{0}で続きからプレイ", m_retryMoney ), m_font, 40, Color.black );
			m_continueButton.SetName( "CancelButton" );
			Add( m_continueButton );
			m_continueButton.SetScaleX( 1.05f );
			m_continueButton.SetTextPos( new Vector3( 10f, 0f, 0f ) );
			m_continueButton.SetPos( new Vector3( 203f, -180f ) );

			var icon = LiveSprite.Create( LiveCommon.GetSpriteCache( LiveCommon.UISprite.IconOrb ), LiveSpriteShader.Type.UI );
			// The orb icon is added to the continue button rather than to the window.
			m_continueButton.Add( icon );
			icon.SetName( "icon" );
			icon.SetPos( new Vector3( -36.2f, -180f, -0.1f ) );

			// メッセージ
			var message = LiveText.Create( "メンバーのスタミナが0になりました。\nスタミナを回復してライブを再開しますか？", m_font, 45, Color.black );
			Add( message );
			message.SetName( "MessageText" );
			message.SetAnchor( TextAnchor.UpperLeft );
			message.SetPos( new Vector3( -461f, 109f ) );

			// 所持金
			var haveMoney = GameData.inst.m_itemList.getItemNum( ItemIDType.MoneyPiece );

			// リトライ後
			string str = string.Format( " {0} → {1}", haveMoney, haveMoney - m_retryMoney );

			// The preview shows the money held and the money left after paying, for example 10
			// held with a price of 5 gives " 10 → 5".
			var moneyText = LiveText.Create( str, m_font, 45, Color.black );
			Add( moneyText );
			moneyText.SetName( "MoneyText" );
			moneyText.SetAnchor( TextAnchor.MiddleCenter );
			moneyText.SetPos( new Vector3( 0f , -80f ) );
			
			// オーブっぽい
			var moneyIcon = LiveSprite.Create( LiveCommon.GetSpriteCache( LiveCommon.UISprite.IconOrb ), LiveSpriteShader.Type.UI );
			Add( moneyIcon );
			moneyIcon.SetName( "icon" );
			var moneyPos = moneyText.GetPos();
			// Puts the icon 40 units left of the centred text's left edge: text at x 0 and 300
			// wide gives x = 0 - (40 + 150) = -190.
			moneyPos.x -= 40 + ( moneyText.GetSize().x / 2f );
			moneyIcon.SetPos( moneyPos );

			// 表示しない
			SetTouchEnabled( false );
			// Zero scale hides every child until Show's fade-in scales them back to full size, and
			// touch stays off meanwhile.
			SetChildScale( Vector3.zero );

			// アニメーションの初期化
			m_gameoverAnime = new GameOverAnime();
		}

		public override void SetTouchEnabled( bool isTouchEnabled )
		{
			if( m_continueButton != null )
			{
				m_continueButton.SetTouchEnabled( isTouchEnabled );
			}

			if( m_retireButton != null )
			{
				m_retireButton.SetTouchEnabled( isTouchEnabled );
			}
		}

		public override void Update()
		{
			base.Update();

			// ウインドウの表示状態じゃない場合は終了する
			if( m_nowState != LiveWindowState.None )
			{
				// During a fade the base Update does the scaling; the game-over check runs only in
				// None, which is also the initial state.
				return;
			}

			// ゲームオーバー画像のアニメーションが終了したら表示
			if( m_gameoverAnime != null )
			{
				if( m_gameoverAnime.IsAnimationEnd() )
				{
					// アニメーションの破棄
					m_gameoverAnime.Dispose();
					// Clearing the reference makes this branch run once, so the retire callback or
					// Show happens a single time.
					m_gameoverAnime = null;

					// リトライ判定
					bool isNotMonePi = m_retryMoney > GameData.inst.m_itemList.getItemNum( ItemIDType.MoneyPiece );
					// The check uses the money held now, not at InitWindow; holding exactly the
					// price counts as enough.
					if( isNotMonePi )
					{
						// リトライ不可能 即リタイア
						if( OnRetire != null )
						{
							OnRetire();
						}
					}
					else
					{
						// ウインドウを表示する
						Show();
						SetTouchEnabled( true );
					}
				}
			}
		}


		public bool IsTapContinueButton()
		{
			return CheckTapButton( m_continueButton );
		}

		public bool IsTapRetireButton()
		{
			return CheckTapButton( m_retireButton );
		}
	}
}
