/*
 * Moves the memory screen's header and sort button across scene transitions, keeping for each a
 * shown-now flag and a wanted-next flag. Callers mark pieces with SetNextUseHeader and
 * SetNextUseSortButton and then call BeginSceneTransition. They drive UpdateSceneTransitionOut and
 * UpdateSceneTransitionIn with a rate from 0 to 1 and end with EndSceneTransition, which makes the
 * wanted pieces the shown ones and clears the flags. The header moves through its own animation
 * rate, and the sort button by a base offset of up to (0,300). Colliders are not toggled here.
 */
using UnityEngine;

public class CMemoryUISet
{
	// ---------------------------------------------------------------- //
	// 定数宣言
	// ---------------------------------------------------------------- //

	// ---------------------------------------------------------------- //
	// メンバ変数
	// ---------------------------------------------------------------- //
	// ヘッダー
	private CMemoryHeaderView m_Header;
	// ソートボタン
	private CMemorySortButton m_SortButton;

	// ヘッダーを使っているか
	private bool m_ShowHeader;
	// ボタンを使っているか
	private bool m_ShowSortButton;

	// 次にヘッダーを使うか
	private bool m_NextUseHeader;
	// 次にボタンを使うか
	private bool m_NextUseSortButton;

	// ---------------------------------------------------------------- //
	// 公開メソッド
	// ---------------------------------------------------------------- //

	/**
	 *	@brief	コンストラクタ
	 */
	public CMemoryUISet(CCardSortType CardSortType,CGameObjectFactory GameObjectFactory)
	{
		// The sort button is given a Z value 5 above the header's; both pieces start hidden.
		int PosZ = 150;
		m_Header = new CMemoryHeaderView(PosZ,GameObjectFactory);
		m_SortButton = new CMemorySortButton(PosZ+5,CardSortType,GameObjectFactory);

		m_ShowHeader = false;
		m_ShowSortButton = false;
		m_NextUseHeader = false;
		m_NextUseSortButton = false;

		SetShow(false);
	}

	/**
	 *	@brief	破棄
	 */
	public void Dispose()
	{
		// 破棄
		if (m_SortButton != null)
		{
			m_SortButton.Dispose();
			m_SortButton = null;
		}
		if (m_Header != null)
		{
			m_Header.Dispose();
			m_Header = null;
		}
	}

	/**
	 *	@brief  アクティブコントロール
	 */
	public void ActiveControl(bool Active)
	{
		if (m_Header != null) m_Header.ActiveControl(Active);
		if (m_SortButton != null) m_SortButton.ActiveControl(Active);
	}

	/**
	 *	@brief  当たり判定制御
	 */
	public void ColliderControl(bool Collider)
	{
		if (m_Header != null) m_Header.ColliderControl(Collider);
		if (m_SortButton != null) m_SortButton.ColliderControl(Collider);
	}

	/**
	 *	@brief	更新
	 */
	public void Update(CInputState InputState)
	{
		// ヘッダー
		if (m_Header != null) m_Header.CheckInput(InputState);
		// ソートボタン
		if (m_SortButton != null) m_SortButton.CheckInput(InputState);
	}

	/**
	 *	@brief  表示状態の設定
	 *	@param	Show	表示
	 */
	public void SetShow(bool Show)
	{
		SetShowHeader(Show);
		SetShowSortButton(Show);
	}
	/// <summary>
	/// This is public, so callers can show or hide one piece without a transition. The m_Show flag
	/// still changes, and later transitions read it.
	/// </summary>
	public void SetShowHeader(bool Show)
	{
		m_ShowHeader = Show;
		if (m_Header != null) m_Header.SetShow(Show);
	}
	public void SetShowSortButton(bool Show)
	{
		m_ShowSortButton = Show;
		if (m_SortButton != null) m_SortButton.SetShow(Show);
	}

	/**
	 *	@brief	次にこのUISetで使う設定
	 */
	public void SetNextUseHeader()
	{
		m_NextUseHeader = true;
	}
	public void SetNextUseSortButton()
	{
		m_NextUseSortButton = true;
	}

	/**
	 *	@brief シーン遷移処置開始
	 */
	public void BeginSceneTransition()
	{
		// 表示状態なら多めに表示状態にする
		if (m_ShowHeader==false && m_NextUseHeader==true)
		{
			// Entering pieces start in their fully moved state: the header at animation rate 1 and
			// the button offset by (0,300).
			m_Header.SetShow(true);
			m_Header.SetMoveAnimationRate(1.0f);
		}
		if (m_ShowSortButton==false && m_NextUseSortButton==true)
		{
			m_SortButton.SetShow(true);
			m_SortButton.SetBasePos(new Vector2(0.0f,300.0f));
		}
		UpdatePos();
	}

	/**
	 *	@brief シーン遷移
	 */
	public void UpdateSceneTransitionOut(float Rate)
	{
		// Out raises a leaving header's rate from 0 to 1 and slides the button toward (0,300); at
		// Rate 0.4 the button is at (0,120).
		if (m_ShowHeader==true && m_NextUseHeader==false)
		{
			m_Header.SetMoveAnimationRate(Rate);
		}
		if (m_ShowSortButton==true && m_NextUseSortButton==false)
		{
			m_SortButton.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,300.0f),Rate) );
		}
	}
	public void UpdateSceneTransitionIn(float Rate)
	{
		// Outと内容は同じ。ただし移動情報が反転したもの
		if (m_ShowHeader==false && m_NextUseHeader==true)
		{
			// In uses 1-Rate, so at Rate 0.4 the header's rate is 0.6 and the button is at
			// (0,180).
			m_Header.SetMoveAnimationRate(1.0f-Rate);
		}
		if (m_ShowSortButton==false && m_NextUseSortButton==true)
		{
			m_SortButton.SetBasePos( Vector2.Lerp(Vector2.zero,new Vector2(0.0f,300.0f),1.0f-Rate) );
		}
	}

	/**
	 *	@brief シーン遷移終了
	 */
	public void EndSceneTransition()
	{
		if (m_NextUseHeader==true)
		{
			// EndMoveAnimation and a zero offset put the wanted pieces at rest, whatever the last
			// Rate was.
			m_Header.EndMoveAnimation();
		}
		if (m_NextUseSortButton==true)
		{
			m_SortButton.SetBasePos(Vector2.zero);
		}

		// Pieces not wanted next are hidden here. Because the flags are cleared, the next
		// transition must mark its pieces again.
		SetShowHeader(m_NextUseHeader);
		SetShowSortButton(m_NextUseSortButton);

		m_NextUseHeader = false;
		m_NextUseSortButton = false;
	}

	/**
	 *	@brief	ヘッダー取得
	 */
	public CMemoryHeaderView GetHeader()
	{
		return m_Header;
	}

	/**
	 *	@brief	ソートボタン取得
	 */
	public CMemorySortButton GetSortButton()
	{
		return m_SortButton;
	}

	/**
	 *	@brief	位置更新
	 */
	public void UpdatePos()
	{
		if (m_Header != null) m_Header.UpdatePos();
		if (m_SortButton != null) m_SortButton.UpdatePos();
	}
}
