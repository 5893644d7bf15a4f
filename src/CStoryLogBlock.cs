/*
 * Builds one row of the story log: an optional character icon, a speaker name, the main line, an
 * optional voice play button and a divider. Every part is parented to the scroll mask and keeps a
 * fixed offset from the row origin. SetScrollY places each part at origin plus offset plus scroll,
 * so UpdatePos has nothing to do. Input and colliders only concern the voice button, and a tap
 * hands the row's voice name to the caller.
 */
using System;
using UnityEngine;
using Project;

public class CStoryLogBlock : CScrollBlock
{
	public CStoryLogBlock( Vector2 Pos, int ZOrder, CStoryLogData LogData, CSprite Mask, CGameObjectFactory GameObjectFactory, CGameObjectReserver GameObjectReserver )
	{
		m_LogData = LogData;
		m_OriginPos = Pos;
		// These are offsets from the row origin; for example, with origin (245,160) the name text
		// sits at (423,168).
		m_CharacterIconPos = new Vector2( 76.0f, 90.0f );
		m_NameTextPos = new Vector2( 178.0f, 8.0f );
		m_MainTextPos = new Vector2( 170.0f, 40.0f );
		m_VoicePlayButtonPos = new Vector2( 1376.0f, 92.0f );
		m_BorderLinePos = new Vector2( 736.0f, 186.0f );

		// Base holds the character ID as text, and the icon appears only when that text parses and
		// an icon for the ID is cached.
		if( string.IsNullOrEmpty( LogData.Base ) == false )
		{
			try
			{
				var characterID = int.Parse(LogData.Base);
				GameObject obj = CStoryCharacter.GetCache( characterID );
				if (obj != null)
				{
                    // The icon is a fresh clone from GetCache, owned by this row, disposed in
                    // Dispose and shown at 0.7 scale.
                    m_CharacterIcon = new CSprite(obj, "CharacterIcon", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1);
                    m_CharacterIcon.SetParent(Mask, false);
				    m_CharacterIcon.SetPos(Pos + m_CharacterIconPos);
					m_CharacterIcon.SetLocalScale( 0.7f );
				}
			}
			catch (FormatException)
			{
				//　空だったらキャラ顔は表示しない
			}
		}
		else
		{
			m_CharacterIcon = null;
		}

		m_NameText = GameObjectFactory.CreateTextSprite( "NameText", Vector2.zero, ZOrder, 28, new Vector2( 1024.0f, 40.0f ) );
		m_NameText.SetParent( Mask );
		m_NameText.SetPos( Pos + m_NameTextPos );
		m_NameText.SetColor( Color.black );
		m_NameText.SetPivot( new Vector2( 0.0f, 1.0f ) );
		// SubText fills the name line.
		m_NameText.SetText( m_LogData.SubText, 0.0f, true );

		m_MainText = GameObjectFactory.CreateTextSprite( "MainText", Vector2.zero, ZOrder, 30, new Vector2( 1150.0f, 140.0f ) );
		m_MainText.SetParent( Mask );
		m_MainText.SetPos( Pos + m_MainTextPos );
		m_MainText.SetColor( Color.black );
		m_MainText.SetTextAlignment( TextAnchor.UpperLeft, false );
		m_MainText.SetPivot( new Vector2( 0.0f, 1.0f ) );
		m_MainText.SetText( m_LogData.MainText, 0.0f, true );

		// The voice button exists only for rows with a voice name, and every null check on it
		// below relies on this.
		if( string.IsNullOrEmpty( m_LogData.Voice ) == false )
		{
			// The button and the divider are drawn from the window's reserver by asset name.
			m_VoicePlayButton = new CSprite( GameObjectReserver.CreateGameObject( "story_btn_sound" ), "VoicePlayButton", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1 );
			m_VoicePlayButton.SetParent( Mask );
			m_VoicePlayButton.SetPos( Pos + m_VoicePlayButtonPos );
		}
		else
		{
			m_VoicePlayButton = null;
		}

		m_BorderLine = new CSprite( GameObjectReserver.CreateGameObject( "common_img_hr" ), "BorderLine", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Vector2.zero, ZOrder, 1 );
		m_BorderLine.SetParent( Mask, false );
		// Stretches the divider to 1221 wide and keeps its texture height.
		m_BorderLine.Set9Slice( new Vector2( 1221.0f, m_BorderLine.GetSize().y ) );
		m_BorderLine.SetPos( Pos + m_BorderLinePos );
	}


