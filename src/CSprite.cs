/*
 * Wraps a Unity GameObject as a screen-anchored sprite. Construction parents the object under a
 * layer, turns any SpriteRenderer sprite into a UI Image, then sets its position and color.
 * Position is m_Pos plus a base offset that can be shared, plus m_animePos, scaled by
 * m_ScreenScale and mapped through Common.TransScreenPosToViewPos for the anchor. Sorting order is
 * m_Z plus a base Z. The alpha drawn is the product of the caller's alpha, a local alpha that
 * drops to 0.5 while pressed, and an animation alpha. The BoxCollider2D used for input is only
 * created when first needed.
 */
using UnityEngine;


using UnityEngine.UI;

using Project;




public class CSprite : CBaseSprite {

	/// <summary>
	/// With NONE, UpdateAnimation does nothing. FADEOUT ramps the animation alpha from 1 to 0,
	/// FADEIN ramps it from 0 to 1, and BLINK repeats 1 to 0 to 1 in each period.
	/// </summary>
	public enum AnimationType {

		NONE,

		FADEOUT,

		FADEIN,

		BLINK,

	}



	// メンバ変数.

	private string m_Name;									// 名前.



	// ゲームオブジェクト作成場所のレイヤータグ.

	private GameObject m_Layer;



	/// <summary>
	/// The same CSpriteBasePos and CSpriteBaseZ instances can be handed to many sprites through
	/// SetBase. Changing one of them then moves or re-sorts every such sprite once its UpdatePos
	/// runs.
	/// </summary>
	private CSpriteBasePos m_BasePos;						// ベース座標.

	private CSpriteBaseZ m_BaseZ;							// ベースZ.

	private CSprite m_ParentSprite;							// 親スプライト.

	/// <summary>
	/// When true, CheckInput passes m_ParentSprite as the mask sprite even if the caller did not
	/// ask for a mask check.
	/// </summary>
	private bool m_UseParentSpriteForCheckMask;				// MaskChecker用の親スプライトを使用するかどうか.



	private GameObject m_GameObject;						// ゲームオブジェクト.

	private SpriteRenderer m_SpriteRenderer;				// スプライトレンダラー.

	private BoxCollider2D m_BoxCollider2D;					// ボックスコライダー2D.

	private Vector2 m_Pos;									// 座標.

	private int m_Z;										// Z座標.

	/// <summary>
	/// Multiplies the summed position in UpdatePos. m_ToParentScale starts equal to it and
	/// multiplies the local scale, but SetParent resets m_ToParentScale to 1 while this value stays
	/// as it is.
	/// </summary>
	private float m_ScreenScale;							// スクリーンスケール.

	private float m_ToParentScale;							// 親に対するスケール.

	private Vector2 m_LocalScale;							// ローカルスケール.

	private Color m_Color;									// カラー.

	private float m_Alpha;									// アルファ.

	/// <summary>
	/// Set to 0.5 by CheckInput and ClearInput while the sprite is pressed and m_SemiTransparent is
	/// true; otherwise 1.
	/// </summary>
	private float m_LocalAlpha;								// ローカルアルファ.

	private float m_AnimationAlpha;							// アニメーション用アルファ.

	private Anchor m_Anchor;								// アンカー.

	/// <summary>
	/// The GameObject is active only when both m_ActiveControl and m_Show are true (see
	/// UpdateActiveControl).
	/// </summary>
	private bool m_ActiveControl;							// 動作状態オン・オフ.

	private bool m_Show;									// 表示状態オン・オフ.

	private bool m_SemiTransparent;							// 半透明にするかどうか.

	/// <summary>
	/// Taken from the Image sprite's rect size at init, or from SetSize, Set9Slice, SetTile or
	/// SetColliderSize. It reaches the BoxCollider2D only once that collider exists.
	/// </summary>
	private Vector2 m_ColliderSize;							// コライダーサイズ.



	private CInputChecker m_InputChecker;					// 入力チェッカー.



	private AnimationType m_AnimationType;					// アニメーションタイプ.

	private float m_AnimationTotalTime;						// アニメーションにかかる時間.

	/// <summary>
	/// Elapsed seconds since BeginAnimation, advanced by Time.deltaTime on each UpdateAnimation
	/// call.
	/// </summary>
	private float m_AnimationParseTime;						// アニメーション経過時間.



