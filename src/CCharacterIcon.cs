using UnityEngine;

/// <summary>
/// CCharacterIcon.
/// </summary>
public class CCharacterIcon
{
	//==============================================================
	// メンバ
	//--------------------------------------------------------------
	
	//! スプライト
	private CAsyncSprite m_Sprite;
	
	//==============================================================
	// メソッド
	//--------------------------------------------------------------
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="userCard">ユーザーカード.</param>
	/// <param name="Pos">Position.</param>
	/// <param name="ZOrder">Z順序.</param>
	/// <param name="Scale">図形の拡大率.</param>
	/// <param name="BasePos">座標ベース拡大縮小.</param>
	/// <param name="BaseZ">Z順ベース.</param>
	/// <param name="ParentSprite">親スプライト</param>
	/// <param name="GameObjectFactory">ゲームオブジェクトファクトリー</param>
	public CCharacterIcon( GameStatus.UserCard userCard, Vector2 Pos, int ZOrder, float Scale, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSprite ParentSprite, CGameObjectFactory GameObjectFactory )
	{
		m_Sprite = new CAsyncSprite( "CharacterIcon",
		                            	userCard.getCardFile( GameStatus.CardImageType.LiveTapIcon ),
		                             AssetPath.Type.Card,
		                             Project.Unity.Scene.Canvas.Layer1,
		                             Project.Anchor.TopLeft,
		                             Vector2.zero,
		                             ZOrder,
		                             GameObjectFactory,
		                             1.0f,
																string.Empty );
		// The parent is set before the position so that Pos is applied relative to it.
		if( ParentSprite != null )
		{
			m_Sprite.SetParent( ParentSprite );
		}
		// The base is only applied when both parts are given.
		if( BasePos != null && BaseZ != null )
		{
			m_Sprite.SetBase( BasePos, BaseZ );
		}
		m_Sprite.SetPos( Pos );
		m_Sprite.SetLocalScale( Scale );
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public void	Dispose( CSpriteObserver SpriteObserver = null ) {
		// Null after the first call, so Dispose may be called more than once.
		if( m_Sprite != null )
		{
			if( SpriteObserver != null )
			{
				// The sprite is erased from the observer first so it is not left pointing at a
				// disposed sprite.
				SpriteObserver.Erase( m_Sprite );
			}
			m_Sprite.Dispose();
			m_Sprite = null;
		}
	}
	
	/// <summary>
	/// アクティブ操作.
	/// </summary>
	/// <param name="Active">アクティブ.</param>
	public void	ActiveControl( bool Active ) {
		if( m_Sprite != null )
		{
			m_Sprite.ActiveControl( Active );
		}
	}
	
	/// <summary>
	/// Collider操作.
	/// </summary>
	/// <param name="Collider">入力可能か.</param>
	public void ColliderControl( bool Collider ) {
		if( m_Sprite != null )
		{
			m_Sprite.ColliderControl( Collider );
		}
	}
	
	/// <summary>
	/// SpriteObserverの登録.
	/// </summary>
	public void SetSpriteObserver( CSpriteObserver SpriteObserver )
	{
		// Throws if called after Dispose, because m_Sprite is null then.
		SpriteObserver.Add( m_Sprite );
	}
	
	
	// ------------------- CSprite -------------

	/// <summary>
	/// 更新読み込み.
	/// </summary>
	public void		UpdateLoading() {
		if( m_Sprite != null ) {
			m_Sprite.UpdateLoading();
		}
	}
	
	/// <summary>
	/// 非同期読み込み中.
	/// </summary>
	/// <returns>非同期読み込み中ならば<c>true</c>.</returns>
	public bool		IsLoading() {
		if( ( m_Sprite != null ) && m_Sprite.IsLoading() ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ベース設定.
	/// </summary>
	public void	SetBase( CSpriteBasePos BasePos, CSpriteBaseZ BaseZ ) {
		// The wrappers from here do not null-check, so using them after Dispose throws.
		m_Sprite.SetBase( BasePos, BaseZ );
	}
	
	/// <summary>
	/// 表示設定.
	/// </summary>
	public void	SetShow( bool Show ) {
		m_Sprite.SetShow( Show );
	}
	
	/// <summary>
	/// 座標設定.
	/// </summary>
	public void	SetPos( Vector2 Pos ) {
		m_Sprite.SetPos( Pos );
	}

	/// <summary>
	/// Z順設定.
	/// </summary>
	public void	SetZ( int Z ) {
		m_Sprite.SetZ( Z );
	}
	
	/// <summary>
	/// 座標取得.
	/// </summary>
	public Vector2	GetPos() {
		return m_Sprite.GetPos();
	}
	
	/// <summary>
	/// 座標更新.
	/// </summary>
	public void	UpdatePos() {
		m_Sprite.UpdatePos();
	}

	/// <summary>
	///  Z順更新.
	/// </summary>
	public void	UpdateZ() {
		m_Sprite.UpdateZ();
	}

	/// <summary>
	/// 表示拡大率設定.
	/// </summary>
	public void SetScale( float Scale )
	{
		m_Sprite.SetLocalScale( Scale );
	}

	/// <summary>
	/// スプライトサイズ取得.
	/// </summary>
	/// <returns>The sprite size.</returns>
	public Vector2 GetSizeDelta()
	{
		return m_Sprite.GetSizeDelta();
	}
	
	/// <summary>
	/// アルファ値設定.
	/// </summary>
	/// <param name="Alpha">アルファ値</param>
	public void SetAlpha( float Alpha )
	{
		m_Sprite.SetAlpha( Alpha );
	}
	
	/// <summary>
	/// 回転角度設定
	/// </summary>
	public void	SetEulerAngles( Vector3 Angles ) 
	{
		m_Sprite.SetEulerAngles( Angles );
	}
	
	// ------------------------------------
	// 	入力
	// ------------------------------------
	/// <summary>
	/// タップ可能不可を設定
	/// </summary>
	public void SetCanTap( bool CanTap )
	{
		// Only the disabled case sets a colour; enabling tap leaves the grey in place until the
		// caller changes it.
		if( !CanTap )
		{
			// 暗くしておく
			m_Sprite.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
		}
		// Fading on press is tied to CanTap, so a sprite that cannot be tapped never fades.
		m_Sprite.SetDownSemiTransparent( CanTap );
	}

	/// <summary>
	/// ロングタップ可能不可
	/// </summary>
	public void SetCanLongTap( bool CanLongTap )
	{
		m_Sprite.SetCanLongTap( CanLongTap );
	}
	
	/// <summary>
	/// タップダウン時の半透明が可能か不可かを設定
	/// </summary>
	public void SetDownSemiTransparent( bool DownSemiTransparent )
	{
		m_Sprite.SetDownSemiTransparent( DownSemiTransparent );
	}	
	
	/// <summary>
	/// 入力チェック.
	/// </summary>
	/// <param name="InputState">入力状態.</param>
	/// <param name="CheckInMask">マスクの範囲内チェック</param>
	/// <param name="MaskSprite">マスク内のスプライト.</param>
	public	void	CheckInput( CInputState InputState, bool CheckInMask = false, CSprite MaskSprite = null ) {
		m_Sprite.CheckInput( InputState, CheckInMask, MaskSprite );
	}

	/// <summary>
	/// 入力クリア.
	/// </summary>
	public void ClearInput()
	{
		m_Sprite.ClearInput();
	}
	
	/// <summary>
	/// タップされたか.
	/// </summary>
	public bool		IsTapped() {
		return m_Sprite.IsTapped();
	}
	
	/// <summary>
	/// タップ中か.
	/// </summary>
	public bool IsTapDown()
	{
		return m_Sprite.IsTapDown();
	}
	
	/// <summary>
	/// 長押しされたか.
	/// </summary>
	public bool IsLongTapped()
	{
		return m_Sprite.IsLongTapped();
	}
}