	/// <summary>
	/// Disposes each part once and nulls it, so a repeated call does nothing.
	/// </summary>
	public override void	Dispose( CSpriteObserver SpriteObserver )
	{
		if( m_CharacterIcon != null )
		{
			m_CharacterIcon.Dispose();
			m_CharacterIcon = null;
		}
		if( m_NameText != null )
		{
			m_NameText.Dispose();
			m_NameText = null;
		}
		if( m_MainText != null )
		{
			m_MainText.Dispose();
			m_MainText = null;
		}
		if( m_VoicePlayButton != null )
		{
			m_VoicePlayButton.Dispose();
			m_VoicePlayButton = null;
		}
		if( m_BorderLine != null )
		{
			m_BorderLine.Dispose();
			m_BorderLine = null;
		}
	}


	public override void	ActiveControl( bool Active )
	{
		if( m_CharacterIcon != null )
		{
			m_CharacterIcon.ActiveControl( Active );
		}
		if( m_NameText != null )
		{
			m_NameText.ActiveControl( Active );
		}
		if( m_MainText != null )
		{
			m_MainText.ActiveControl( Active );
		}
		if( m_VoicePlayButton != null )
		{
			m_VoicePlayButton.ActiveControl( Active );
		}
		if( m_BorderLine != null )
		{
			m_BorderLine.ActiveControl( Active );
		}
	}


	public override void	ColliderControl( bool Collider )
	{
		if( m_VoicePlayButton != null )
		{
			m_VoicePlayButton.ColliderControl( Collider );
		}
	}


	/// <summary>
	/// Left empty because SetScrollY already places every part directly.
	/// </summary>
	public override void	UpdatePos()
	{
	}


	public override void	CheckInput( CInputState InputState )
	{
		if( m_VoicePlayButton != null )
		{
			m_VoicePlayButton.CheckInput( InputState, false );
		}
	}


	public override void	ClearInput()
	{
		if( m_VoicePlayButton != null )
		{
			m_VoicePlayButton.ClearInput();
		}
	}


	////////////////////////////////////////////////////////////////////////
	//	Action

	public bool	IsTappedVoicePlayButton( ref string Voice )
	{
		// Voice is written only on a tap; otherwise the caller's value stays as it was.
		if( m_VoicePlayButton == null )
		{
			return ( false );
		}

		if( m_VoicePlayButton.IsTapped() == false )
		{
			return ( false );
		}

		Voice = m_LogData.Voice;

		return ( true );
	}


	////////////////////////////////////////////////////////////////////////
	//	Parameter

	public override void	SetScrollY( float ScrollY )
	{
		// Rows scroll only vertically; name, text and divider always exist, so they need no null
		// check.
		Vector2	ScrollPos = new Vector2( 0.0f, ScrollY );

		if( m_CharacterIcon != null )
		{
			m_CharacterIcon.SetPos( m_OriginPos + m_CharacterIconPos + ScrollPos );
		}
		m_NameText.SetPos( m_OriginPos + m_NameTextPos + ScrollPos );
		m_MainText.SetPos( m_OriginPos + m_MainTextPos + ScrollPos );
		if( m_VoicePlayButton != null )
		{
			m_VoicePlayButton.SetPos( m_OriginPos + m_VoicePlayButtonPos + ScrollPos );
		}
		m_BorderLine.SetPos( m_OriginPos + m_BorderLinePos + ScrollPos );
	}


	private	CStoryLogData	m_LogData;
	private	Vector2			m_OriginPos;
	private	Vector2			m_CharacterIconPos;
	private	Vector2			m_NameTextPos;
	private	Vector2			m_MainTextPos;
	private	Vector2			m_VoicePlayButtonPos;
	private	Vector2			m_BorderLinePos;
	private	CSprite			m_CharacterIcon;
	private	CTextSprite		m_NameText;
	private	CTextSprite		m_MainText;
	private	CSprite			m_VoicePlayButton;
	private	CSprite			m_BorderLine;
}
