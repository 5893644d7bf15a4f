/*
 * Shows a birthday entry form in the shop: a background panel, a prompt, year and month edit boxes
 * with their labels, and a decide button. The constructor seeds each box with the given year or
 * month, or leaves it empty when the value is 0, and restricts both boxes to integer content.
 * Callers poll IsTappedDecideButton and then read the raw strings from GetYearText and
 * GetMonthText; nothing here parses them or checks their range. Dispose tears the parts down in
 * reverse order of creation, and the other methods need those parts, so they must not run after
 * Dispose.
 */
using UnityEngine;
using UnityEngine.UI;
using Project;

public class CShopInputBirthdayWindow
{
	/// <summary> 背景 </summary>
	private CSprite m_Base;

	/// <summary> テキスト </summary>
	private CTextSprite m_Text;

	/// <summary> 年テキスト編集ボックス管理 </summary>
	private CTextEditBox m_YearTextEditBox;

	/// <summary> 年テキスト </summary>
	private CTextSprite m_YearText;

	/// <summary> 月テキスト編集ボックス管理 </summary>
	private CTextEditBox m_MonthTextEditBox;

	/// <summary> 月テキスト </summary>
	private CTextSprite m_MonthText;

	/// <summary> 決定ボタン </summary>
	private CSprite m_DecideButton;

