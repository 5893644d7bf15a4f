/*
 * Builds a pair of arrow sprites from one image, with the left one mirrored, and gives each its
 * own arrow animation. Calls are forwarded to both arrows, or, for showing, to one side alone.
 * Methods other than Dispose do not check for null, so use them only before Dispose.
 */
using UnityEngine;

public class CLRArrow
{
	// ---------------------------------------------------------------- //
	// メンバ変数
	// ---------------------------------------------------------------- //
	private CSprite m_LeftArrow;
	private CSprite m_RightArrow;

	// ---------------------------------------------------------------- //
	// 公開メソッド
	// ---------------------------------------------------------------- //

	/**
	 *	@brief	コンストラクタ
	 */
	public CLRArrow(Vector2 LeftPos,Vector2 RightPos,int ZOrder,CGameObjectFactory GameObjectFactory,string arrowSprite = "common_img_arrow")
	{
		// 左
		m_LeftArrow = GameObjectFactory.CreateUISprite(arrowSprite,"LeftArrow",LeftPos,ZOrder);
		// A negative scale mirrors the shared image so that it points the other way.
		m_LeftArrow.SetLocalScale(-1.0f);
		m_LeftArrow.SetSpriteAnimation(CBaseSprite.AnimatioType.LEFT_ARROW,1.0f);
		// 右
		m_RightArrow = GameObjectFactory.CreateUISprite(arrowSprite,"RightArrow",RightPos,ZOrder);
		m_RightArrow.SetSpriteAnimation(CBaseSprite.AnimatioType.RIGHT_ARROW,1.0f);
	}

	/**
	 *	@brief	破棄
	 */
	public void Dispose()
	{
		// Each arrow is nulled after it is disposed, so a repeated Dispose does nothing.
		if (m_RightArrow!=null)
		{
			m_RightArrow.Dispose();
			m_RightArrow = null;
		}
		if (m_LeftArrow!=null)
		{
			m_LeftArrow.Dispose();
			m_LeftArrow = null;
		}
	}

	/**
	 *	@brief  アクティブコントロール
	 */
	public void ActiveControl(bool Active)
	{
		m_LeftArrow.ActiveControl(Active);
		m_RightArrow.ActiveControl(Active);
	}

	/**
	 *	@brief	画像の管理設定
	 */
	public void SetSpriteObserver(CSpriteObserver SpriteObserver)
	{
		// Both arrows are registered so that the observer manages their image resources.
		SpriteObserver.Add(m_LeftArrow);
		SpriteObserver.Add(m_RightArrow);
	}

	/**
	 *	@brief  移動
	 */
	public void SetBase(CSpriteBasePos BasePos,CSpriteBaseZ BaseZ)
	{
		m_LeftArrow.SetBase(BasePos,BaseZ);
		m_RightArrow.SetBase(BasePos,BaseZ);
	}
	/**
	 *	@brief  位置更新
	 */
	public void UpdatePos()
	{
		m_LeftArrow.UpdatePos();
		m_RightArrow.UpdatePos();
	}
	/**
	 *	@brief  フレーム更新
	 */
	public void UpdateFrame()
	{
		m_LeftArrow.UpdateFrame();
		m_RightArrow.UpdateFrame();
	}

	/**
	 *	@brief  表示設定
	 */
	public void SetShowLeft(bool Show)
	{
		m_LeftArrow.SetShow(Show);
	}
	public void SetShowRight(bool Show)
	{
		m_RightArrow.SetShow(Show);
	}

	/// <summary>
	/// The left arrow receives the negated value so it stays mirrored; SetScale(2) gives -2 to the
	/// left arrow and 2 to the right.
	/// </summary>
	public void SetScale( float scale )
	{
		// 左向き
		m_LeftArrow.SetLocalScale(-scale);
		// 右向き
		m_RightArrow.SetLocalScale( scale);
	}
}
