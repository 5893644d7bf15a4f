using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CCardスプライトリスト.
/// </summary>
public class CCardSpriteList
{
	//==============================================================
	// メンバ
	//--------------------------------------------------------------
	
	//! リスト.
	private List<CCardSprite> m_List;

	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public CCardSpriteList()
	{
		m_List = new List<CCardSprite>();
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public void	Dispose() 
	{
		if( m_List != null )
		{
			// Walks from the end, so cards are released in reverse order of addition; null slots
			// are skipped rather than treated as an error.
			for( int i = m_List.Count - 1; i >= 0; i-- )
			{
				if( m_List[i] == null )
				{
					continue;
				}

				m_List[i].Dispose();
			}
			// Dropping the list makes a second Dispose a no-op.
			m_List = null;
		}
	}
	
	/// <summary>
	/// アクティブ操作.
	/// </summary>
	public void	ActiveControl( bool Active ) 
	{
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.ActiveControl( Active );
			}
		}
	}

	/// <summary>
	/// Collider操作.
	/// </summary>
	public void ColliderControl( bool Collider ) 
	{
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.ColliderControl( Collider );
			}
		}
	}
	
	/// <summary>
	/// 要素追加.
	/// </summary>
	/// <param name="CardSprite">card sprite.</param>
	public void Add( CCardSprite CardSprite )
	{
		// There is no null or duplicate check. A card added twice gets each call twice, and
		// disposing it twice depends on CCardSprite.Dispose doing nothing once its sprite is null.
		m_List.Add( CardSprite );
 	}
	
	/// <summary>
	/// [] 演算子.
	/// </summary>
	public CCardSprite this[ int Index ] 
	{
		get {
			// An out-of-range Index throws from List, and a null slot is returned as null.
			return m_List[ Index ];
		}
	}
	
	/// <summary>
	/// 要素の数.
	/// </summary>
	public int GetNumof()
	{
		return m_List.Count;
	}
	
	/// <summary>
	/// 更新読み込み.
	/// </summary>
	public void		UpdateLoading() {
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.UpdateLoading();
			}
		}
	}
	
	/// <summary>
	/// 非同期読み込み中.
	/// </summary>
	/// <returns>非同期読み込み中ならば<c>true</c>.</returns>
	public bool		IsLoading() {
		foreach( var sprite in m_List )
		{
			// Stops at the first card that is still loading. With no cards, or only null entries,
			// it reports not loading.
			if( sprite != null && sprite.IsLoading() )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// SpriteObserverの登録.
	/// </summary>
	public void SetSpriteObserver( CSpriteObserver SpriteObserver )
	{
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.SetSpriteObserver( SpriteObserver );
			}
		}
	}

	/// <summary>
	/// ベース設定.
	/// </summary>
	public void	SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.SetBase( BasePos, BaseZ );
			}
		}
	}
	
	/// <summary>
	/// 表示設定.
	/// </summary>
	public void	SetShow( bool Show ) {
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.SetShow( Show );
			}
		}
	}
	
	
	/// <summary>
	/// 座標更新.
	/// </summary>
	public void	UpdatePos() {
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.UpdatePos();
			}
		}
	}
	
	/// <summary>
	/// 入力チェック.
	/// </summary>
	/// <param name="InputState">入力状態.</param>
	/// <param name="CheckInMask">マスクの範囲内チェック</param>
	/// <param name="MaskSprite">マスク内のスプライト.</param>
	public	void	CheckInput( CInputState InputState, bool CheckInMask = false, CSprite MaskSprite = null ) {
		foreach( var sprite in m_List )
		{
			if( sprite != null )
			{
				sprite.CheckInput( InputState, CheckInMask, MaskSprite );
			}
		}
	}
	
	/// <summary>
	/// 要素がタップされたか.
	/// </summary>
	public bool IsTapped()
	{
		foreach( var sprite in m_List )
		{
			if( sprite != null && sprite.IsTapped() )
			{
				return true;
			}
		}
	
		return false;
	}
}
