/*
 * Draws a small caption made of a background image and a coloured label, both placed at fixed
 * offsets from Pos. When a parent sprite is given (the live view passes its mask sprite), both
 * parts are parented to it so they are clipped and moved with it. ActiveControl, UpdatePos and
 * SetShow forward to both parts, and Dispose releases them.
 */
using UnityEngine;

/// <summary>
/// 設定ミニキャプション.
/// </summary>
public class CConfigMiniCaption {
	//----------------------------------------------------------------------------
	/// ベース.
	private CSprite m_Base;
	/// テキスト.
	private CTextSprite m_Text;

	//----------------------------------------------------------------------------
	// クラス固有の処理.
	//----------------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	public CConfigMiniCaption(string Text, Vector2 Pos
								, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ
								, CGameObjectFactory GameObjectFactory, CSprite ParentSprite = null
								)
	{
		// ベースを生成する.
		m_Base = GameObjectFactory.CreateUISprite
			("common_midashi_s", "MiniCaptionBase", Vector2.zero, ZOrder);
		if(ParentSprite!=null)
		{	m_Base.SetParent(ParentSprite,false);}
		m_Base.SetBase(BasePos, BaseZ);
		// The base sits at Pos + (21, 21) and the text at Pos + (49, 23). For example, Pos (369,
		// 1754) puts the base at (390, 1775) and the text at (418, 1777).
		m_Base.SetPos(new Vector2(Pos.x+21.0f,Pos.y+21.0f));
		// テキストを生成する.
		m_Text = GameObjectFactory.CreateTextSprite
			("MiniCaptionText", Vector2.zero, ZOrder + 1, 40, new Vector2(384.0f, 50.0f));
		if(ParentSprite!=null)
		{m_Text.SetParent(ParentSprite);}
		m_Text.SetBase(BasePos, BaseZ);
		m_Text.SetPos(new Vector2(Pos.x+49.0f,Pos.y+2.0f+21.0f));
		// The channel values 0, 209 and 229 on a 0–255 scale are converted to Unity's 0–1 colour
		// range.
		m_Text.SetColor(new Color(0.0f, 209.0f / 255.0f, 229.0f / 255.0f));
		m_Text.SetText(Text, 0.0f, true);
	}
	
	/// <summary>
	/// 破棄.
	/// </summary>
	public void Dispose()
	{
		// テキストを破棄する.
		if(m_Text != null){
			// The text is released before the base, the reverse of creation order, and both fields
			// are nulled so a second Dispose does nothing.
			m_Text.Dispose();
			m_Text = null;
		}
		// ベースを破棄する.
		if(m_Base != null){
			m_Base.Dispose();
			m_Base = null;
		}
	}
	
	/// <summary>
	/// アクティブを制御する.
	/// </summary>
	public void ActiveControl(bool Active)
	{
		m_Base.ActiveControl(Active);
		m_Text.ActiveControl(Active);
	}
	
	/// <summary>
	/// 座標を更新する.
	/// </summary>
	public void UpdatePos()
	{
		m_Base.UpdatePos();
		m_Text.UpdatePos();
	}
	
	/// <summary>
	/// 表示を設定する.
	/// </summary>
	public void SetShow(bool Show)
	{
		m_Base.SetShow(Show);
		m_Text.SetShow(Show);
	}
}
