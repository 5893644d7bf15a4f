/*
 * Builds one card tile. An empty base sprite is parented to the given parent sprite, then the
 * thumbnail card sprite and optional overlays are placed relative to Pos. The overlays are a
 * selection frame and order number in multi-select mode, a sort-value badge, a NEW mark, and a
 * lock mark. Loading, collider and tap calls go only to the card sprite. SetPos and SetBase touch
 * only the base and the card. Dispose releases the overlays first, then the card, and the base
 * last.
 */
using UnityEngine;
using GameStatus;

// カード一覧表示ページの１アイテム（1枚1アイテムを想定）
public class CMemoryCardView
{
	// ソート数値とロックマークの表示位置
	private static readonly Vector2 m_SortNumberOffsetPos = new Vector2(0, 100);
	/// <summary>
	/// The lock mark sits on the same row as the sort badge, 63 units to its left.
	/// </summary>
	private static readonly Vector2 m_lockOffsetPos = new Vector2(-63, m_SortNumberOffsetPos.y);

	private GameStatus.UserCard m_UserCardData;
	private string m_ReasonText;
	private bool m_CanTap;
	private bool m_CanLongTap;
	private bool m_CanMultiSelect;
	private CSpriteBasePos m_BasePos;
	private CSpriteBaseZ m_BaseZ;
	/// <summary>
	/// Empty sprite used as the parent for the card and its overlays; its position is what GetPos
	/// reports.
	/// </summary>
	private CSprite m_DummyBaseSprite;
	private CCardSprite m_Card;
	private CSprite m_SelectedFrame;
	private CNumberSprite m_Number;
	private Vector2 m_NumberOffsetPos;
	private Vector2 m_FrameOffsetPos;
	private CSprite m_MaskSprite;
	private CSprite m_sortNumberBg;
	private CNumberSprite m_sortNumber;
	private CSprite m_NewMark;
	private CSprite m_LockMark;

