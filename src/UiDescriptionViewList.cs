/*
 * Pages through help images laid side by side in a masked strip, and keeps views alive only for
 * the current page and its two neighbours. The constructor builds the first views and sizes the
 * mask from the first existing view. It then re-places every view, because CalcPos spaces pages by
 * the mask width.
 */
using UnityEngine;

public class UiDescriptionViewList : CPageViewList<UiDescriptionView>
{
	private string[] m_fileNames;
	
	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UiDescriptionViewList( string[] fileNames, Vector2 Pos, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CGameObjectFactory GameObjectFactory )
	:base( Project.Unity.Scene.Canvas.Layer1, Pos, ZOrder, BasePos, BaseZ, new Rect(), fileNames.Length, GameObjectFactory )
	{
		m_fileNames = fileNames;

		// ソートのために一度リストを作成
		BuildList();
		
		// 生成して更新
		UpdateBase();
		Project.Common.ObjectSorting( m_Mask.GetSprite().GetGameObject() );
		
		Vector2 Size = GetSize();
		m_MaskRect = new Rect( Pos - Size / 2.0f, Size );
		m_Mask.SetRect( m_MaskRect );
		
		for( int i = 0; i < m_List.Count; i++ )
		{
			UiDescriptionView view = m_List[i];
			if( view != null )
			{
				view.SetPos( CalcPos(i) );
			}
		}
		
		m_PageWidth = Size.x;
	}
	
	/// <summary>
	/// リスト構築
	/// </summary>
	public override void BuildList()
	{
		// The window is three pages wide. With current page 2, views 1 to 3 exist and all others
		// are disposed. Missing views inside the window are created at their slot, so calling this
		// every frame follows page changes.
		for( int i = 0; i < m_List.Count; i++ )
		{
			// 表示中 / 1ページ目+-1、2ページ目+-1、3ページ目+-1を表示
			bool IsShow = (m_CurrentPageIndex-1) <= i && i <= (m_CurrentPageIndex+1);
			if( IsShow )
			{
				if( m_List[i] == null )
				{
					UiDescriptionView View = new UiDescriptionView( m_fileNames[i], CalcPos(i), m_ZOrder, m_Mask.GetSprite() );
					View.SetBase( m_BasePos, m_BaseZ );
					m_List[i] = View;
				}
			}
			else
			{
				if( m_List[i] != null )
				{
					m_List[i].Dispose();
					m_List[i] = null;
				}
			}
		}
	}
	
	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	/// <summary>
	/// 座標計算
	/// </summary>
	public Vector2 CalcPos( int i )
	{
		// For example, a mask 1200 wide puts page 2 at m_Pos plus 2400 in x.
		return m_Pos + new Vector2( m_MaskRect.size.x * i, 0 );
	}
	
	/// <summary>
	/// オブジェクトサイズ取得
	/// </summary>
	/// <returns>The back sprite size.</returns>
	public Vector2 GetSize()
	{
		// Returns the size of the first view that exists; if every slot is null, it returns zero.
		foreach( var view in m_List )
		{
			if( view != null )
			{
				return view.GetSize();
			}
		}
		
		return Vector2.zero;
	}
	
}