	// コンストラクタ.

	public CSprite( GameObject gameObject, string Name, GameObject layer, Anchor anchor, Vector2 pos, int SortingOrder, float ScreenScale = 1f ) {

		m_Name = Name;

		m_Layer = layer;



		m_BasePos = new CSpriteBasePos();

		m_BaseZ = new CSpriteBaseZ();

		m_ParentSprite = null;

		m_UseParentSpriteForCheckMask = false;



		m_GameObject = gameObject;

		m_GameObject.name = m_Name;

		m_GameObject.tag = "Untagged";

		m_GameObject.layer = m_Layer.layer;

		m_GameObject.isStatic = true;

		// Passing true keeps the world transform during reparenting. UpdatePos, reached through
		// InitGameObject, then overwrites the position anyway.
		m_GameObject.transform.SetParent( m_Layer.transform, true );

		m_GameObject.transform.rotation = Quaternion.identity;

		// For example, a ScreenScale of 2 gives a local scale of (2, 2, 1) until SetLocalScale or
		// SetParent changes it.
		m_GameObject.transform.localScale = new Vector3( ScreenScale, ScreenScale, 1f );

		m_SpriteRenderer = null;

		m_BoxCollider2D = null;

		m_Pos = pos;

		m_Z = SortingOrder;

		m_ScreenScale = ScreenScale;

		m_ToParentScale = ScreenScale;

		m_LocalScale = Vector2.one;

		m_Color = Color.white;

		m_Alpha = 1f;

		m_LocalAlpha = 1f;

		m_AnimationAlpha = 1f;

		m_Anchor = anchor;

		m_ColliderSize = Vector2.zero;



		// InitGameObject calls UpdatePos and UpdateColor. Because of that, the position, base, Z,
		// scale, color and all three alpha fields must be assigned above this line.
		InitGameObject();



		m_ActiveControl = true;

		m_Show = true;

		m_SemiTransparent = true;



		m_InputChecker = new CInputChecker();



		m_AnimationType = AnimationType.NONE;

		m_AnimationTotalTime = 0f;

		m_AnimationParseTime = 0f;

	}



	// 空のスプライトを作成.

	public static CSprite CreateEmpty( string Name, GameObject layer, Anchor anchor, Vector2 pos, int SortingOrder, float ScreenScale = 1f ) {

		// The new object gets a SpriteRenderer with no sprite. InitGameObject therefore skips
		// SpriteToImage, and no Image is added here.
		GameObject go = new GameObject( Name );

		SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
		sr.sortingOrder = SortingOrder;

		go.layer = layer.layer;

		go.transform.SetParent( layer.transform, true );

		return new CSprite( go, Name, layer, anchor, pos, SortingOrder, ScreenScale );

	}



	// 破棄.

	public override void Dispose() {

		// The null check makes a second Dispose leave the object alone; that call only clears
		// m_ParentSprite.
		if( m_GameObject != null ) {

			m_SpriteRenderer = null;

			m_BoxCollider2D = null;

			m_GameObject.Dispose();

			m_GameObject = null;

		}



		m_ParentSprite = null;

	}



	// 即座に破棄.

	public void DisposeImmediately() {

		if( m_GameObject != null ) {

			// Runs while m_GameObject is still held, before the object's own Dispose.
			CGameObjectFactory.DestroyImmediateTexture( m_GameObject );

			m_SpriteRenderer = null;

			m_BoxCollider2D = null;

			m_GameObject.Dispose();

			m_GameObject = null;

		}



		m_ParentSprite = null;

	}



	// スプライトレンダラー作成の準備.

	private void PrepareSpriteRenderer() {

		// Lookup order: the cached field, then an existing component, then a newly added one.
		// After this method returns, m_SpriteRenderer is non-null.
		if( m_SpriteRenderer != null ) {

			return;

		}



		m_SpriteRenderer = m_GameObject.GetComponent<SpriteRenderer>();



		if( m_SpriteRenderer != null ) {

			return;

		}



		m_SpriteRenderer = m_GameObject.AddComponent<SpriteRenderer>();

	}



	// ゲームオブジェクトを移動.

