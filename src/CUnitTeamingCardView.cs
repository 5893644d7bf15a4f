/*
 * Shows one slot of a unit formation. The slot holds either the card's thumbnail sprite or, when
 * there is no card or no thumbnail file, an empty rim sprite. It also holds two hidden rim sprites
 * drawn above it, for the drag source and the drop target. Visibility, base, position, scale,
 * update and input calls go to whichever of the card or empty sprite exists, and layout calls also
 * go to both rims. The owning list moves and rescales the slot during drags, reads its card back
 * through GetCard, and passes slot indexes to UpdateShowFrame to decide which rim shows.
 */
using UnityEngine;
using GameStatus;

/// <summary>
/// ユニット編成の個別カード用のクラス。
/// 画像を読み込んだり、位置などを設定限界。アニメーションの際の外部クラスとして機能する。
/// </summary>
public class CUnitTeamingCardView
{
	private Vector2 m_CardSize;					// カード画像のサイズ
	private float m_CardScaleSize;				// カードのスケールサイズ
	private Vector2 m_Pos;						// カード位置

	private CSprite m_EmptyCard;				// 空カード

	// 戦士カード
	private CCardSprite m_Card;					// カード

	//選ばれているカードの周り
	private CSprite m_SourceFrame;				// 移動元の枠
	private CSprite m_DestFrame;				// 移動先の枠

	/// <summary>
	/// The card the slot was built with. It is kept even when the empty rim is shown because no
	/// thumbnail file was found. A null here makes the owning list refuse to drag the slot or
	/// highlight it.
	/// </summary>
	private GameStatus.UserCard m_card;

