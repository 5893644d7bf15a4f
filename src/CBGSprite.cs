using UnityEngine;

/// <summary>
/// CBGスプライト.
/// </summary>
public class CBGSprite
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
	public CBGSprite( string CGName, int ZOrder, CGameObjectFactory GameObjectFactory )
	{
		m_Sprite = new CAsyncSprite( "Background",
		                             CGName,
		                             AssetPath.Type.BG,
		                             Project.Unity.Scene.Canvas.Layer1,
		                             Project.Anchor.MiddleCenter,
		                             Vector2.zero,
		                             ZOrder,
		                             GameObjectFactory,
		                             1.8751953125f,
														string.Empty );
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
				// Erasing from the observer before disposing keeps it from holding a destroyed
				// sprite.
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
		// From here on the wrappers do not null-check, so they must not be called after Dispose.
		m_Sprite.SetBase( BasePos, BaseZ );
	}
	
	/// <summary>
	/// 表示設定.
	/// </summary>
	public void	SetShow( bool Show ) {
		m_Sprite.SetShow( Show );
	}
	
	/// <summary>
	/// カラー設定.
	/// </summary>
	public void SetColor( Color color )
	{
		m_Sprite.SetColor( color );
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
		// A sprite is only darkened to 50% grey when tap is disabled; enabling tap again does not
		// restore its colour, so the caller must reset it.
		if( !CanTap )
		{
			// 暗くしておく
			m_Sprite.SetColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
		}
		// Fading on press follows CanTap, so a disabled sprite does not fade when touched.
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