	public void MoveGameObject( GameObject gameObject ) {

		// SpriteRenderer作成.

		PrepareSpriteRenderer();



		// スプライトを引き継ぐ.

		m_SpriteRenderer.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;



		// スプライトを削除.

		gameObject.GetComponent<SpriteRenderer>().sprite = null;



		// 移動元ゲームオブジェクトを削除.

		gameObject.Dispose();



		// GameObjectを初期化.

		InitGameObject();



		// コライダーを更新.

		UpdateCollider();



		// 動作状態オン・オフを更新.

		UpdateActiveControl();

	}



	// ゲームオブジェクトを取り出す.

	public GameObject RemoveGameObject() {

		// ゲームオブジェクトを退避.

		GameObject go = m_GameObject;



		// BoxCollider2D削除.

		if( m_BoxCollider2D != null ) {

			// Only the collider this sprite added is removed. The SpriteRenderer and Image stay on
			// the returned object.
			GameObject.Destroy( go.GetComponent<BoxCollider2D>() );

			m_BoxCollider2D = null;

		}



		// 変数をクリア.

		m_SpriteRenderer = null;

		// From here on the caller owns the object, and Dispose on this sprite no longer touches
		// it.
		m_GameObject = null;

		m_ParentSprite = null;



		// ゲームオブジェクトを返す.

		return go;

	}



	// ゲームオブジェクトを取得.

	public GameObject GetGameObject() {

		return m_GameObject;

	}



	// 動作状態オン・オフ.

	public override void ActiveControl( bool Active ) {

		m_ActiveControl = Active;

		UpdateActiveControl();

	}



	// コライダーオン・オフ.

	public override void ColliderControl( bool Collider ) {

		// Enabling creates the collider on first use. Disabling when no collider exists does
		// nothing.
		if( Collider == true ) { PrepareCollider(); }

		if( m_BoxCollider2D != null ) { m_BoxCollider2D.enabled = Collider; }

	}



	// コライダーの準備.

	private void PrepareCollider() {

		// BoxCollider2D作成済みなら何もしない.

		if( m_BoxCollider2D != null ) {

			return;

		}



		// BoxCollider2Dを作成.

		m_BoxCollider2D = m_GameObject.AddComponent<BoxCollider2D>();



		// サイズを設定.

		m_BoxCollider2D.size = m_ColliderSize;



		// オフセットを更新.

		UpdateColliderOffset();

	}



	// コライダー更新.

	private void UpdateCollider() {

		// With no collider, the size stays in m_ColliderSize and is applied when PrepareCollider
		// creates one.
		if( m_BoxCollider2D != null ) {

			m_BoxCollider2D.size = m_ColliderSize;

			UpdateColliderOffset();

		}

	}



	// コライダーオフセット更新.

	private void UpdateColliderOffset() {

		// Shifts the box so it covers the rect whatever the pivot. For example, pivot (0, 0) with
		// size (100, 50) gives offset (50, 25); pivot (0.5, 0.5) gives (0, 0).
		Vector2 pivot = m_GameObject.SafeGetComponent<RectTransform>().pivot;

		m_BoxCollider2D.offset = new Vector2( ( 0.5f - pivot.x ) * m_ColliderSize.x, ( 0.5f - pivot.y ) * m_ColliderSize.y );

	}



	// activeSelf設定.

	public void SetActive( bool Active ) {

		// Sets activeSelf directly without changing m_ActiveControl or m_Show.
		m_GameObject.SetActive( Active );

	}



	// 表示状態オン・オフ.

	public void SetShow( bool Show ) {

		// 表示状態に変化がなければ何もしない.

		if( m_Show == Show ) {

			return;

		}



		// 表示状態を保存.

		m_Show = Show;



		// 動作状態オン・オフを更新.

		UpdateActiveControl();

	}



	// 表示状態取得.

	public bool IsShow() {

		return m_Show;

	}



	// Z座標を設定.

	public void SetZ( int Z ) {

		// Only stores the value. sortingOrder changes on the next UpdateZ or UpdatePos.
		m_Z = Z;

	}



	// 9スライスを設定.

	public void Set9Slice( Vector2 size ) {

		// 9Slice設定.

		m_GameObject.SafeGetComponent<Image>().type = Image.Type.Sliced;



		// サイズを設定.

		m_GameObject.SafeGetComponent<RectTransform>().sizeDelta = size;



		// コライダーサイズを設定.

		m_ColliderSize = size;



		// コライダーを更新.

		UpdateCollider();

	}



