/*
 * Builds the pause menu with give-up and resume buttons. InitWindow shrinks the content to zero
 * and calls Show at once, so the base Update grows it to full size over 0.3 s. Callers poll
 * IsTapGiveUpButton and IsTapCancelButton.
 */
using UnityEngine;
using GameStatus;

namespace Live
{
	// ライブ中のメニュー
	public class LiveMenu : LiveWindowBase
	{
		private const string TITLE = "一時停止";

		private LiveButton m_giveUpButton;
		private LiveButton m_cancelButton;

		public LiveMenu( Font font ) : base( font, TITLE )
		{
		}

		protected override void InitWindow()
		{
			m_giveUpButton = LiveButton.Create( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnGiveup ) );
			m_giveUpButton.SetName( "GiveUpButton" );
			Add( m_giveUpButton );
			m_giveUpButton.SetPos( new Vector3( -273f, -48f ) );

			m_cancelButton = LiveButton.Create( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnLive ) );
			m_cancelButton.SetName( "CancelButton" );
			Add( m_cancelButton );
			m_cancelButton.SetPos( new Vector3( 205, -48 ) );

			// 可視化はすべて非表示にする
			SetChildScale( Vector3.zero );
			// Show comes after the zero scale so the pop-in starts from nothing; it only
			// progresses while the inherited Update is called each frame.
			this.Show(); // ここで表示
		}

		public override void SetTouchEnabled( bool isTouchEnabled )
		{
			if( m_giveUpButton != null )
			{
				m_giveUpButton.SetTouchEnabled( isTouchEnabled );
			}

			if( m_cancelButton != null )
			{
				m_cancelButton.SetTouchEnabled( isTouchEnabled );
			}
		}

		public bool IsTapGiveUpButton()
		{
			return CheckTapButton( m_giveUpButton );
		}

		public bool IsTapCancelButton()
		{
			return CheckTapButton( m_cancelButton );
		}
	}
}
