/*
 * Builds a confirmation popup in YES_NO or OK layout. The base constructor calls the parameterless
 * InitWindow, which is empty because the layout is not stored yet; the constructor then calls the
 * typed overload to build the buttons and an empty message text. In OK layout the negative button
 * stays null, so its tap check returns false and its title setter does nothing. The texts are
 * filled in afterwards through SetMessage, SetTitle and the button title setters.
 */
using UnityEngine;
using GameStatus;

namespace Live
{
	// ライブ内メッセージウインドウ
	public class LiveMessageWindow : LiveWindowBase
	{
		/// <summary>
		/// メッセージウインドウの種類
		/// </summary>
		public enum MessageWindowType
		{
			YES_NO = 0,
			OK,
		}

		private const string TITLE = "確認";
		
		private LiveButton m_positiveButton;
		private LiveButton m_negativeButton;

		private LiveText m_messageText;
		private MessageWindowType m_windowType;

		public LiveMessageWindow( Font font, MessageWindowType type = MessageWindowType.YES_NO ) : base( font, TITLE )
		{
			InitWindow( type );
		}

		/// <summary>
		/// Left empty because it runs inside the base constructor, before the window type is known.
		/// </summary>
		protected override void InitWindow()
		{

		}

		/// <summary>
		/// YES_NO puts yes on the right at 203 and no on the left at -203; OK puts a single button
		/// in the centre.
		/// </summary>
		private void InitWindow( MessageWindowType type )
		{
			m_windowType = type;

			switch( type )
			{
				case MessageWindowType.YES_NO:
					m_positiveButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "はい", m_font, 50, Color.black );
					m_positiveButton.SetName( "PositiveButton" );
					Add( m_positiveButton );
					m_positiveButton.SetScaleX( 0.7f );
					m_positiveButton.SetPos( new Vector3( 203, -180 ) );

					m_negativeButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "いいえ", m_font, 50, Color.black );
					m_negativeButton.SetName( "NegativeButton" );
					Add( m_negativeButton );
					m_negativeButton.SetScaleX( 0.7f );
					m_negativeButton.SetPos( new Vector3( -203, -180 ) );
					break;
				case MessageWindowType.OK:
					m_positiveButton = LiveButton.CreateText( LiveCommon.GetSpriteCache( LiveCommon.UISprite.BtnEmptyOn ), "ＯＫ", m_font, 50, Color.black );
					m_positiveButton.SetName( "OKButton" );
					Add( m_positiveButton );
					m_positiveButton.SetScaleX( 0.7f );
					m_positiveButton.SetPos( new Vector3( 0f, -180f ) );
					break;
			}

			m_messageText = LiveText.Create( string.Empty, m_font, 45, Color.black );
			Add( m_messageText );
			m_messageText.SetName( "MessageText" );
			m_messageText.SetAnchor( TextAnchor.UpperLeft );
			m_messageText.SetPos( new Vector3( -461f, 109f ) );
		}

		/// <summary>
		/// Only valid after construction, because the message text is created in the constructor.
		/// </summary>
		public void SetMessage( string message )
		{
			m_messageText.SetText( message );
		}

		public override void SetTouchEnabled( bool isTouchEnabled )
		{
			if( m_positiveButton != null )
			{
				m_positiveButton.SetTouchEnabled( isTouchEnabled );
			}

			if( m_negativeButton != null )
			{
				m_negativeButton.SetTouchEnabled( isTouchEnabled );
			}
		}

		/// <summary>
		/// Returns false in OK layout, since CheckTapButton treats the null negative button as not
		/// tapped.
		/// </summary>
		public bool IsTapNegativeButton()
		{
			return CheckTapButton( m_negativeButton );
		}

		public bool IsTapPositiveButton()
		{
			return CheckTapButton( m_positiveButton );
		}

		/// <summary>
		/// Replaces the default title text created by the base class.
		/// </summary>
		public void SetTitle(string v)
		{
			m_titleText.SetText( v );
		}

		/// <summary>
		/// ウインドウタイプ
		/// </summary>
		/// <returns></returns>
		public MessageWindowType GetWindowType()
		{
			return m_windowType;
		}

		public void SetPositiveButtonTitle(string text)
		{
			if( m_positiveButton != null )
			{
				m_positiveButton.SetText( text );
			}
		}

		public void SetNegativeButtonTitle(string text)
		{
			if( m_negativeButton != null )
			{
				m_negativeButton.SetText( text );
			}
		}
	}
}