	// Tileを設定.

	public void SetTile( Vector2 size ) {

		// Tile設定.

		m_GameObject.SafeGetComponent<Image>().type = Image.Type.Tiled;



		// サイズを設定.

		m_GameObject.SafeGetComponent<RectTransform>().sizeDelta = size;



		// コライダーサイズを設定.

		m_ColliderSize = size;



		// コライダーを更新.

		UpdateCollider();

	}



	// Pivotを設定.

	public void SetPivot( Vector2 pivot ) {

		// The collider offset depends on the pivot, so it is recomputed here.
		m_GameObject.SafeGetComponent<RectTransform>().pivot = pivot;



		// コライダーを更新.

		UpdateCollider();

	}



	// ローカルスケールを設定.

	public void SetLocalScale( float Scale ) {

		SetLocalScale( new Vector2( Scale, Scale ) );

	}



	// ローカルスケールを設定.

	public void SetLocalScale( Vector2 LocalScale ) {

		m_LocalScale = LocalScale;

		// For example, m_ToParentScale 2 with LocalScale (1.5, 1) gives a transform scale of (3,
		// 2, 1).
		m_GameObject.transform.localScale = new Vector3( m_ToParentScale * m_LocalScale.x, m_ToParentScale * m_LocalScale.y, 1f );

	}



	// ローカルスケール取得.

	public Vector2 GetLocalScale() {

		return m_LocalScale;

	}



	// カラーを設定.

	public void SetColor( Color color ) {

		// カラーに変化がなければ何もしない.

		if( m_Color == color ) {

			// The exact comparison skips the Image update when the value has not changed. SetAlpha
			// does the same.
			return;

		}



		// カラーを保存.

		m_Color = color;



		// カラーを更新.

		UpdateColor();

	}



	// アルファ設定.

	public void SetAlpha( float Alpha ) {

		// アルファに変化がなければ何もしない.

		if( m_Alpha == Alpha ) {

			return;

		}



		// アルファを保存.

		m_Alpha = Alpha;



		// カラーを更新.

		UpdateColor();

	}



	// アルファ取得.

	public float GetAlpha() {

		return m_Alpha;

	}



	// 親を設定.

	public void SetParent( CSprite ParentSprite, bool UseParentSpriteForCheckMask = false ) {

		// A null parent is ignored, and the current parent and scale stay.
		if( ParentSprite == null ) {

			return;

		}



		// With false, the local transform is kept relative to the new parent. The scale is reset
		// to 1 because the parent's own scale now applies to this object.
		m_GameObject.transform.SetParent( ParentSprite.m_GameObject.transform, false );

		m_GameObject.transform.localScale = Vector3.one;

		m_ToParentScale = 1f;

		m_ParentSprite = ParentSprite;

		m_UseParentSpriteForCheckMask = UseParentSpriteForCheckMask;

	}



	// 座標を設定.

	public void SetPos( Vector2 Pos ) {

		m_Pos = Pos;

		UpdatePos();

	}



	// 座標を取得.

	public Vector2 GetPos() {

		return m_Pos;

	}



	// EulerAnglesを設定.

	public void SetEulerAngles( Vector3 Angles ) {

		m_GameObject.transform.rotation = Quaternion.Euler( Angles );

	}



	// 座標とZのベースを設定.

	public override void SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {

		m_BasePos = BasePos;

		m_BaseZ = BaseZ;

		UpdatePos();

	}



	// 座標のベースを設定.

	public void SetBasePos( CSpriteBasePos BasePos ) {

		m_BasePos = BasePos;

		UpdatePos();

	}



	// Zのベースを設定.

	public void SetBaseZ( CSpriteBaseZ BaseZ ) {

		m_BaseZ = BaseZ;

		UpdatePos();

	}



	// 座標を更新.

	public override void UpdatePos() {

		// For example, m_Pos (10, 20), base (100, 0), zero m_animePos and m_ScreenScale 2 give
		// (220, 40) before the anchor mapping. This sets the world position, so it still applies
		// under a parent sprite. UpdateZ then sets sortingOrder to m_Z plus the base Z.
		m_GameObject.transform.position = Common.TransScreenPosToViewPos( m_Anchor, ( m_Pos + m_BasePos.Get() + m_animePos )  * m_ScreenScale );



		// Zを更新.

		UpdateZ();

	}



