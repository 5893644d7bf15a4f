/*
 * Lays out five formation slots at fixed offsets from a base position and lets the user drag one
 * card onto another to swap them. The caller feeds each frame's input to DoChangeFormation. A
 * tap-down on a filled slot starts a drag, holding moves that card with the cursor, and release
 * starts a 0.2-second animation. The animation either brings the card back or swaps it with the
 * card under the cursor, moving and rescaling both. When it ends, the two views trade places in
 * m_CardList, so list order is the formation order that EndChangeFormain returns.
 */
using UnityEngine;
using System.Collections.Generic;
using GameStatus;

/// <summary>
/// ユニット編成の個別カードをまとめて管理するクラス。
/// アニメーションの制御などもここに置かれる。
/// </summary>
public class CUnitTeamingCardViewList
{
	private Vector2 m_OriginPos;					// 基準位置
	private int m_OriginZ;							// 基準Z
	private List<Vector2> m_LocalPosList;			// カード座標リスト
	private List<float> m_SizeList;					// カードサイズリスト
	private List<CUnitTeamingCardView> m_CardList;	// カードリスト
	/// <summary>
	/// -1 when no drag is active; IsMoving tests only this field.
	/// </summary>
	private int m_MoveSourceIndex;					// 移動元のインデックス
	/// <summary>
	/// Slot whose card travels back to the source slot; it stays -1 when the card is dropped on
	/// nothing.
	/// </summary>
	private int m_MoveDestIndex;					// 移動先のインデックス
	/// <summary>
	/// Slot the dragged card settles into; this is its own slot when it is dropped on nothing.
	/// </summary>
	private int m_MoveSourceNextIndex;				// 移動元の後のインデックス
	private Vector2 m_PrevCursorPos;				// 前回のカーソル位置
	private bool m_SwapAnimation = false;			// スワップアニメーションしているかどうか
	private float m_SwapTime = 0.0f;				// スワップアニメーションの経過時間

	public CUnitTeamingCardViewList(Vector2 Pos, int ZOrder, CSprite MaskSprite, CGameObjectFactory GameObjectFactory, UserUnitList.UserUnit unit, UserCardList cardInfo)
	{

		// 基準位置の保存
		m_OriginPos = Pos;

		// 基準Zの保存
		m_OriginZ = ZOrder;

		// カード座標リスト生成
		m_LocalPosList = new List<Vector2>();
		// Slot 0 is the centre, 1 and 2 sit beside it, and 3 and 4 are the outer ends. Index
		// order, not left-to-right order, is the formation order.
		m_LocalPosList.Add(new Vector2(667, 448));
		m_LocalPosList.Add(new Vector2(419, 448));
		m_LocalPosList.Add(new Vector2(914, 448));
		m_LocalPosList.Add(new Vector2(154, 448));
		m_LocalPosList.Add(new Vector2(1179, 448));

		// サイズリスト
		m_SizeList = new List<float>();
		// The outer slots 3 and 4 are drawn slightly smaller, and ResizeCardAnimation blends
		// between these values when a card changes slot.
		m_SizeList.Add( 0.300f );
		m_SizeList.Add( 0.300f );
		m_SizeList.Add( 0.300f );
		m_SizeList.Add( 0.280f );
		m_SizeList.Add( 0.280f );

		// カードリストの生成
		m_CardList = new List<CUnitTeamingCardView>();
		for( int i = 0; i < 5; i++ )
		{
			// Reads entries 0 to 4 of the unit's card list, so it must hold at least five; a null
			// entry produces an empty slot.
			m_CardList.Add(new CUnitTeamingCardView(m_OriginPos + m_LocalPosList[i], ZOrder, MaskSprite, m_SizeList[i], GameObjectFactory, unit.m_UserCardList[i]));
		}

		// メンバーの初期化
		m_MoveSourceIndex = -1;
		m_MoveDestIndex = -1;
		m_MoveSourceNextIndex = -1;
		m_PrevCursorPos = Vector2.zero;
		m_SwapAnimation = false;
		m_SwapTime = 0.0f;

	}

	// 破棄
	public void Dispose()
	{
		// カードリスト削除
		if( m_CardList != null )
		{
            for (int i = m_CardList.Count - 1; i >= 0; i--)
			{
				m_CardList[i].Dispose();
			}
			m_CardList = null;
		}
	}

	// 表示設定
	public void ActiveControl(bool Active)
	{
		// カードリスト
		if( m_CardList != null )
		{
			foreach( CUnitTeamingCardView CardView in m_CardList )
			{
				CardView.ActiveControl( Active );
			}
		}
	}