	// コンストラクタ
	public CMemoryCardView(
			CSpriteBasePos BasePos,
			CSpriteBaseZ BaseZ,
			Vector2 Pos, int ZOrder,
			bool CanTap, bool CanLongTap, bool CanMultiSelect,
			GameStatus.UserCard cardData, string ReasonText,
			CGameObjectFactory GameObjectFactory,
			CSprite ParentSprite,
			ECardSortTargetType targetType,
			CGameObjectReserver GameObjectReserver,
			CNumberSpriteFactory NumberSpriteFactory
	)
	{
		// 必要ならこのクラスにあったメンバ変数を親に動かす
		m_MaskSprite = ParentSprite;

		m_UserCardData   = cardData;
		m_ReasonText     = ReasonText;
		m_CanTap         = CanTap;
		m_CanLongTap     = CanLongTap;
		m_CanMultiSelect = CanMultiSelect;
		m_BasePos        = BasePos;
		m_BaseZ          = BaseZ;

		// ダミーのベースを作る
		m_DummyBaseSprite = CSprite.CreateEmpty( "CardBase", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, ZOrder, 1f);
		m_DummyBaseSprite.SetParent(m_MaskSprite, false);
		m_DummyBaseSprite.SetBase(m_BasePos, m_BaseZ);
		m_DummyBaseSprite.SetPos(Pos);

		// カード画像
		// カードのダミーベースを親に指定
		m_Card = new CCardSprite(cardData, CardImageType.Thumbnail, Pos, ZOrder + 1, 0.959f, m_BasePos, m_BaseZ, m_DummyBaseSprite, GameObjectFactory);
		// 入力を許可するかどうかの設定
		m_Card.SetCanTap(m_CanTap);
		// Long-tap is also gated by m_CanLongTap in IsLongTapped, so both settings must allow it.
		m_Card.SetCanLongTap(m_CanLongTap);

		// 画像の座標調節用定数（だた、多分やったらあかんやつ）
		m_FrameOffsetPos = new Vector2(-10f, -10f);

		// カードにオーバーレイするフレーム
		if (m_CanMultiSelect)
		{
			// The frame exists only in multi-select mode and starts hidden; SetMultiSelect toggles
			// it.
			m_SelectedFrame = new CSprite(GameObjectReserver.CreateGameObject("memory_img_select_rim"), "SelectedFrame", Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Vector2.zero, 1, 1f);
			m_SelectedFrame.SetParent(m_DummyBaseSprite, false);
			m_SelectedFrame.SetBase(m_BasePos, m_BaseZ);
			m_SelectedFrame.SetPos(Pos + m_FrameOffsetPos);
			m_SelectedFrame.SetShow(false);
		}
		else
		{
			m_SelectedFrame = null;

		}

		// 数
		m_NumberOffsetPos = new Vector2(-80, -119);
		if (m_CanMultiSelect)
		{
			// Created under the same condition as m_SelectedFrame, so m_Number is non-null exactly
			// when the frame is. SetMultiSelect depends on this.
			m_Number = new CNumberSprite(GameObjectFactory, ParentSprite.GetGameObject(), Project.Anchor.TopLeft, Vector2.zero, 2, CNumberSprite.ECGType.COMMON_NUM, Color.white, 2, 0.58f, m_DummyBaseSprite, NumberSpriteFactory);
			m_Number.SetBase(m_BasePos, m_BaseZ);
			m_Number.SetPos(Pos + m_NumberOffsetPos);
			m_Number.SetCenterJustified(true);
			m_Number.SetShow(false);
		}
		else
		{
			m_Number = null;
		}

		// ターゲットの数値
		int targetValue = -1;
		// Picks the stat that matches the current sort key. Any other key leaves -1, which means
		// no badge is created.
		switch (targetType)
		{
		case ECardSortTargetType.LEVEL:
			targetValue = cardData.getLv ();
			break;
		case ECardSortTargetType.LIFE:
			targetValue = cardData.getLife ();
			break;
		case ECardSortTargetType.ATTR1:
			targetValue = cardData.getAttr1 ();
			break;
		case ECardSortTargetType.ATTR2:
			targetValue = cardData.getAttr2 ();
			break;
		case ECardSortTargetType.ATTR3:
			targetValue = cardData.getAttr3 ();
			break;
		case ECardSortTargetType.FRIENDLY:
			targetValue = cardData.getFriendly ();	
			break;
		default:
			targetValue = -1;
			break;
		}

		// A stat whose real value is -1 also produces no badge.
		if (targetValue != -1)
		{
			// 背景
			m_sortNumberBg = new CSprite(GameObjectReserver.CreateGameObject("memory_gauge_lv"), "NumberBG", ParentSprite.GetGameObject(), Project.Anchor.TopLeft, Vector2.zero, 5, 1f);
			m_sortNumberBg.SetColor(Color.black);
			m_sortNumberBg.SetParent(m_DummyBaseSprite, false);
			// Stretches the background as a 9-slice to 160 by 40 so the badge number fits.
			m_sortNumberBg.Set9Slice(new Vector2(160, 40));
			m_sortNumberBg.SetBase(m_BasePos, m_BaseZ);
			m_sortNumberBg.SetPos(Pos + m_SortNumberOffsetPos);

			// 数値
			m_sortNumber = new CNumberSprite(GameObjectFactory, ParentSprite.GetGameObject(), Project.Anchor.TopLeft, Vector2.zero, 6, CNumberSprite.ECGType.COMMON_NUM, Color.white, 5, 0.40f, m_DummyBaseSprite, NumberSpriteFactory);
			m_sortNumber.SetBase(m_BasePos, m_BaseZ);
			m_sortNumber.SetPos(Pos + m_SortNumberOffsetPos);
			m_sortNumber.SetCenterJustified(true);
			// ソートに必要な数値
			m_sortNumber.SetNumber(targetValue);
		}
		else
		{
			m_sortNumberBg = null;
			m_sortNumber = null;
		}

		// NEWマーク
		if (cardData.isNew())
		{
			m_NewMark = new CSprite(GameObjectReserver.CreateGameObject("common_img_new"), "New", ParentSprite.GetGameObject(), Project.Anchor.TopLeft, Vector2.zero, 6, 1f);
			m_NewMark.SetParent(m_DummyBaseSprite, false);
			m_NewMark.SetBase(m_BasePos, m_BaseZ);
			// The NEW mark is placed at the tile's upper right and drawn at half scale.
			m_NewMark.SetPos(Pos + new Vector2(70, -130));
			m_NewMark.SetLocalScale(0.5f);
		}
		else
		{
			m_NewMark = null;
		}

		// ロック
		if (cardData.m_locked)
		{
			m_LockMark = new CSprite(GameObjectReserver.CreateGameObject("ms_img_star_min"), "Lock", ParentSprite.GetGameObject(), Project.Anchor.TopLeft, Vector2.zero, 6, 1f);
			m_LockMark.SetParent(m_DummyBaseSprite, false);
			m_LockMark.SetBase(m_BasePos, m_BaseZ);
			m_LockMark.SetPos(Pos + m_lockOffsetPos);
			m_LockMark.SetLocalScale(0.8f);
		}
		else
		{
			m_LockMark = null;
		}
	}

