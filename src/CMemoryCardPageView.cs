/*
 * Shows a horizontally scrolling strip of card columns with two cards per column. A column view is
 * built only while its X position falls inside a wide window around the screen, and it is disposed
 * once it scrolls out. m_ColumnList holds one slot per column, left null until UpdatePage fills
 * it, and most public methods pass their call on to each non-null column. AddScrollX changes the
 * scroll value and clamps it to [-CalcMaxScrollX(), 0] unless the move came from a swipe.
 * AutoScrollX picks a target column, DoAutoScroll is called each frame to ease toward it and
 * rebuild the columns, and StopAutoScroll jumps straight to the target.
 */
using System.Collections.Generic;
using UnityEngine;
using GameStatus;

// 全体をスクロールするページ
public class CMemoryCardPageView
{
	private CGameObjectFactory m_GameObjectFactory;
	private int m_ZOrder;                               //!< Z表示順
	private bool m_MultiSelectMode;                     //!< 複数選択
	private CMemoryCardList m_CardList;                 //!< カードリスト
	private CMemorySelectedCardList m_SelectedCardList; //!< 選択済みカードのリスト
	private bool m_CanLongTap;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	private Vector2 m_Pos;              //!< 座標
	private Vector2 m_CardViewSize;     //!< カードビューのサイズ
	private float m_ScrollX;            //!< スクロールの値
	private float m_offSetX;            //!< カード1枚の横幅
	private int m_MovePage;             //!< 移動先のページ
	private float m_diffX;              //!< 目標ページと今の座標の差

	private CSprite m_Base;             //!< アサインされたベース
	private List<CMemoryCardColumnView> m_ColumnList;
	private ECardSortTargetType m_sortTargetType;

	//! コンストラクタ
	public CMemoryCardPageView(
			int ZOrder,
			bool MultiSelectMode,
			CMemoryCardList CardList,
			CMemorySelectedCardList SelectedCardList,
			GameStatus.UserCardList cardInfo,
			bool CanLongTap,
			CSpriteBasePos BasePos,
			CSpriteBaseZ BaseZ,
			float ScrollX,
			CSprite Base,
			CGameObjectFactory GameObjectFactory,
			ECardSortTargetType TargetType
	)
	{
		m_GameObjectFactory = GameObjectFactory;

		m_ZOrder = ZOrder;
		m_MultiSelectMode = MultiSelectMode;
		m_CardList = CardList;
		m_SelectedCardList = SelectedCardList;
		m_CanLongTap = CanLongTap;
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		m_Base = Base;
		m_sortTargetType = TargetType;

		m_Pos = new Vector2(165, 338);
		m_CardViewSize = new Vector2(240, 321);
		// Column pitch as a negative value, matching the 227f step in CalcPagePosX, so that page *
		// m_offSetX gives the scroll value that brings that column to the left edge; page 3 gives
		// -681.
		m_offSetX = -227;

		m_ScrollX = ScrollX;
		// 必要な列
		m_ColumnList = new List<CMemoryCardColumnView>();
		const int cardLine = 2;
		// Rounds up, so an odd last card still gets a column: 5 cards give (5 + 1) / 2 = 3
		// columns, and 0 cards give 0 columns and an empty list.
		int columnMax = (cardInfo.num + cardLine - 1) / cardLine;

		for(int i = 0; i < columnMax; i++)
		{
			// Null placeholders keep each list index equal to its column number; UpdatePage
			// creates the real views on demand.
			m_ColumnList.Add(null);
		}

		//オートスクロール用の変数初期化
		m_MovePage = -1;
	}

	// デストラクタ
	public void Dispose()
	{
		if (m_ColumnList != null)
		{
			foreach (CMemoryCardColumnView column in m_ColumnList)
			{
				if (column != null)
				{
					column.Dispose();
				}
			}
			// The other methods iterate m_ColumnList without a null check, so none of them may be
			// called after Dispose.
			m_ColumnList = null;
		}
	}