	// Zを更新.

	public void UpdateZ() {

		// スプライトレンダラー作成の準備.

		PrepareSpriteRenderer();



		// ソートオーダー設定.

		m_SpriteRenderer.sortingOrder = m_Z + m_BaseZ.Get();

	}



	// 入力チェック.

	public override void CheckInput( CInputState InputState, bool CheckInMask = false, CSprite MaskSprite = null ) {

		// Mask choice: an explicit MaskSprite comes first. Otherwise the parent sprite is used
		// when CheckInMask or m_UseParentSpriteForCheckMask is true; otherwise no mask.
		m_InputChecker.Check( InputState, m_GameObject, ( MaskSprite != null ) ? MaskSprite : ( ( CheckInMask == true ) || ( m_UseParentSpriteForCheckMask == true ) ) ? m_ParentSprite : null );



		// ローカルアルファが変化していれば更新.

		if( SetLocalAlpha( ( m_InputChecker.IsTapDown() == true ) && ( m_SemiTransparent == true ) ? 0.5f : 1f ) == false ) {

			// If SetLocalAlpha reports no change, the Image color is left as it is.
			return;

		}



		// カラーを更新.

		UpdateColor();

	}



	// 入力クリア.

	public void ClearInput() {

		// 入力チェッカークリア.

		m_InputChecker.Clear();



		// ローカルアルファが変化していれば更新.

		if( SetLocalAlpha( ( m_InputChecker.IsTapDown() == true ) && ( m_SemiTransparent == true ) ? 0.5f : 1f ) == false ) {

			// After Clear, IsTapDown is evaluated again, which normally restores the local alpha
			// to 1.
			return;

		}



		// カラーを更新.

		UpdateColor();

	}



	// 押されているかどうか.

	public bool IsTapDown() {

		return m_InputChecker.IsTapDown();

	}



	// タップされたかどうか.

	public bool IsTapped() {

		return m_InputChecker.IsTapped();

	}



	// 長押しされたかどうか.

	public bool IsLongTapped() {

		return m_InputChecker.IsLongTapped();

	}



	// 長押し可能かどうか.

	public void SetCanLongTap( bool CanLongTap ) {

		m_InputChecker.SetCanLongTap( CanLongTap );

	}



	// サイズ設定.

	public void SetSize( Vector2 Size ) {

		// サイズ変更.

		m_GameObject.SafeGetComponent<RectTransform>().sizeDelta = Size;



		// コライダーサイズを設定.

		m_ColliderSize = Size;

		// The size is stored even without a collider and applied when one is created.
		UpdateCollider();

	}



	// サイズデルタ取得.

	public Vector2 GetSizeDelta() {

		return m_GameObject.SafeGetComponent<RectTransform>().sizeDelta;

	}



	// サイズ取得.

	public Vector2 GetSize() {

		// Returns the sprite's rect size times m_LocalScale and ignores sizeDelta. For example, a
		// 64x32 rect with scale (2, 1) gives (128, 32). Any exception, such as a missing Image or
		// sprite, logs a warning and returns zero.
		try {

			// サイズ取得.

			return new Vector2( m_GameObject.SafeGetComponent<Image>().sprite.rect.size.x * m_LocalScale.x, m_GameObject.SafeGetComponent<Image>().sprite.rect.size.y * m_LocalScale.y );

		} catch( System.Exception Ex ) {

			Debug.LogWarning( "CSprite.GetSize Exception " + Ex.Message );

			return Vector2.zero;

		}

	}



	// 幅を取得.

	public float GetWidth() {

		return GetSize().x;

	}



	// 矩形内判定.

	public bool IsInRect( Vector2 Pos ) {

		// Tests the current Common.Mouse.Position against every 2D collider at that point. It hits
		// only when this sprite's own collider is among them, so it needs a created, enabled
		// collider.
		Collider2D[] hits = Physics2D.OverlapPointAll( new Vector2( Common.Mouse.Position.x, Common.Mouse.Position.y ) );



		if( hits == null ) {

			return false;// 当たり判定が無いとき.

		}

		

		foreach( var hit in hits ) {

			if( hit.gameObject == null ) {

				continue;// ゲームオブジェクトが無いとき.

			}

			

			if( hit.gameObject == m_GameObject ) {

				return true;// 自分自身と当たった時.

			}

		}

		

		return false;

	}