	// デストラクタ
	public void Dispose()
	{
		// Overlays are released before the card and the base they are parented to.
		if (m_NewMark != null)
		{
			m_NewMark.Dispose();
			m_NewMark = null;
		}

		if (m_LockMark != null)
		{
			m_LockMark.Dispose();
			m_LockMark = null;
		}

		if (m_sortNumber != null)
		{
			m_sortNumber.Dispose();
			m_sortNumber = null;
		}

		if (m_sortNumberBg != null)
		{
			m_sortNumberBg.Dispose();
			m_sortNumberBg = null;
		}

		if (m_Number != null)
		{
			m_Number.Dispose();
			m_Number = null;
		}

		if (m_SelectedFrame != null)
		{
			m_SelectedFrame.Dispose();
			m_SelectedFrame = null;
		}

		if (m_Card != null)
		{
			// The card sprite's Dispose takes an argument, and null is passed here.
			m_Card.Dispose(null);
			m_Card = null;
		}

		if (m_DummyBaseSprite != null)
		{
			// The base is disposed last, after every sprite that was parented to it.
			m_DummyBaseSprite.Dispose();
			m_DummyBaseSprite = null;
		}


	}

	// 表示・非表示設定
	public void ActiveControl(bool Active)
	{
		if (m_Card != null) {
			m_Card.ActiveControl(Active);
		}

		if (m_SelectedFrame != null)
		{
			m_SelectedFrame.ActiveControl(Active);
		}

		if (m_Number != null)
		{
			m_Number.ActiveControl(Active);
		}

		if (m_sortNumberBg != null)
		{
			m_sortNumberBg.ActiveControl(Active);
		}

		if (m_sortNumber != null)
		{
			m_sortNumber.ActiveControl(Active);
		}

		if (m_NewMark != null)
		{
			m_NewMark.ActiveControl(Active);
		}

		if (m_LockMark != null)
		{
			m_LockMark.ActiveControl(Active);
		}
	}

	// 当たり判定の設定
	public void ColliderControl(bool Collider)
	{
		if (m_Card != null)
		{
			m_Card.ColliderControl(Collider);
		}
	}

	//! 読み込み処理
	public void UpdateLoading()
	{
		if (m_Card != null)
		{
			m_Card.UpdateLoading();
		}
	}

	//! 読み込み中かどうか
	public bool IsLoading()
	{
		if (m_Card != null && m_Card.IsLoading())
		{
			return true;
		}

		return false;
	}

