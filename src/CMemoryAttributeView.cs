/*
 * Shows a labelled number made of a label sprite, a 250-wide underline and a right-justified
 * four-digit black number at 0.58 scale. All three are positioned from the single point Pos.
 * ActiveControl, SetSpriteObserver and SetBase skip any part that Dispose has already cleared.
 */
using UnityEngine;

// 数値ビュー
public class CMemoryAttributeView
{
	private CSprite m_Label;
	private CSprite m_Underline;
	private CNumberSprite m_Number;

	// コンストラクタ
	public CMemoryAttributeView( string LabelCGName, Vector2 Pos, int ZOrder, CGameObjectFactory GameObjectFactory )
	{
		m_Label = GameObjectFactory.CreateUISprite( LabelCGName, LabelCGName, Pos, ZOrder );
		// Offsets are written as differences between two layout points. From Pos, the underline
		// sits at 67, 14 and the number at 178, -6.
		m_Underline = GameObjectFactory.CreateUISprite( "common_img_underline", "Underline", Pos + ( new Vector2( 856, 264 ) - new Vector2( 789, 250 ) ), ZOrder );
		m_Underline.Set9Slice( new Vector2( 250, 3 ) );

		// The number is drawn one Z step above the label and underline.
		m_Number = GameObjectFactory.CreateNumberSprite( Pos + ( new Vector2( 967, 244 ) - new Vector2( 789, 250 ) ), ZOrder + 1, CNumberSprite.ECGType.COMMON_NUM, Color.black, 4, 0.58f );
		m_Number.SetRightJustified( true );
	}


	// 破棄
	public void Dispose()
	{
		if( m_Number != null ) {
			m_Number.Dispose();
			m_Number = null;
		}
		if( m_Underline != null ) {
			m_Underline.Dispose();
			m_Underline = null;
		}
		if( m_Label != null ) {
			m_Label.Dispose();
			m_Label = null;
		}
	}


	// 表示・非表示
	public void ActiveControl( bool Active )
	{
		if( m_Label != null ) {
			m_Label.ActiveControl( Active );
		}
		if( m_Underline != null ) {
			m_Underline.ActiveControl( Active );
		}
		if( m_Number != null ) {
			m_Number.ActiveControl( Active );
		}
	}
	
	
	// トラック対象
	public void SetSpriteObserver( CSpriteObserver SpriteObserver )
	{
		if( m_Label != null ) {
			// ラベル
			SpriteObserver.Add( m_Label );
		}
		if( m_Underline != null ) {
			// 下線
			SpriteObserver.Add( m_Underline );
		}
		if( m_Number != null ) {
			// 数字
			SpriteObserver.Add( m_Number );
		}
	}


	// 配置基準座標の設定
	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		if( m_Label != null ) {
			// ラベル
			m_Label.SetBase( BasePos, BaseZ );
		}
		if( m_Underline != null ) {
			// 下線
			m_Underline.SetBase( BasePos, BaseZ );
		}
		if( m_Number != null ) {
			// 数字
			m_Number.SetBase( BasePos, BaseZ );
		}
	}


	// 数値の設定
	public void SetNumber( int Number )
	{
		m_Number.SetNumber( Number );
	}
}