	// 画像タイプを設定.

	public void SetImageType( Image.Type type ) {

		m_GameObject.SafeGetComponent<Image>().type = type;

	}



	// カラーを更新.

	private void UpdateColor() {

		// アルファ更新.
		m_GameObject.SafeGetComponent<Image>().color = new Color( m_Color.r, m_Color.g, m_Color.b, m_Alpha * m_LocalAlpha * m_AnimationAlpha );

	}



	// ローカルアルファを設定.

	private bool SetLocalAlpha( float LocalAlpha ) {

		// アルファに変化がなければ何もしない.

		if( m_LocalAlpha == LocalAlpha ) {

			// The return value tells CheckInput and ClearInput whether UpdateColor must run.
			return false;

		}



		// アルファを保存.

		m_LocalAlpha = LocalAlpha;



		return true;

	}



	// 動作状態オン・オフを更新.

	private void UpdateActiveControl() {

		// The object is enabled only when both the control flag and the show flag are true.
		m_GameObject.ActiveControl( m_ActiveControl && m_Show );

	}



	// 押したとき半透明にするかどうかを設定.

	public void SetDownSemiTransparent( bool semiTransparent ) {

		// Takes effect on the next CheckInput or ClearInput, which recompute the local alpha.
		m_SemiTransparent = semiTransparent;

	}



	// 当たり判定サイズを設定.

	public void SetColliderSize( Vector2 size ) {

		// コライダー準備.

		PrepareCollider();



		// サイズ設定.

		m_ColliderSize = size;



		// コライダー更新.

		UpdateCollider();

	}



	// 当たり判定サイズを取得.

	public Vector2 GetColliderSize() {

		// コライダー準備.

		PrepareCollider();



		// コライダーサイズを返す.

		return m_BoxCollider2D.size;

	}



	// 当たり判定オフセットを設定.

	public void SetColliderOffset( Vector2 offset ) {

		// コライダー準備.

		PrepareCollider();



		// オフセット設定.

		m_BoxCollider2D.offset = offset;

	}



	// Maskを使用するかどうかを設定.

	public void SetUseMask( bool UseMask ) {

		// Maskを使用.

		if( UseMask == true ) {

			// Passing false does not remove a Mask that was already added.
			m_GameObject.AddComponent<Mask>();

		}

	}



	// Maskを表示するかどうかを設定.

	public void SetShowMask( bool ShowMask ) {

		m_GameObject.SafeGetComponent<Mask>().showMaskGraphic = ShowMask;

	}



	// アニメーション開始.

	public void BeginAnimation( AnimationType animationType, float TotalTime ) {

		// Replaces any running animation and restarts from zero elapsed time. m_AnimationAlpha
		// keeps its old value until the next UpdateAnimation.
		m_AnimationType = animationType;

		m_AnimationTotalTime = TotalTime;

		m_AnimationParseTime = 0f;

	}



	// アニメーションかどうか.

	public bool IsAnimation() {

		// BLINK never resets itself to NONE, so a blinking sprite reports true until
		// BeginAnimation sets another type.
		return m_AnimationType != AnimationType.NONE;

	}



	// アニメーション更新.

	public void UpdateAnimation() {

		switch( m_AnimationType ) {

		case AnimationType.FADEOUT: UpdateAnimationFadeOut(); break;

		case AnimationType.FADEIN: UpdateAnimationFadeIn(); break;

		case AnimationType.BLINK: UpdateAnimationBlink(); break;

		}

	}



	// フェードアウト.

	private void UpdateAnimationFadeOut() {

		// For example, TotalTime 0.5 with 0.25 elapsed gives 0.5, so the animation alpha is 0.5.
		// Min clamps overshoot to full progress.
		float Alpha = Mathf.Min( m_AnimationParseTime / m_AnimationTotalTime, 1f );

		m_AnimationAlpha = 1f - Alpha;
		UpdateColor();



		// On the frame the time runs out, the end alpha is drawn first. m_AnimationAlpha stays at
		// 0, so after a fade-out the sprite remains invisible.
		if( m_AnimationParseTime >= m_AnimationTotalTime ) {

			// アニメーション終了.

			m_AnimationType = AnimationType.NONE;

			m_AnimationTotalTime = 0f;

			m_AnimationParseTime = 0f;

			return;

		}



		// Time advances after drawing, so the first call shows the value at zero elapsed time.
		m_AnimationParseTime += Time.deltaTime;

	}