	// 表示・非表示設定
	public void ActiveControl(bool Active)
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.ActiveControl(Active);
			}
		}
	}

	// 当たり判定の設定
	public void ColliderControl(bool Collider)
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.ColliderControl(Collider);
			}
		}
	}

	//! 読み込み中かチェック
	//! @retval true 読み込み中
	//! @retval false 読み込み終了
	public bool IsLoading()
	{
		// ひとつでも読み込み中ならreturn true
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			// Returns at the first column still loading, so later columns are not checked.
			if (column != null && column.IsLoading())
			{
				return true;
			}
		}

		// ぜんぶfalseならここに来る
		return false;
	}

	//! ベースの設定
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_BasePos = BasePos;
		m_BaseZ   = BaseZ;

		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.SetBase(BasePos, BaseZ);
			}
		}
	}

	//! 読み込み処理
	public void UpdateLoading()
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.UpdateLoading();
			}
		}
	}

	//! 座標の更新
	public void UpdatePos()
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.UpdatePos();
			}
		}
	}

	//! タップ入力の取得
	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.CheckInput(InputState, CheckInMask);
			}
		}
	}

	//! タップ入力のクリア
	public void ClearInput()
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.ClearInput();
			}
		}
	}

	//! カードがタップされたかどうか
	public bool IsTapped(ref CMemoryCardView TappedMemoryCardView)
	{
		// Columns are checked in index order, so if several report a tap, the lowest-numbered
		// column fills TappedMemoryCardView.
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				// タップされた最初のCardが見つかったらreturn true
				if (column.IsTapped(ref TappedMemoryCardView))
				{
					return true;
				}
			}
		}

		// falseならここに来る
		return false;
	}

	//! カードがロングタップされたかどうか
	public bool IsLongTapped(ref CMemoryCardView TappedMemoryCardView)
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				// タップされた最初のCardが見つかったらreturn true
				if (column.IsLongTapped(ref TappedMemoryCardView))
				{
					return true;
				}
			}
		}

		// falseならここに来る
		return false;
	}

	//! カード選択状態の設定
	public void SetNumberBySelectedCardList(CMemorySelectedCardList SelectedCardList)
	{
		foreach (CMemoryCardColumnView column in m_ColumnList)
		{
			if (column != null)
			{
				column.SetNumberBySelectedCardList(SelectedCardList);
			}
		}
	}

	//! ページ（横の全体）毎の読み込み
	public void UpdatePage(CGameObjectReserver GameObjectReserver, CNumberSpriteFactory NumberSpriteFactory)
	{
		// Needs to run after every scroll change: it creates columns that came into the window,
		// disposes those that left, and moves the survivors to the new scroll offset.
		for (int columnNo = 0; columnNo < m_ColumnList.Count; columnNo++)
		{
			// 必要なやつなら
			if (this.IsNeedViewPage(columnNo))
			{
				if (m_ColumnList[columnNo] == null)
				{
					this.Add(columnNo, GameObjectReserver, NumberSpriteFactory);
				}
			}
			else
			{
				// 不要
				if (m_ColumnList[columnNo] != null)
				{
					m_ColumnList[columnNo].Dispose();
					// Setting the slot back to null lets a later pass rebuild this column if it
					// scrolls back into view.
					m_ColumnList[columnNo] = null;
				}
			}

			// 表示することが決まった物のposをいじる
			if (m_ColumnList[columnNo] != null)
			{
				// Columns that were just created get their position again here, which does no
				// harm; existing ones pick up the current m_ScrollX.
				float posX = this.CalcPagePosX(columnNo);
				m_ColumnList[columnNo].SetPosX(posX);
			}
		}
	}
	//! Pageのスクロール
	public void AddScrollX(float AddX, bool Swiped)
	{
		m_ScrollX += AddX;

		// A swiped move skips clamping so it can overshoot the ends. DoAutoScroll also passes true
		// and relies on AutoScrollX having clamped the target instead.
		if (!Swiped)
		{
			if (m_ScrollX > 0)
			{
				m_ScrollX = 0;
			}
			float mMaxScrollX = this.CalcMaxScrollX();
			if (-mMaxScrollX > m_ScrollX)
			{
				m_ScrollX = -mMaxScrollX;
			}
		}
	}
	
	//! 一番最後の列が行くMaxのＸ座標を取る
	private float CalcMaxScrollX()
	{
		// The first 8 columns fit without scrolling. With 11 columns, 3 are left over, so the
		// maximum scroll distance is 3 * 227 = 681.
		int amari = Mathf.Max(0, m_ColumnList.Count - 8);

		return amari * -m_offSetX;
	}

	public float GetScrollX()
	{
		return m_ScrollX;
	}

	//! スクロール可能かチェック（左方向）
	public bool CanScrollLeft()
	{
		return (m_ScrollX < 0);
	}

	//! スクロール可能かチェック（右方向）
	public bool CanScrollRight()
	{
		// True while the strip has not reached its right-most limit of -CalcMaxScrollX().
		return (m_ScrollX > -CalcMaxScrollX());
	}

	//! 表示が必要かどうか
	private bool IsNeedViewPage(int PageNumber)
	{
		// 座標計算
		float posX = this.CalcPagePosX(PageNumber) - 100f;

		// 親はabsで見て2880以下であることが必要とみなす
		if(posX >= 2880) {
			return false;
		}
		// 親はabsで見て-960以上であることが必要とみなす
		if (posX + m_CardViewSize.x < -960) {
			// Taken together, the two tests keep a column whose CalcPagePosX lies in [-1100,
			// 2980). At scroll 0, column 12 sits at 165 + 2724 = 2889 and is kept, while column 13
			// at 3116 is dropped.
			return false;
		}
		
		// ぜんぶオッケーだったらtrue
		return true;
	}

	//! 列のX座標を計算する
	private float CalcPagePosX(int PageNumber)
	{
		// Column X is a fixed left margin plus the column pitch plus the current scroll. Column 2
		// at scroll -227 gives 165 + 454 - 227 = 392.
		return m_Pos.x + PageNumber * 227f + m_ScrollX;
	}

	//! 必要に応じて生成
	private void Add(int PageNumber, CGameObjectReserver GameObjectReserver, CNumberSpriteFactory NumberSpriteFactory)
	{
		// The literal 2 is the number of cards per column and must match cardLine in the
		// constructor. The view is placed at the current scroll position.
		CMemoryCardColumnView pageView = new CMemoryCardColumnView(m_BasePos, m_BaseZ, m_ZOrder, m_MultiSelectMode, m_CardList, PageNumber, 2, m_CanLongTap, CalcPagePosX(PageNumber), m_GameObjectFactory, m_Base, m_sortTargetType, GameObjectReserver, NumberSpriteFactory);
		if (m_SelectedCardList != null) {
			// A new column starts with the shared selection numbers so that reloaded cards show
			// their selection state again.
			pageView.SetNumberBySelectedCardList (m_SelectedCardList);
		}

		// Disposes any view already in the slot before it is overwritten so its sprites are not
		// left behind.
		if (m_ColumnList[PageNumber] != null)
		{
			m_ColumnList[PageNumber].Dispose();
		}
		m_ColumnList[PageNumber] = pageView;
	}

	//! 自動スクロールの設定
	//! @param moveX 入力座標のX-座標
	public void AutoScrollX(float moveX)
	{
		//移動先のページ決める
		int i_PageAdd = (moveX > 0.0f) ? 0: 1;
		// The cast truncates toward zero. At scroll -300, -300 / -227 = 1.32 becomes 1, so a
		// positive moveX targets page 1 (-227) and any other value targets page 2 (-454).
		m_MovePage = ((int)(m_ScrollX / m_offSetX) + i_PageAdd);
		//端の処理
		int amari = Mathf.Max(0, m_ColumnList.Count - 8);
		if( m_MovePage < 0 //左端に行きすぎて-1になるの防止
		)
		{
			m_MovePage = 0;
		}
		else if(
			amari < m_MovePage
		)
		{
			// Caps the target at the last scrollable page so the destination never goes past
			// -CalcMaxScrollX().
			m_MovePage = (amari);
		}

		float destScrollX = m_MovePage * m_offSetX;
		// The whole distance is stored once and sets the speed for every DoAutoScroll step.
		m_diffX = destScrollX - m_ScrollX;
	}

	//! 自動スクロールの実行
	public void DoAutoScroll(CGameObjectReserver GameObjectReserver, CNumberSpriteFactory NumberSpriteFactory)
	{
		// -1 means no auto-scroll is pending; DoAutoScroll, StopAutoScroll and the constructor all
		// rely on this sentinel.
		if(m_MovePage == -1)
		{
			return;
		}

		//書いて文字通り
		float destScrollX = m_MovePage * m_offSetX;
		// The speed per second is m_diffX * 4.8, so any distance is covered in about 400 / 1920 ≈
		// 0.21 s. For m_diffX = -227 at 60 fps each step is about -18.2.
		float addX = Time.deltaTime * (m_diffX / 400f * 1920f);
		//差が少ない場合はそのまま
		// + だちゅうう
		float diff = destScrollX - m_ScrollX;
		if(diff > 0.0f)
		{
			//addDを使って目的地超えたら？
			if(diff < addX)
			{
				// If this step would pass the destination, it moves exactly onto it and clears
				// m_MovePage to end the auto-scroll.
				addX = diff;
				m_MovePage = -1;
			}
		}
		// - だちゅうう
		else
		{
			//addDを使って目的地超えたら？
			if(addX < diff)
			{
				addX = diff;
				m_MovePage = -1;
			}
		}

		// Passes Swiped = true so this step is not clamped; the destination is already within
		// range.
		AddScrollX(addX, true);
		UpdatePage(GameObjectReserver,NumberSpriteFactory);
	}

	//! 自動スクロールの中止
	public void StopAutoScroll()
	{
		if(m_MovePage != -1)
		{
			// Jumps straight to the pending target. Here the move passes through the normal clamp,
			// and UpdatePage is not called.
			float moveX = m_MovePage * m_offSetX - m_ScrollX;
			m_MovePage = -1;
			AddScrollX(moveX, false);
		}
	}
}