	//! 複数選択状態の設定
	public void SetMultiSelect(bool Select)
	{
		if ( m_SelectedFrame == null )
		{
			return;
		}

		m_SelectedFrame.SetShow(Select);
		// m_Number is safe to use here because it is non-null whenever m_SelectedFrame is.
		m_Number.SetShow(Select);
	}

	//! 複数選択状態かどうか
	public bool IsMultiSelected()
	{
		if (m_SelectedFrame == null)
		{
			return false;
		}

		// Selection state is read from the frame's visibility; there is no separate flag.
		return m_SelectedFrame.IsShow();
	}

	//! 付与する数の設定
	public void SetNumber(int Number)
	{
		if (m_Number == null)
		{
			return;
		}

		m_Number.SetNumber(Number);
		// Re-positions the number from the base's current position, because SetPos does not move
		// m_Number.
		m_Number.SetPos(m_DummyBaseSprite.GetPos() + m_NumberOffsetPos);
	}

	//! 付与する数の取得
	public int GetNumber()
	{
		if (m_Number == null)
		{
			// Returns 0 when the tile is not in multi-select mode.
			return 0;
		}

		return m_Number.GetNumber();
	}

	//! ベースの設定
	public  void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		m_BasePos = BasePos;
		m_BaseZ = BaseZ;
		this.UpdateBase();
	}

	//! ベースの更新
	private void UpdateBase()
	{
		// Only the base and the card receive the new base; the overlays keep the base they were
		// given at construction.
		if (m_DummyBaseSprite != null)
		{
			m_DummyBaseSprite.SetBase(m_BasePos, m_BaseZ);
		}
		if (m_Card != null)
		{
			m_Card.SetBase(m_BasePos, m_BaseZ);
		}
	}

	//! 座標の取得
	public Vector2 GetPos()
	{
		if (m_DummyBaseSprite == null)
		{
			// Returns zero after Dispose, when the base has been released.
			return Vector2.zero;
		}

		return m_DummyBaseSprite.GetPos();
	}

	//! 座標の設定
	public void SetPos(Vector2 Pos)
	{
		// Only the base and the card sprite are moved here.
		if (m_DummyBaseSprite != null)
		{
			m_DummyBaseSprite.SetPos(Pos);
		}
		if ( m_Card != null )
		{
			m_Card.SetPos(Pos);
		}
	}

	//! X座標の設定
	public void SetPosX(float PosX)
	{
		// Keeps the current Y, which reads as 0 after Dispose.
		this.SetPos(new Vector2(PosX, this.GetPos().y));
	}

	//! 座標の更新
	public void UpdatePos()
	{
		if (m_DummyBaseSprite != null)
		{
			m_DummyBaseSprite.UpdatePos();
		}

		if (m_Card != null)
		{
			// The card gets UpdateZ instead of UpdatePos.
			m_Card.UpdateZ();
		}
	}

	//! タップ入力の取得
	public void CheckInput(CInputState InputState, bool CheckInMask = false)
	{
		// Passes along the parent sprite stored at construction together with the mask flag. This
		// must not be called after Dispose, because m_Card is then null.
		m_Card.CheckInput(InputState, CheckInMask, m_MaskSprite);
	}

	//! タップ入力の破棄
	public void ClearInput()
	{
		m_Card.ClearInput();
	}

	//! タップ可能かどうか
	public bool IsCanTap()
	{
		return m_CanTap;
	}

	//! タップされたかどうか
	public bool IsTapped()
	{
		return m_Card.IsTapped();
	}

	//! ロングタップされたかどうか
	public bool IsLongTapped()
	{
		// Long taps are rejected here even if the card sprite reports one.
		if (!m_CanLongTap)
		{
			return false;
		}

		return m_Card.IsLongTapped();
	}

	//! ユーザーのカード情報
	public GameStatus.UserCard GetUserCardData()
	{
		return m_UserCardData;
	}

	//! 理由のテキスト
	public string GetReasonText()
	{
		return m_ReasonText;
	}
}