	// フェードイン.

	private void UpdateAnimationFadeIn() {

		// Mirrors the fade-out: progress 0.25 of TotalTime gives an animation alpha of 0.25, and
		// the final value of 1 is kept when the type returns to NONE.
		float Alpha = Mathf.Min( m_AnimationParseTime / m_AnimationTotalTime, 1f );

		m_AnimationAlpha = Alpha;
		UpdateColor();



		if( m_AnimationParseTime >= m_AnimationTotalTime ) {

			// アニメーション終了.

			m_AnimationType = AnimationType.NONE;

			m_AnimationTotalTime = 0f;

			m_AnimationParseTime = 0f;

			return;

		}



		m_AnimationParseTime += Time.deltaTime;

	}



	// 点滅.

	private void UpdateAnimationBlink() {

		// Wraps by subtracting one period, so leftover time carries into the next cycle instead of
		// restarting at zero.
		if( m_AnimationParseTime >= m_AnimationTotalTime ) {

			m_AnimationParseTime -= m_AnimationTotalTime;

		}



		float Alpha = Mathf.Min( m_AnimationParseTime / m_AnimationTotalTime, 1f );



		// Triangle wave. With TotalTime 1: elapsed 0.25 gives 0.5, elapsed 0.5 gives 0, and
		// elapsed 0.75 gives 0.5 again.
		if( Alpha < 0.5f ) {

			m_AnimationAlpha = 1f - Alpha * 2f;

		} else {

			m_AnimationAlpha = ( Alpha - 0.5f ) * 2f;

		}


		UpdateColor();



		m_AnimationParseTime += Time.deltaTime;

	}



	// ゲームオブジェクト初期化.

	private void InitGameObject() {

		// スプライトレンダラー作成の準備.

		PrepareSpriteRenderer();



		// スプライトがあればイメージに変換.

		if( m_SpriteRenderer.sprite != null ) {

			// This moves the sprite onto an Image so that later color, size and pivot calls act on
			// the Image and RectTransform.
			SpriteToImage();

		}



		// イメージを取得.

		var Image = m_GameObject.GetComponent<Image>();



		// イメージがあれば諸々設定.

		if( Image != null ) {

			// イメージオン.

			Image.enabled = true;



			// コライダーサイズ設定.

			if( Image.sprite != null ) {

				// The collider size becomes the sprite's rect size in pixels, replacing any
				// earlier m_ColliderSize.
				m_ColliderSize = Image.sprite.rect.size;

			}

		}



		// 座標更新.

		UpdatePos();



		// カラー更新.

		UpdateColor();

	}



	// Spriteをイメージに変換.

	private void SpriteToImage() {

		// イメージ作成チェック.

		Image Image = m_GameObject.GetComponent<Image>();



		// Reuses an existing Image so repeated initialization does not add a second one.
		if( Image == null ) {

			Image = m_GameObject.AddComponent<Image>();

		}



		// スプライトレンダラー取得.

		SpriteRenderer SpriteRenderer = m_GameObject.GetComponent<SpriteRenderer>();



		// SetNativeSize sizes the rect to the sprite. The renderer is then emptied and disabled so
		// only the Image draws.
		if( SpriteRenderer != null ) {

			// スプライトレンダラーからスプライトを引き継ぐ設定.

			Image.sprite = SpriteRenderer.sprite;



			// サイズ設定.

			Image.SetNativeSize();



			// スプライト削除.

			SpriteRenderer.sprite = null;



			// スプライトレンダラーオフ.

			SpriteRenderer.enabled = false;

		}

	}



	// コンポーネント追加.

	public T AddComponent<T>() where T : Component {

		return m_GameObject.AddComponent<T>();

	}



	// SiblingIndex設定.
	public void SetSiblingIndex( int index ) {

		m_GameObject.transform.SetSiblingIndex( index );

	}



	// SiblingIndex取得.
	public int GetSiblingIndex() {

		return m_GameObject.transform.GetSiblingIndex();

	}

}