	// コライダーの設定
	public void ColliderControl( bool Collider )
	{
		// カードリスト
		if( m_CardList != null )
		{
			foreach( CUnitTeamingCardView CardView in m_CardList )
			{
				CardView.ColliderControl( Collider );
			}
		}
	}

	// ロードのアップデート
	public void UpdateLoading()
	{
		// カードリストのロード
		foreach( CUnitTeamingCardView CardView in m_CardList )
		{
			CardView.UpdateLoading();
		}
	}

	// ロード中かどうか
	public bool IsLoading()
	{
		// カードリストのロード
		foreach( CUnitTeamingCardView CardView in m_CardList )
		{
			if( CardView.IsLoading() )
			{
				return true;
			}
		}

		return false;
	}

	// 基準設定
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		// カードリスト
		foreach( CUnitTeamingCardView CardView in m_CardList )
		{
			CardView.SetBase(BasePos, BaseZ);
		}
	}

	// 更新
	public void UpdatePos()
	{
		// カードリストの入力処理
		foreach( CUnitTeamingCardView CardView in m_CardList )
		{
			CardView.UpdatePos();
		}
	}

	// 入力チェック
	public void CheckInput(CInputState InputState)
	{
		// カードリストの入力処理
		foreach( CUnitTeamingCardView CardView in m_CardList )
		{
			CardView.CheckInput( InputState );
		}
	}

	// 入力クリア
	public void ClearInput()
	{
		// カードリストの入力処理
		foreach( CUnitTeamingCardView CardView in m_CardList )
		{
			CardView.ClearInput();
		}
	}

	// どれかのカードがタップされたかどうか(引数にインデックスが入る)
	public bool IsTapped(ref int Index)
	{
		// カードリストの入力処理
		for( int i = 0; i < m_CardList.Count; i++ )
		{
			if( m_CardList[i].IsTapped() )
			{
				// The lowest tapped index wins.
				Index = i;
				return true;
			}
		}

		return false;
	}

	// どれかのカードが長押しされたかどうか(引数にインデックスが入る)
	public bool IsLongTapped(ref int Index)
	{
		// カードリストの入力処理
		for( int i = 0; i < m_CardList.Count; i++ )
		{
			if( m_CardList[i].IsLongTapped() )
			{
				Index = i;
				return true;
			}
		}

		return false;
	}

	// 移動の処理
	public void DoChangeFormation(CInputState InputState)
	{
		// 移動していない場合
		if( !IsMoving() && !m_SwapAnimation )
		{
			// タップしたカードのインデックスが入る
			m_MoveSourceIndex = GetTapDownIndex();
			// With no tap-down on a filled slot the method returns here, so nothing else runs this
			// frame.
			if( m_MoveSourceIndex != -1 )
			{
				// Seeding the previous cursor position makes the first DiffPos below zero, so the
				// card does not jump.
				m_PrevCursorPos = InputState.GetCursorPos();

				// 移動元のカードを上に持ってくる
				UpdateCardZOrder();
			}
			else
			{
				// 空カードは動かさない
				return;
			}
		}

		// 現在のカーソルの場所
		Vector2 CursorPos = InputState.GetCursorPos();

		// 前回との差分
		Vector2 DiffPos = CursorPos - m_PrevCursorPos;
		m_PrevCursorPos = CursorPos;

		// リリースされている場合かつ、スワップアニメーション中でないかつ、移動元のインデックスが設定されている場合
		if( !InputState.IsHoldingDown() && !m_SwapAnimation && m_MoveSourceIndex != -1)
		{
			// 現在カーソルがあるカードのインデックスの取得
			int IndexOnCursor = GetIndexOnCursor(CursorPos);
			// A drop outside every filled slot sends the card back to its own slot, and SwapCard
			// later ignores the equal indexes. A drop on a slot, including the card's own, sets
			// both the next and the destination index to that slot.
			if(IndexOnCursor == -1)
			{
				// スワップ用の情報を設定
				m_SwapAnimation = true;
				m_SwapTime = 0.0f;
				m_MoveSourceNextIndex = m_MoveSourceIndex;
			}
			else
			{
				// スワップ用の情報を設定
				m_SwapAnimation = true;
				m_SwapTime = 0.0f;
				m_MoveSourceNextIndex = IndexOnCursor;
				m_MoveDestIndex = IndexOnCursor;
			}

			// 枠の表示の更新
			UpdateShowFrame();
			// Returns before DoSwapAnimation, so the first animation step runs on the next call.
			// Because m_SwapAnimation is now true, this branch is not entered again during the
			// animation.
			return;
		}
		// ホールド中かつ、ソースのインデックスが -1 でない場合
		else if( InputState.IsHoldingDown() && m_MoveSourceIndex != -1 )
		{
			// 移動しているカードの位置をカーソルの移動量分移動
			CUnitTeamingCardView CardView = m_CardList[m_MoveSourceIndex];
			// The card follows the cursor by the per-frame delta, not to the absolute cursor
			// position.
			CardView.SetPos(CardView.GetPos() + DiffPos);
		}

		// スワップアニメーションの処理
		DoSwapAnimation();

		// 枠表示更新
		UpdateShowFrame();
	}

	// カード番号配列を返す
	public UserCard[] EndChangeFormain()
	{
		// Follows the current list order, so swaps made by dragging show up here; empty slots give
		// null.
		UserCard[] IndexList = new UserCard[m_CardList.Count];
		for(int i=0 ; i<m_CardList.Count ; i++)
		{
			IndexList[i] = m_CardList[i].GetCard();
		}
		return IndexList;
	}

	// カードのZオーダー更新
	private void UpdateCardZOrder()
	{
		for( int i = 0; i < m_CardList.Count; i++ )
		{
			// Lifts only the dragged card one step above the base Z so it draws over its
			// neighbours, and UpdatePos applies the change at once.
			m_CardList[i].SetCardZ(m_OriginZ + ((m_MoveSourceIndex == i) ? 1 : 0));
			m_CardList[i].UpdatePos();
		}
	}

	// 枠の表示の設定
	private void UpdateShowFrame()
	{
		// m_PrevCursorPos was just set to this frame's cursor, so this reflects where the cursor
		// is now.
		int IndexOnCursor = GetIndexOnCursor( m_PrevCursorPos );
		for( int i = 0; i < m_CardList.Count; i++ )
		{
			m_CardList[i].UpdateShowFrame( i, m_MoveSourceIndex, IndexOnCursor );
		}
	}

	// スワップアニメーションの処理
	private void DoSwapAnimation()
	{
		if( !m_SwapAnimation )
		{
			return;
		}

		// 経過時間を進める
		m_SwapTime += Time.deltaTime;

		// 指定時間経過した場合終了処理
		if( m_SwapTime >= 0.2f )
		{
			// Rate runs from 0 to below 1, for example 0.1 s elapsed gives 0.5, and at 0.2 s the
			// swap is applied.
			EndSwapAnimation();
			return;
		}

		// 経過時間を値に割合に計算
		float Rate = m_SwapTime / 0.2f;

		// 移動元のインデックスが-1でない かつ 移動後のインデックスが-1でない場合
		if( m_MoveSourceIndex != -1 && m_MoveSourceNextIndex != -1 )
		{
			// 移動元から移動後の現在の位置までを補完する
			Vector2 CurrentPos			= m_CardList[m_MoveSourceIndex].GetPos();
			Vector2 DestPos				= m_OriginPos + m_LocalPosList[m_MoveSourceNextIndex];
			// Lerps from the card's current position, which is read fresh each frame. With Rate
			// 0.5 the card covers half of the distance left at that moment, not half of the
			// original path.
			Vector2 LerpPos				= Vector2.Lerp(CurrentPos, DestPos, Rate);
			m_CardList[m_MoveSourceIndex].SetPos( LerpPos );

			// Rateを元にサイズを移動元から移動後を現在のものに補完する
			ResizeCardAnimation( m_MoveSourceIndex, m_MoveSourceIndex, m_MoveSourceNextIndex, Rate );
		}

		// 移動元のインデックスが-1でない かつ 移動先のインデックスが-1ではない場合
		if( m_MoveSourceIndex != -1 && m_MoveDestIndex != -1 )
		{
			// 移動先から移動元の位置までを補完する
			Vector2 BeginPos			= m_OriginPos + m_LocalPosList[m_MoveDestIndex];
			// The destination card starts again from its own slot each frame, so its position
			// depends only on Rate.
			Vector2 EndPos				= m_OriginPos + m_LocalPosList[m_MoveSourceIndex];
			Vector2 LerpPos				= Vector2.Lerp(BeginPos, EndPos, Rate);
			m_CardList[m_MoveDestIndex].SetPos( LerpPos );

			// Rateを元にサイズを移動先から移動元現在のものに補完する
			ResizeCardAnimation( m_MoveDestIndex, m_MoveDestIndex, m_MoveSourceIndex, Rate );
		}
	}

	// カードのリサイズアニメーション。WriteIndexの位置にあるカードを、Beginのサイズと、Endのサイズの割合で補間して大きさを変更する。
	private void ResizeCardAnimation(int WriteIndex, int BeginIndex, int EndIndex, float Rate)
	{
		float BeginSize = m_SizeList[BeginIndex];
		float EndSize = m_SizeList[EndIndex];
		// For example, moving from slot 3 (0.28) to slot 0 (0.30) at Rate 0.5 gives 0.29.
		float CurSize = Mathf.Lerp(BeginSize, EndSize, Rate);
		m_CardList[WriteIndex].SetLocalScale( CurSize );
	}

	// スワップアニメーションの終了処理
	private void EndSwapAnimation()
	{
		// 移動先のインデックスが-1ではない かつ 移動元のインデックスが-1ではない場合
		if( m_MoveDestIndex != -1 && m_MoveSourceIndex != -1 )
		{
			// 移動先のカードを移動元に配置する。
			m_CardList[m_MoveDestIndex].SetPos(m_OriginPos + m_LocalPosList[m_MoveSourceIndex]);
		}

		// 移動元の先が-1ではない場合
		if( m_MoveSourceNextIndex != -1 )
		{
			// 移動元のカードと移動元の先のカードを入れ替える
			SwapCard(m_MoveSourceIndex, m_MoveSourceNextIndex);

			// 各インデックスを元に戻す
			m_MoveSourceIndex = -1;
			// Clearing the source index ends IsMoving, so the next tap-down can start a new drag.
			m_MoveSourceNextIndex = -1;
			m_MoveDestIndex = -1;
		}

		// フラグを戻す
		m_SwapAnimation = false;
	}

	// 移動中かどうか
	public bool IsMoving()
	{
		// 移動元のインデックスが設定されているかで判断する
		return !( m_MoveSourceIndex == -1 );	
	}

	// タップされた最初のカードなどのインデックスを取得する
	private int GetTapDownIndex()
	{
		// 全てのカードを回す
		for( int i = 0; i < m_CardList.Count; i++ )
		{
			// カードを取得して
			CUnitTeamingCardView CardView = m_CardList[i];

			// タップされていれば
			if( CardView.IsTapDown() )
			{
				//防止用
				if (CardView.GetCard() == null)
				{
					// A tap-down on an empty slot stops the scan and gives -1, so empty slots
					// cannot be dragged.
					break;
				}else{
					return i;
				}

			}
		}
		return -1;
	}

	// カーソルがあるカードのインデックスを取得する
	private int GetIndexOnCursor(Vector2 CursorPos)
	{
		for( int i = 0; i < m_LocalPosList.Count; i++ )
		{
			// カードの座標
			Vector2 LocalPos = m_LocalPosList[i];
			// The hit rectangle is centred on the slot's local position and sized by GetSize. For
			// example, slot 0 at (667,448) with size 0.3 spans x 553.6 to 780.4 and y 286 to 610.
			// The cursor is compared with it without adding m_OriginPos.
			if(new Rect(LocalPos + m_CardList[i].GetSize() * -0.5f, m_CardList[i].GetSize()).Contains(CursorPos))
			{
				//防止用
				if (m_CardList[i].GetCard() == null)
				{
					// An empty slot under the cursor gives -1, which the release branch treats
					// like a drop on nothing.
					break;
				}else{
					return i;
				}
			}

		}
		return -1;
	}

	// カード移動
	private void SwapCard(int SourceIndex, int DestIndex)
	{
		// 内部エラー
		if( SourceIndex == DestIndex )
		{
			// Equal or unset indexes leave the list and the positions as they are.
			return;
		}

		// 内部エラー
		if( SourceIndex == -1 )
		{
			return;
		}

		// 内部エラー
		if( DestIndex == -1 )
		{
			return;
		}

		// カードの入れ替え
		CUnitTeamingCardView Swap = m_CardList[SourceIndex];
		CUnitTeamingCardView Dest = m_CardList[DestIndex];
		// The views trade places in the list and are then snapped to their new slot positions, so
		// after a swap each index matches its slot.
		m_CardList[SourceIndex] = Dest;
		m_CardList[DestIndex] = Swap;

		// カードの座標更新
		m_CardList[SourceIndex].SetPos( m_OriginPos + m_LocalPosList[SourceIndex] );
		m_CardList[DestIndex].SetPos( m_OriginPos + m_LocalPosList[DestIndex] );
	}
}
