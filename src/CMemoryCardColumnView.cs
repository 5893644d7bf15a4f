/*
 * Builds and drives one column of memory card views for part of a card list. The constructor takes
 * NumofY consecutive cards starting at PageNumber times NumofY and stacks them vertically. It
 * stops at the end of the list, so a column can be short or empty. The other methods forward to
 * each view in the column, and the tap queries report the first view that was tapped.
 */
using System.Collections.Generic;
using UnityEngine;

// 記憶カードビューの列
public class CMemoryCardColumnView
{
	private List< CMemoryCardView > m_CardList;		// 表示を担当するカードリスト

	// コンストラクタ
	public CMemoryCardColumnView( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, int ZOrder, bool MultiSelectMode, CMemoryCardList CardList, int PageNumber, int NumofY, bool CanLongTap, float PosX, CGameObjectFactory GameObjectFactory, CSprite BaseParentSprite, ECardSortTargetType targetType, CGameObjectReserver GameObjectReserver, CNumberSpriteFactory NumberSpriteFactory )
	{
		m_CardList = new List< CMemoryCardView >();
		// For example, page 2 with 3 rows covers cards 6, 7 and 8.
		int number = PageNumber * NumofY;
		for( int i = 0; i < NumofY; ++i ) {
			// Rows are 292 apart starting at 338, giving 338, 630 and 922.
			float PosY = 292.0f * i + 338.0f;
			if( number >= CardList.GetNumof() ) {
				// 存在しないカード
				return;
			}
			CMemoryCard Card = CardList.Get( number++ );
			m_CardList.Add( new CMemoryCardView( BasePos, BaseZ, new Vector2( PosX, PosY ), ZOrder, Card.IsCanTap(), CanLongTap, MultiSelectMode, Card.GetUserCardData(), Card.GetReasonText(), GameObjectFactory, BaseParentSprite, targetType, GameObjectReserver, NumberSpriteFactory )  );
		}
	}


	// 後始末
	public void Dispose()
	{
		// After Dispose, ActiveControl and ColliderControl do nothing and IsLoading reports false.
		if( m_CardList != null ) {
			foreach( CMemoryCardView MemoryCardView in m_CardList ) {
				if( MemoryCardView == null ) {
					continue;
				}
				MemoryCardView.Dispose();
			}
			m_CardList = null;
		}
	}


	// 表示・非表
	public void ActiveControl( bool Active )
	{
		if( m_CardList != null ) {
			foreach( CMemoryCardView MemoryCardView in m_CardList ) {
				if( MemoryCardView == null ) {
					continue;
				}
				MemoryCardView.ActiveControl( Active );
			}
		}
	}


	// 衝突判定
	public void ColliderControl( bool Collider )
	{
		if( m_CardList != null ) {
			foreach( CMemoryCardView MemoryCardView in m_CardList ) {
				if( MemoryCardView == null ) {
					continue;
				}
				MemoryCardView.ColliderControl( Collider );
			}
		}
	}


	// 読み込み中かどうか
	public bool IsLoading()
	{
		if( m_CardList != null ) {
			foreach( CMemoryCardView MemoryCardView in m_CardList ) {
				if( MemoryCardView == null ) {
					continue;
				}
				if( MemoryCardView.IsLoading() ) {
					return true;
				}
			}
		}
		return false;
	}


	// 現在選択しているカードリストを見て、番号を設定する
	public void SetNumberBySelectedCardList( CMemorySelectedCardList SelectedCardList )
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			// A selected card shows its position in the selection counting from 1; unselected
			// cards get 0 and lose the multi-select state.
			int Index = SelectedCardList.GetIndex( MemoryCardView.GetUserCardData() );
			if( Index >= 0 ) {
				// 選んでいる
				MemoryCardView.SetNumber( Index + 1 );
				MemoryCardView.SetMultiSelect( true );
			} else {
				// 選んでいない
				MemoryCardView.SetNumber( 0 );
				MemoryCardView.SetMultiSelect( false );
			}
		}
	}


	// 配置基準座標の設定
	public void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ )
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			MemoryCardView.SetBase( BasePos, BaseZ );
		}
	}


	// 非同期処理の更新
	public void UpdateLoading()
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			MemoryCardView.UpdateLoading();
		}
	}


	// 横座標の調整
	public void SetPosX( float PosX )
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			MemoryCardView.SetPosX( PosX );
		}
	}


	// カードの表示座標の更新
	public void UpdatePos()
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			MemoryCardView.UpdatePos();
		}
	}


	// 入力チェック
	public void CheckInput( CInputState InputState, bool CheckInMask = false )
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			MemoryCardView.CheckInput( InputState, CheckInMask );
		}
	}


	// 入力クリア
	public void ClearInput()
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			MemoryCardView.ClearInput();
		}
	}


	// カードがタップされたかどうか
	public bool IsTapped( ref CMemoryCardView TappedMemoryCardView )
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			// Only the first tapped view is returned; the ref argument is left unchanged when
			// nothing was tapped.
			if( MemoryCardView.IsTapped() ) {
				TappedMemoryCardView = MemoryCardView;
				return true;
			}
		}
		return false;
	}


	// カードが長押しで選択されたかどうか
	public bool IsLongTapped( ref CMemoryCardView TappedMemoryCardView )
	{
		foreach( CMemoryCardView MemoryCardView in m_CardList ) {
			if( MemoryCardView.IsLongTapped() ) {
				TappedMemoryCardView = MemoryCardView;
				return true;
			}
		}
		return false;
	}
}
