/*
 * Builds one skill panel for a card detail view from four UI elements created through the given
 * factory: a base plate, a label image, a skill name text and a description text. Dispose releases
 * them, and ActiveControl and SetSpriteObserver apply to all four together.
 */
using UnityEngine;

public class CCardDetailSkill
{
	CSprite			m_Base;
	CSprite			m_Label;

	CTextSprite		m_Text;
	
	CTextSprite		m_DescriptionText;



	public CCardDetailSkill(
		string LabelCGName,
		string SkillName,
		string Description,
		Vector2 Pos,
		int ZOrder,
		CGameObjectFactory GameObjectFactory
		)
	{			
		
		// All coordinates are laid out for a panel at (1052, 312), and Offset shifts them
		// together. For Pos = (1052, 400) the offset is (0, 88), which puts the label at (808,
		// 400) and the description at (742, 468).
		Vector2 Offset = Pos - new Vector2( 1052, 312 );
		
		m_Base			= GameObjectFactory.CreateUISprite(
			"memory_img_title_base",		// もとの　CG
			"SkillBase",					// 覚えておく　名前
			new Vector2( 1052, 312 ) + Offset,		// 位置
			ZOrder + 1						// 表示する時の優先度
			);
		m_Base.Set9Slice( new Vector2( 1380/2, 120/2 ) );
		
		m_Label			= GameObjectFactory.CreateUISprite(
			LabelCGName,					// もとの　CG
			"SkillLabel",					// 覚えておく　名前
			new Vector2( 808, 312 ) + Offset,		// 位置
			ZOrder + 2						// 表示する時の優先度
			);
		
		// The texts share the label's order of ZOrder + 2, one above the base, so they draw over
		// the plate.
		m_Text			= GameObjectFactory.CreateTextSprite(
			"SkillText",					// 表示する時の　名前とは関係ないけど、複雑なデバッグの時は役にたつかも
			new Vector2( 944, 312 ) + Offset,		// 表示する時の　位置
			ZOrder + 2,					// 表示する時の優先度
			30,							// Text の　fontSize
			new Vector2(425, 60)				// Text の　CollisionSize
			);
		m_Text.SetColor( new Color( 1.0f, 1.0f, 0.0f, 1.0f ) );
		m_Text.SetText( SkillName, 0.0f, true );
		
		
		m_DescriptionText	= GameObjectFactory.CreateTextSprite(
			"SkillDescriptionText",		// 表示する時の　名前とは関係ないけど、複雑なデバッグの時は役にたつかも
			new Vector2( 742, 380 ) + Offset,		// 表示する時の　位置
			ZOrder + 2,					// 表示する時の優先度
			24,							// Text の　fontSize
			new Vector2(1100, 70)				// Text の　CollisionSize
			);
		m_DescriptionText.SetTextAlignment( TextAnchor.UpperLeft, false );
		m_DescriptionText.SetColor( Color.black );
		m_DescriptionText.SetText( Description, 0.0f, true );
		
	
	}

	public void Dispose()
	{
		// Releases the elements in reverse order of creation and nulls each field, so a second
		// call does nothing. ActiveControl and SetSpriteObserver use the fields directly, so they
		// must not run after this.
		if( m_DescriptionText != null ) 
		{
			m_DescriptionText.Dispose();
			m_DescriptionText = null;
		}
		if( m_Text != null ) 
		{
			m_Text.Dispose();
			m_Text = null;
		}
		
		if( m_Label != null ) 
		{
			m_Label.Dispose();
			m_Label = null;
		}
		if( m_Base != null ) 
		{
			m_Base.Dispose();
			m_Base = null;
		}
	}
	public void ActiveControl( bool Active )
	{
		m_Base.ActiveControl( Active );
		m_Label.ActiveControl( Active );
		m_Text.ActiveControl( Active );
		m_DescriptionText.ActiveControl( Active );
	}

	public void SetSpriteObserver( CSpriteObserver SpriteObserver )
	{
		SpriteObserver.Add( m_Base );

		SpriteObserver.Add( m_Label );
		SpriteObserver.Add( m_Text );
		SpriteObserver.Add( m_DescriptionText );
	}
}