	/// <summary>
	/// 初期化
	/// </summary>
	public CShopInputBirthdayWindow( int Year, int Month, int ZOrder, CSpriteBasePos BasePos, CSpriteBaseZ BaseZ, CSpriteObserver SpriteObserver, CGameObjectFactory GameObjectFactory )
	{
		Vector2 BaseCenterPosition = new Vector2( 960.0f, 491.0f );
		Vector2 BaseSize = new Vector2( 1250.0f, 606.0f );

		// スプライト生成（背景）
		m_Base = new CSprite( GameObjectFactory.Create( EAssetGroup.S1000, "common_img_flame2_base" ), "ShopInputBirthdayBase", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, BaseCenterPosition, ZOrder, 1.0f );
		m_Base.SetBase( BasePos, BaseZ );
		m_Base.Set9Slice( BaseSize );

		// テキスト作成
		Vector2 BaseTopLeftPosition = new Vector2( 976.0f, 276.0f );
		// Every element above the background uses ZOrder + 1, one step past the background's
		// value.
		m_Text = GameObjectFactory.CreateTextSprite( "Text", BaseTopLeftPosition, ZOrder + 1, 40, new Vector2( 1024.0f, 48.0f ) );
		m_Text.SetBase( BasePos, BaseZ );
		m_Text.SetTextAlignment( TextAnchor.MiddleCenter, true );
		m_Text.SetColor( Color.black );
		m_Text.SetText( "あなたの生年月日を入力してください。", 0.0f, true );

		// 年テキスト編集ボックス作成
		m_YearTextEditBox = new CTextEditBox( (Year != 0)? Year.ToString(): string.Empty, false, new Vector2( 823.0f, 444.0f ), new Vector2( 232.0f, 90.0f ), new Vector2( 723.0f, 444.0f ), new Vector2( 232.0f, 90.0f ), ZOrder + 1, TextAnchor.MiddleLeft, false, GameObjectFactory, null, 4, "common_img_input_textbox" );
		m_YearTextEditBox.SetBase( BasePos, BaseZ );
		m_YearTextEditBox.SetContentType( InputField.ContentType.IntegerNumber );

		// 年テキスト作成
		m_YearText = GameObjectFactory.CreateTextSprite( "YearText", new Vector2( 959.0f, 445.0f ), ZOrder + 1, 40, new Vector2( 256.0f, 48.0f ) );
		m_YearText.SetBase( BasePos, BaseZ );
		m_YearText.SetColor( Color.black );
		m_YearText.SetText( "年", 0.0f, true );

		// 月テキスト編集ボックス作成
		m_MonthTextEditBox = new CTextEditBox( (Month != 0)? Month.ToString(): string.Empty, false, new Vector2( 1113.0f, 444.0f ), new Vector2( 152.0f, 90.0f ), new Vector2( 1053.0f, 444.0f ), new Vector2( 152.0f, 90.0f ), ZOrder + 1, TextAnchor.MiddleLeft, false, GameObjectFactory, null, 2, "common_img_input_textbox" );
		m_MonthTextEditBox.SetBase( BasePos, BaseZ );
		m_MonthTextEditBox.SetContentType( InputField.ContentType.IntegerNumber );

		// 月テキスト作成
		m_MonthText = GameObjectFactory.CreateTextSprite( "MonthText", new Vector2( 1209.0f, 445.0f ), ZOrder + 1, 40, new Vector2( 256.0f, 48.0f ) );
		m_MonthText.SetBase( BasePos, BaseZ );
		m_MonthText.SetColor( Color.black );
		m_MonthText.SetText( "月", 0.0f, true );

		// 決定ボタン作成
		m_DecideButton = new CSprite( GameObjectFactory.Create( EAssetGroup.S0000, "common_btn_decision" ), "RightButton", Project.Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2( 975.0f, 673.0f ), ZOrder + 1, 1.0f );
		m_DecideButton.SetBase( BasePos, BaseZ );

		// スプライト監視に登録
		SpriteObserver.Add( m_Base );
		SpriteObserver.Add( m_Text );
		SpriteObserver.Add( m_YearText );
		SpriteObserver.Add( m_MonthText );
		SpriteObserver.Add( m_DecideButton );
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public void Dispose( CSpriteObserver SpriteObserver )
	{
		// Release runs in reverse of creation. Each sprite is erased from the observer before its
		// own Dispose, and each field is nulled so that a second Dispose call skips it.
		if( m_DecideButton != null ){
			SpriteObserver.Erase( m_DecideButton );
			m_DecideButton.Dispose();
			m_DecideButton = null;
		}

		if( m_MonthText != null ){
			SpriteObserver.Erase( m_MonthText );
			m_MonthText.Dispose();
			m_MonthText = null;
		}

		if( m_MonthTextEditBox != null ){
			m_MonthTextEditBox.Dispose( SpriteObserver );
			m_MonthTextEditBox = null;
		}

		if( m_YearText != null ){
			SpriteObserver.Erase( m_YearText );
			m_YearText.Dispose();
			m_YearText = null;
		}

		if( m_YearTextEditBox != null ){
			m_YearTextEditBox.Dispose( SpriteObserver );
			m_YearTextEditBox = null;
		}

		if( m_Text != null ){
			SpriteObserver.Erase( m_Text );
			m_Text.Dispose();
			m_Text = null;
		}
		
		if( m_Base != null ){
			SpriteObserver.Erase( m_Base );
			m_Base.Dispose();
			m_Base = null;
		}
	}
	
	/// <summary>
	/// 有効状態の制御
	/// </summary>
	public void ActiveControl( bool Active )
	{
		m_Base.ActiveControl( Active );
		m_Text.ActiveControl( Active );
		m_YearTextEditBox.ActiveControl( Active );
		m_YearText.ActiveControl( Active );
		m_MonthTextEditBox.ActiveControl( Active );
		m_MonthText.ActiveControl( Active );
		m_DecideButton.ActiveControl( Active );
	}
	
	/// <summary>
	/// 衝突判定状態の制御
	/// </summary>
	public void ColliderControl( bool Collider )
	{
		// The background and the static texts get no collider. Only the two boxes and the decide
		// button take taps.
		m_YearTextEditBox.ColliderControl( Collider );
		m_MonthTextEditBox.ColliderControl( Collider );
		m_DecideButton.ColliderControl( Collider );
	}
	
	/// <summary>
	/// 入力チェック
	/// </summary>
	public void CheckInput( CInputState InputState )
	{
		// Only the edit boxes receive the input state here. The decide button's tap is read
		// separately through IsTappedDecideButton.
		m_YearTextEditBox.CheckInput( InputState );
		m_MonthTextEditBox.CheckInput( InputState );
	}

	/// <summary>
	/// 決定ボタンのタップ判定処理
	/// </summary>
	public bool IsTappedDecideButton()
	{
		return m_DecideButton.IsTapped();
	}

	/// <summary>
	/// 座標更新
	/// </summary>
	public void UpdatePos()
	{
		// Only the edit boxes are repositioned by this method; the other sprites are not touched
		// here.
		m_YearTextEditBox.UpdatePos();
		m_MonthTextEditBox.UpdatePos();
	}

	/// <summary>
	/// 年テキストを取得
	/// </summary>
	public string GetYearText()
	{
		// Returns the box's current text without parsing it. It can be empty, or hold any text the
		// box accepted, so the caller must convert and validate it.
		return m_YearTextEditBox.GetText();
	}

	/// <summary>
	/// 月テキストを取得
	/// </summary>
	public string GetMonthText()
	{
		return m_MonthTextEditBox.GetText();
	}
}
