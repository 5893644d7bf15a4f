/*
 * Draws one story unit panel: a 9-sliced base sprite, one or three character sprites loaded
 * asynchronously, and a name sprite, all placed from one default position. The constructor works
 * out paired default and selected values for character offsets, base size and scales.
 * UpdateSelectedMotion blends between these pairs by a rate, so the panel either glides to a set
 * selected spot and grows, or slides one screen left or right. The team flag picks the asset
 * names, sizes, offsets and the number of characters. Input and collider calls reach only the base
 * sprite, so a tap anywhere on the panel counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Project;

public class CStoryUnitView {
	/// <summary>
	/// LEFT and RIGHT slide the panel 1920 off its default spot. SELECTED moves it to m_SelectedPos
	/// and is the only type that resizes.
	/// </summary>
	public enum ESelectedMotionType {
		LEFT,
		SELECTED,
		RIGHT,
	} // enum ESelectedMotionType

	/*============================================================================*/
	/*  Public                                                                    */
	/*============================================================================*/
	/* ctor */ public CStoryUnitView( Vector2 Pos, int ZOrder, int[] CharacterNumberList, int TeamNumber, int BaseNumber, int CharacterNumber, bool Team, CGameObjectFactory GameObjectFactory, CGameObjectReserver GameObjectReserver, float Scale = 1f, bool ScaleAnimation = true ) {
		m_Team = Team;
		m_DefaultPos = Pos;
		// Default target for the SELECTED motion; SetSelectedPos can replace it.
		m_SelectedPos = new Vector2( 285, 579 );
		// Baseに対するオフセット
		m_DefaultCharacterOffsetPosList = new List<Vector2>();
		// Slot offsets are centre, right and left, scaled by Scale. Only team panels use all
		// three.
		m_DefaultCharacterOffsetPosList.Add( new Vector2( 0, 0 ) * Scale );
		m_DefaultCharacterOffsetPosList.Add( new Vector2( 105, 0 ) * Scale );
		m_DefaultCharacterOffsetPosList.Add( new Vector2( -105, 0 ) * Scale );
		m_SelectedCharacterOffsetPosList = new List<Vector2>();
		m_SelectedCharacterOffsetPosList.Add( new Vector2( 0, 0 ) * Scale );
		// When ScaleAnimation is on, the selected offsets spread 1.5 times wider so the side
		// characters move apart as they grow. At Scale 1 that is ±157.5 instead of ±105.
		m_SelectedCharacterOffsetPosList.Add( new Vector2( 105, 0 ) * ( ScaleAnimation ? 1.5f : 1f ) * Scale );
		m_SelectedCharacterOffsetPosList.Add( new Vector2( -105, 0 ) * ( ScaleAnimation ? 1.5f : 1f ) * Scale );
		m_TeamNameOffsetPos = ( m_Team ? new Vector2( 0, 100 ) : new Vector2( 0, 141 ) ) * Scale;
		// サイズ指定。[基準となるサイズの引き伸ばし
		m_DefaultBaseSize = ( m_Team ? new Vector2( 430, 704 ) : new Vector2( 180, 704 ) );
		// With ScaleAnimation off, the selected size and scales equal the defaults, so the motion
		// only moves the panel.
		m_SelectedBaseSize = ( ScaleAnimation ? ( m_Team ? new Vector2( 509, 941 ) : new Vector2( 509, 901 ) ) : m_DefaultBaseSize );
		// サイズ指定。1 = 100%の大きさ	
		m_DefaultCharacterScale = ( m_Team ? 0.6f : 0.7f ) * Scale;
		m_SelectedCharacterScale = ( ScaleAnimation ? ( m_Team ? 0.85f : 0.9f ) * Scale : m_DefaultCharacterScale );
		// サイズ指定。1 = 100%の大きさ	
		m_DefaultTeamNameScale = ( m_Team ? 0.76f : 0.50f ) * Scale;
		m_SelectedTeamNameScale = ( ScaleAnimation ? 1f * Scale : m_DefaultTeamNameScale );
		// 選択状態の遷移方向。左右は横位置-1920、選択時は演出の際にSelectedを使う
		m_SelectedMotionType = ESelectedMotionType.SELECTED;

		// Create
		if( m_Team == true ) {
			// Team bases come from the reserver. Non-team bases come from the factory with a
			// two-digit number, for example BaseNumber 3 gives "story_img_chara_base03".
			m_Base = new CSprite( GameObjectReserver.CreateGameObject( "story_img_chara_base_team" ), "Base", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Pos, ZOrder, 1f );
		} else {
			m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.S1200, "story_img_chara_base" + string.Format( "{0:D2}", BaseNumber ) ), "Base", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Pos, ZOrder, 1f );
		}
		m_Base.Set9Slice( m_DefaultBaseSize );
		m_Base.SetDownSemiTransparent( false );
		// The 9-slice sizes above are not multiplied by Scale; the base's local scale applies it
		// instead.
		m_Base.SetLocalScale( Scale );

		m_CharacterList = new CAsyncSpriteList();
		if( m_Team == true ) {
			for( int i = 0; i < 3; i++ ) {
				// CharacterNumberList needs at least three entries. Slot 0 gets ZOrder + 3 and
				// slot 2 gets ZOrder + 1, so the centre character is drawn over the side ones.
				CAsyncSprite AsyncSprite = new CAsyncSprite( "Character" + string.Format( "{0:D2}", i + 1 ), "ui_character" + string.Format( "{0:D2}", CharacterNumberList[ i ] ), AssetPath.Type.UICharacter, Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Pos + m_DefaultCharacterOffsetPosList[ i ], ZOrder + ( 3 - i ), GameObjectFactory, 1f, string.Empty );
				AsyncSprite.SetLocalScale( m_DefaultCharacterScale );
				AsyncSprite.SetDownSemiTransparent( false );
				m_CharacterList.Add( AsyncSprite );
			}
		} else {
			CAsyncSprite AsyncSprite = new CAsyncSprite( "Character", "ui_character" + string.Format( "{0:D2}", CharacterNumber ), AssetPath.Type.UICharacter, Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Pos, ZOrder + 1, GameObjectFactory, 1f, string.Empty );
			AsyncSprite.SetLocalScale( m_DefaultCharacterScale );
			AsyncSprite.SetDownSemiTransparent( false );
			m_CharacterList.Add( AsyncSprite );
		}

		if( m_Team == true ) {
			m_TeamName = new CSprite( GameObjectFactory.Create( EAssetGroup.S1200, "story_img_team_name" + string.Format( "{0:D2}", TeamNumber ) ), "TeamName", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Pos + m_TeamNameOffsetPos, ZOrder + 4, 1f );
		} else {
			// At Scale 1 this fixed offset equals m_TeamNameOffsetPos, which UpdateSelectedMotion
			// uses from then on.
			m_TeamName = new CSprite( GameObjectFactory.Create( EAssetGroup.S1200, "story_img_name" + string.Format( "{0:D2}", CharacterNumber ) ), "CharacterName", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, Pos + new Vector2( 0, 141 ), ZOrder + 4, 1f );
		}
		m_TeamName.SetLocalScale( m_DefaultTeamNameScale );
		m_TeamName.SetDownSemiTransparent( false );
	} // CStoryUnitView()

	public void Dispose() {
		// Parts are released in the reverse of their creation order, and each field is set to null
		// so a second Dispose does nothing.
		if( m_TeamName != null ) {
			m_TeamName.Dispose();
			m_TeamName = null;
		}
		if( m_CharacterList != null ) {
			m_CharacterList.Dispose();
			m_CharacterList = null;
		}
		if( m_Base != null ) {
			m_Base.Dispose();
			m_Base = null;
		}
	} // Dispose()

	public void ActiveControl( bool Active ) {
		if( m_Base != null ) {
			m_Base.ActiveControl( Active );
		}
		if( m_CharacterList != null ) {
			m_CharacterList.ActiveControl( Active );
		}
		if( m_TeamName != null ) {
			m_TeamName.ActiveControl( Active );
		}
	} // ActiveControl()

	public void ColliderControl( bool Collider ) {
		// Only the base takes colliders, so it alone decides taps for the panel.
		if( m_Base != null ) {
			m_Base.ColliderControl( Collider );
		}
	} // ColliderControl()

	public void SetShow( bool Show ) {
		if( m_Base != null ) {
			m_Base.SetShow( Show );
		}
		if( m_CharacterList != null ) {
			m_CharacterList.SetShow( Show );
		}
		if( m_TeamName != null ) {
			m_TeamName.SetShow( Show );
		}
	} // SetShow()

	public void SetShowSelectedOnly() {
		// Meant to follow SetSelectedMotionType. It hides every panel except the one marked
		// SELECTED; before any call the type is SELECTED, so the panel shows.
		SetShow( m_SelectedMotionType == ESelectedMotionType.SELECTED );
	} // SetShowSelectedOnly()

	/// <summary>
	/// These forwarding methods have no null checks, so they must not be called after Dispose.
	/// </summary>
	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		m_Base.SetBase( BasePos, BaseZ );
		m_CharacterList.SetBase( BasePos, BaseZ );
		m_TeamName.SetBase( BasePos, BaseZ );
	} // SetBase()

	public void UpdatePos() {
		m_Base.UpdatePos();
		m_CharacterList.UpdatePos();
		m_TeamName.UpdatePos();
	} // UpdatePos()

	public void UpdateLoading() {
		m_CharacterList.UpdateLoading();
	} // UpdateLoading()

	public bool IsLoading() {
		if( m_CharacterList != null && m_CharacterList.IsLoading() == true ) {
			return true;
		}
		return false;
	} // IsLoading()

	public void CheckInput( CInputState InputState ) {
		m_Base.CheckInput( InputState, false, null );
	} // CheckInput()

	public void ClearInput() {
		m_Base.ClearInput();
	} // ClearInput()

	public bool IsTapped() {
		return m_Base.IsTapped();
	} // IsTapped()

	public void SetSelectedMotionType( ESelectedMotionType SelectedMotionType ) {
		m_SelectedMotionType = SelectedMotionType;
	} // SetSelectedMotionType()

	public void SetSelectedPos( Vector2 Pos ) {
		m_SelectedPos = Pos;
	} // SetSelectedPos()

	public void UpdateSelectedMotion( float Rate ) {
		// Every interpolation starts from m_DefaultPos. For example, a RIGHT panel at (472, 564)
		// with Rate 0.5 lands at (1432, 564).
		Vector2 FinishPos = Vector2.zero;
		switch( m_SelectedMotionType ) {
			case ESelectedMotionType.LEFT:	  FinishPos = m_DefaultPos + new Vector2( -1920, 0 ); break;
			case ESelectedMotionType.SELECTED: FinishPos = m_SelectedPos; break;
			case ESelectedMotionType.RIGHT:	  FinishPos = m_DefaultPos + new Vector2( 1920, 0 ); break;
		}
		Vector2 CurrentPos = Vector2.Lerp( m_DefaultPos, FinishPos, Rate );
		m_Base.SetPos( CurrentPos );
		for( int i = 0; i < m_CharacterList.GetNumof(); i++ ) {
			// Offsets blend for every motion type, so sliding panels also spread their characters.
			Vector2 Offset = Vector2.Lerp( m_DefaultCharacterOffsetPosList[ i ], m_SelectedCharacterOffsetPosList[ i ], Rate );
			m_CharacterList[ i ].SetPos( CurrentPos + Offset );
		}
		m_TeamName.SetPos( CurrentPos + m_TeamNameOffsetPos );
		// Only the selected panel resizes. With team scales, the character scale goes from 0.6 to
		// 0.85, which is 0.725 at Rate 0.5.
		if( m_SelectedMotionType == ESelectedMotionType.SELECTED ) {
			m_Base.Set9Slice( Vector2.Lerp( m_DefaultBaseSize, m_SelectedBaseSize, Rate ) );
			for( int i = 0; i < m_CharacterList.GetNumof(); i++ ) {
				m_CharacterList[ i ].SetLocalScale( m_DefaultCharacterScale + ( m_SelectedCharacterScale - m_DefaultCharacterScale ) * Rate );
			}
			m_TeamName.SetLocalScale( m_DefaultTeamNameScale + ( m_SelectedTeamNameScale - m_DefaultTeamNameScale ) * Rate );
		}
	} // UpdateSelectedMotion()

	/*============================================================================*/
	/*  Private                                                                   */
	/*============================================================================*/
	bool m_Team;
	/// <summary>
	/// The position at Rate 0. It is never changed after construction, so motions always start from
	/// here.
	/// </summary>
	Vector2 m_DefaultPos;
	Vector2 m_SelectedPos;
	List<Vector2> m_DefaultCharacterOffsetPosList;
	List<Vector2> m_SelectedCharacterOffsetPosList;
	Vector2 m_TeamNameOffsetPos;
	Vector2 m_DefaultBaseSize;
	Vector2 m_SelectedBaseSize;
	float m_DefaultCharacterScale;
	float m_SelectedCharacterScale;
	float m_DefaultTeamNameScale;
	float m_SelectedTeamNameScale;
	ESelectedMotionType m_SelectedMotionType;
	CSprite m_Base;
	CAsyncSpriteList m_CharacterList;
	CSprite m_TeamName;
} // class CStoryUnitView