	public CUnitTeamingCardView( Vector2 Pos, int ZOrder, CSprite MaskSprite, float Size, CGameObjectFactory GameObjectFactory, GameStatus.UserCard card)
	{

		//中にカードあり？
		string CardFileName = null;
		if (card != null){
			CardFileName = card.getCardFile(CardImageType.Thumbnail);
		}

		// Full card image size in pixels. GetSize scales it by the construction size, for example
		// 756×1080 × 0.3 gives 226.8×324, and the list uses that as the hit rectangle.
		m_CardSize = new Vector2( 756, 1080 );
		// GetSize keeps using this construction value even after SetLocalScale changes the drawn
		// scale.
		m_CardScaleSize = Size;
		m_Pos = Pos;

		// 空カード生成
		if( CardFileName == null )
		{
			m_EmptyCard = new CSprite(
				GameObjectFactory.Create(EAssetGroup.S1700, "common_img_card_rim_off"),
				"Card",
				Project.Unity.Scene.Canvas.Layer1,
				Project.Anchor.TopLeft,
				Vector2.zero,
				ZOrder,
				1
			);
			m_EmptyCard.Set9Slice( m_CardSize );
			m_EmptyCard.SetParent( MaskSprite, false );	// 親指定
			m_EmptyCard.SetLocalScale( Size );
			m_EmptyCard.SetPos( Pos );

			m_Card = null;
		}
		// カード生成
		else
		{
			// SetLocalScale applies the same factor of 4 again, so the card stays in step with the
			// rims when the slot is rescaled.
			m_Card = new CCardSprite(
				card,
				CardImageType.Thumbnail,
				Pos,
				ZOrder,
				Size * 4, //サムネイルから通常サイズに持っていく
				null,
				null,
				MaskSprite,
				GameObjectFactory);

			m_Card.SetCanLongTap( true ); // 長押しを可能にする
			m_EmptyCard = null;
		
		}

		// 移動元の枠生成
		m_SourceFrame = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1700, "common_img_card_rim_off"),
			"FrameSource",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			Vector2.zero,
			ZOrder + 2,
			1
		);
		m_SourceFrame.SetParent( MaskSprite, false );	// 親指定
		// Size * 756 / 756 equals Size, so the rims take the same local scale as the empty card.
		m_SourceFrame.SetLocalScale( Size * 756 / 756 );
		m_SourceFrame.SetPos( Pos );
		// Both rims start hidden; only UpdateShowFrame turns them on.
		m_SourceFrame.SetShow( false );

		// 移動先の枠生成
		m_DestFrame = new CSprite(
			GameObjectFactory.Create(EAssetGroup.S1700, "common_img_card_rim_on"),
			"FrameDest",
			Project.Unity.Scene.Canvas.Layer1,
			Project.Anchor.TopLeft,
			Vector2.zero,
			ZOrder + 3,
			1
		);
		m_DestFrame.SetParent( MaskSprite, false );	// 親指定
		m_DestFrame.SetLocalScale( Size * 756 / 756 );
		m_DestFrame.SetPos( Pos );
		m_DestFrame.SetShow( false );

		//カードの情報保存
		m_card = card;

	}

	// 破棄
	public void Dispose()
	{
		// 空カード削除
		if( m_EmptyCard != null )
		{
			m_EmptyCard.Dispose();
			m_EmptyCard = null;
		}

		// カード削除
		if( m_Card != null )
		{
			m_Card.Dispose();
			m_Card = null;
		}

		// 移動元の枠削除
		if( m_SourceFrame != null )
		{
			m_SourceFrame.Dispose();
			m_SourceFrame = null;
		}

		// 移動先の枠削除
		if( m_DestFrame != null )
		{
			m_DestFrame.Dispose();
			m_DestFrame = null;
		}
	}

	// 表示設定
	public void ActiveControl(bool Active)
	{
		// 空カード
		if( m_EmptyCard != null )
		{
			m_EmptyCard.ActiveControl( Active );
		}

		// カード
		if( m_Card != null )
		{
			m_Card.ActiveControl( Active );
		}

		// 移動元の枠
		if( m_SourceFrame != null )
		{
			m_SourceFrame.ActiveControl( Active );
		}

		// 移動先の枠
		if( m_DestFrame != null )
		{
			m_DestFrame.ActiveControl( Active );
		}

	}

	// コライダーの設定
	public void ColliderControl( bool Collider )
	{
		// 空カード
		if( m_EmptyCard != null )
		{
			m_EmptyCard.ColliderControl( Collider );
		}

		// カード
		if( m_Card != null )
		{
			// Only the card or the empty sprite gets a collider from this method; the rims take
			// none.
			m_Card.ColliderControl( Collider );
		}
	}

	// ロードのアップデート
	public void UpdateLoading()
	{
		// カード
		if( m_Card != null )
		{
			m_Card.UpdateLoading();
		}
	}

	// ロード中かどうか
	public bool IsLoading()
	{
		// カード
		if( m_Card != null && m_Card.IsLoading() )
		{
			return true;
		}
		// An empty slot has nothing to load and reports false at once.
		return false;
	}

	// 基準設定
	public void SetBase(CSpriteBasePos BasePos, CSpriteBaseZ BaseZ)
	{
		// 空カード
		if( m_EmptyCard != null )
		{
			m_EmptyCard.SetBase(BasePos, BaseZ);
		}

		// カード
		if( m_Card != null )
		{
			m_Card.SetBase(BasePos, BaseZ);
		}

		// 移動元の枠
		m_SourceFrame.SetBase(BasePos, BaseZ);

		// 移動先の枠
		m_DestFrame.SetBase(BasePos, BaseZ);
	}

	// 位置の設定
	public void SetPos(Vector2 Pos)
	{
		// 位置の保存
		m_Pos = Pos;

		// 空カード
		if( m_EmptyCard != null )
		{
			m_EmptyCard.SetPos( Pos );
		}

		// カード
		if( m_Card != null )
		{
			m_Card.SetPos( Pos );
		}

		// 移動元の枠
		m_SourceFrame.SetPos( Pos );

		// 移動先の枠
		m_DestFrame.SetPos( Pos );
	}

	// 位置の取得
	public Vector2 GetPos()
	{
		return m_Pos;
	}

	// Z値の設定
	public void SetCardZ(int Z)
	{
		// 空カード
		if( m_EmptyCard != null )
		{
			m_EmptyCard.SetZ(Z);
		}
		// カード
		if( m_Card != null )
		{
			m_Card.SetZ(Z);
		}
	}

	// スケールの設定
	public void SetLocalScale( float Scale )
	{
		// 空カード
		if( m_EmptyCard != null )
		{
			m_EmptyCard.SetLocalScale( Scale );
		}

		// カード
		if( m_Card != null )
		{
			m_Card.SetScale( Scale * 4 );
		}

		// 移動元の枠
		m_SourceFrame.SetLocalScale( Scale * 756 / 756 );

		// 移動先の枠
		m_DestFrame.SetLocalScale( Scale * 756 / 756 );
	}

	// サイズの取得
	public Vector2 GetSize()
	{
		// Returns the construction-time footprint, for example 226.8×324 for size 0.3.
		return m_CardSize * m_CardScaleSize;
	}

	// 更新
	public void UpdatePos()
	{
		// 空カードの情報更新処理
		if( m_EmptyCard != null )
		{
			m_EmptyCard.UpdatePos();
		}

		// カードの情報更新処理
		if( m_Card != null )
		{
			m_Card.UpdatePos();
		}

		// 移動元の枠の情報更新処理
		m_SourceFrame.UpdatePos();

		// 移動先の枠の情報更新処理
		m_DestFrame.UpdatePos();
	}

	// 枠表示の更新
	public void UpdateShowFrame(int Index, int MoveSourceIndex, int IndexOnCursor)
	{
		// 移動元と一致しないかつ、カードが空でない場合に表示
		m_SourceFrame.SetShow( MoveSourceIndex != -1 && Index != MoveSourceIndex && m_card!=null);
		
		// 移動元と一致せず、現在カーソルの場所のインデックスと一致し、カードが空でない場合に表示
		m_DestFrame.SetShow( MoveSourceIndex != -1 && MoveSourceIndex != Index && IndexOnCursor == Index && m_card!=null);
	}

	// 入力チェック
	public void CheckInput(CInputState InputState)
	{
		// 空カードの入力処理
		if( m_EmptyCard != null )
		{
			m_EmptyCard.CheckInput( InputState );
		}

		// カードの入力処理
		if( m_Card != null )
		{
			m_Card.CheckInput( InputState );
		}
	}

	// 入力クリア
	public void ClearInput()
	{
		// 空カードの入力処理
		if( m_EmptyCard != null )
		{
			m_EmptyCard.ClearInput();
		}

		// カードの入力処理
		if( m_Card != null )
		{
			m_Card.ClearInput();
		}
	}

	// タップしたかどうか
	public bool IsTapped()
	{
		// 空カードの入力処理
		if( m_EmptyCard != null )
		{
			// Only one of the two sprites exists in a slot, so whichever is present decides the
			// result; IsLongTapped and IsTapDown follow the same pattern.
			if( m_EmptyCard.IsTapped() )
			{
				return true;
			}
		}

		// カードの入力処理
		if( m_Card != null )
		{
			if( m_Card.IsTapped() )
			{ 
				return true;
			}
		}
		return false;
	}

	// 長押ししたかどうか
	public bool IsLongTapped()
	{
		// 空カードの入力処理
		if( m_EmptyCard != null )
		{
			if( m_EmptyCard.IsLongTapped() )
			{
				return true;
			}
		}

		// カードの入力処理
		if( m_Card != null )
		{
			if( m_Card.IsLongTapped() )
			{
				return true;
			}
		}
		return false;
	}

	// タップした瞬間かどうか
	public bool IsTapDown()
	{
		// 空カードの入力処理
		if( m_EmptyCard != null )
		{
			if( m_EmptyCard.IsTapDown() )
			{
				return true;
			}
		}

		// カードの入力処理
		if( m_Card != null )
		{
			if( m_Card.IsTapDown() )
			{
				return true;
			}
		}
		return false;
	}

	// カードの取得
	public GameStatus.UserCard GetCard()
	{
		// Returns the construction card, which can be non-null even while the empty rim is shown.
		return m_card;
	}
}
