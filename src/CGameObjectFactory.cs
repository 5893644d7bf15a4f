/*
 * Creates UI GameObjects and the sprite wrappers built on them, and frees the textures of finished
 * asynchronous loads. BeginPrepare starts loading the UI asset bundle. Once IsPrepared reports it
 * is done, Create tries that bundle's prefab first. Otherwise it falls back to a child of the
 * scene's asset group object, or to a new object with an Image. The sprite helpers all place their
 * result on canvas Layer1 with a top-left anchor. TextFormatting is a static helper that inserts
 * line breaks into rich text so it fits a given width.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

// ゲームオブジェクトのファクトリー
public class CGameObjectFactory
{
	/// <summary>
	/// Patterns TextFormatting uses to find colour and size tags; a size tag carries a whole-number
	/// point size.
	/// </summary>
	private const string TAG_COLOR = @"<color=#[0-9a-fA-F]+>";
	private const string TAG_COLOR_END = "</color>";
	private const string TAG_SIZE = @"<size=\d+>";
	private const string TAG_SIZE_END = "</size>";

	private Project.Unity m_Unity;

	private CLocalLoaderManager m_LocalLoaderManager;
	private CLocalLoader m_LocalLoader;

	// 読み込み未完了オブジェクトの一覧
	private List< GameObject > m_UnfinishedAsyncLoadingObjectList;

	private GameObject m_GarbageLayer;

	// コンストラクタ
	public CGameObjectFactory()
	{
		GameObject UnityGameObject = GameObject.Find( "GameManager" );
		m_Unity = UnityGameObject.GetComponent< Project.Unity >();
		m_LocalLoaderManager = null;
		m_LocalLoader = null;
		m_UnfinishedAsyncLoadingObjectList = new List< GameObject >();
		m_GarbageLayer = GameObject.Find( "/Garbage" );
	}


	// 準備開始
	public void BeginPrepare()
	{
		// Only the first call creates the loader, so later calls to BeginPrepare do nothing.
		if( m_LocalLoaderManager == null ) {
			m_LocalLoaderManager = new CLocalLoaderManager();
			m_LocalLoader = m_LocalLoaderManager.Prepare( "ui", AssetPath.Type.UI );
		}
	}


	// 準備完了チェック
	// 準備が完了したら true を返す
	public bool IsPrepared()
	{
		// Before BeginPrepare, both checks report false: not prepared and no error.
		if( m_LocalLoader == null ) {
			return false;
		}
		return m_LocalLoader.GetLocalLoader().isDone;
	}


	// エラーチェック
	// エラーが発生したら true を返す
	public bool IsError()
	{
		if( m_LocalLoader == null ) {
			return false;
		}
		return m_LocalLoader.GetLocalLoader().isError;
	}


	// UISprite 作成
	public CSprite CreateUISprite( string CGName, string ViewName, Vector2 Pos, int ZOrder = 0 )
	{
		GameObject gameObject = Create( EAssetGroup.S1700, CGName );
		return new CSprite( gameObject, ViewName, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder );
	}


	// TextSprite 作成
	public CTextSprite CreateTextSprite( string ViewName, Vector2 Pos, int ZOrder, int FontSize, Vector2 RectSize )
	{
		GameObject gameObject = CreateDefaultText();
		return new CTextSprite( gameObject, ViewName, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder, Project.Scene.Unity.FontRegular, FontSize, RectSize );
	}


	// TextSpriteRegular 作成
	public CTextSprite CreateTextSpriteRegular( string ViewName, Vector2 Pos, int ZOrder, int FontSize, Vector2 RectSize )
	{
		GameObject gameObject = CreateRegularText();
		// Passes null where the other text helpers pass a font, and builds on the RegularText
		// prefab.
		return new CTextSprite( gameObject, ViewName, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder, null, FontSize, RectSize );
	}


	// TextSpriteBold 作成
	public CTextSprite CreateTextSpriteBold( string ViewName, Vector2 Pos, int ZOrder, int FontSize, Vector2 RectSize )
	{
		GameObject gameObject = CreateDefaultText();
		return new CTextSprite( gameObject, ViewName, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder, Project.Scene.Unity.FontBold, FontSize, RectSize );
	}


	// NumberSprite 作成
	public CNumberSprite CreateNumberSprite( Vector2 Pos, int ZOrder, CNumberSprite.ECGType CGType, Color color, int NumofDigit, float Scale = 1.0f, CSprite ParentSprite = null, CNumberSpriteFactory NumberSpriteFactory = null ) 
	{
		return new CNumberSprite( this, Project.Unity.Scene.Canvas.Layer1, Project.Anchor.TopLeft, Pos, ZOrder, CGType, color, NumofDigit, Scale, ParentSprite, NumberSpriteFactory ); 
	}
	
	
	// TextSprite のサイズに収まるようにテキストをリッチテキストで改行する
	public static string TextFormatting( string text, float width, int fontSize )
	{
		GameObject Object = null;
		Text MyText = null;
		
		// Records every colour and size tag with its position in the original text so the tags can
		// be put back after wrapping. The text is then stripped of colour tags so only visible
		// characters are measured.
		Match ColorStart = Regex.Match( text, string.Format( "{0}|{1}|{2}|{3}", TAG_COLOR, TAG_COLOR_END, TAG_SIZE, TAG_SIZE_END ) );
		text = Regex.Replace( text, string.Format( "{0}|{1}", TAG_COLOR, TAG_COLOR_END ), string.Empty );

		// Size tag positions are taken after colour tags are removed, so they index the
		// colour-free text that the loop tracks with index.
		Match SizeStart = Regex.Match( text, TAG_SIZE );
		Match SizeEnd = Regex.Match( text, TAG_SIZE_END );
		text = Regex.Replace( text, string.Format( "{0}|{1}", TAG_SIZE, TAG_SIZE_END ), string.Empty ); 

		StringBuilder Formatting = new StringBuilder();
		StringBuilder Setting = new StringBuilder();
		int index = 0;

		string Start = string.Empty;
		string End = string.Empty;

		float sz = 0;
		float fontSpace = fontSize * 1.05f;

		Regex Reg = new Regex( "[^0-9]" );

		// i walks the tag-free text while index follows the same character in the colour-free
		// text, skipping over each size tag. With fontSize 20 each character is estimated at 21,
		// so for width 100 the fifth character (105) triggers a real measurement.
		for( int i = 0; i < text.Length; ++i, ++index ){
			if(SizeEnd.Success && index == SizeEnd.Index){
				index += SizeEnd.Value.Length;
				SizeEnd = SizeEnd.NextMatch();
				End = string.Empty;
				Start = string.Empty;

				fontSpace = fontSize * 1.05f;
			}

			if(SizeStart.Success && index == SizeStart.Index){
				Start = SizeStart.Value;
				SizeStart = SizeStart.NextMatch();
				index += Start.Length;
				End = TAG_SIZE_END;
				// The tag's digits give its size: a size of 30 makes each enclosed character count
				// as 31.5 until the closing tag resets it.
				fontSpace = int.Parse(Reg.Replace(Start, string.Empty)) * 1.05f;
			}
			
			char c = text[ i ];
			sz += fontSpace;

			// The cheap estimate only triggers a measurement. A break is added only if the Text's
			// preferred width of everything so far plus this character also exceeds width, and
			// then the estimate restarts from zero.
			if( width < sz ) {
				// The measuring Text is created once, on first need, and destroyed after the loop.
				if( Object == null ) {
					Object = new GameObject();
					MyText = Object.AddComponent< Text >();
					Object.AddComponent< ContentSizeFitter >().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
					MyText.horizontalOverflow = HorizontalWrapMode.Overflow;
					MyText.fontSize = fontSize;
					MyText.font = Project.Scene.Unity.FontRegular;
				}

				// Start and End wrap each character in its size tag, so the measurement uses the
				// enclosed size.
				MyText.text = Setting + Start + c + End;
				if( width < MyText.preferredWidth ) {
					Formatting.Append( "\n" );
					Setting.Append( "\n" );
					sz = 0;
				}
			}

			Setting.Append( Start );
			Setting.Append( c );
			Setting.Append( End );
			Formatting.Append( c );
		}
		
		if(Object != null) {Project.ExtensionMethodClass.Dispose( Object ); Object = null;}

		// Reinserts tags front to back at their original offsets, shifted by the line breaks added
		// before them. Breaks are counted twice because the first shift can reach past further
		// breaks.
		for(; ColorStart.Success; ColorStart = ColorStart.NextMatch()){
			text = Formatting.ToString().Substring(0,ColorStart.Index);
			index = text.ToString().Length - text.Replace("\n",string.Empty).Length;
			text = Formatting.ToString().Substring(0,ColorStart.Index + index);
			index = text.Length - text.Replace("\n",string.Empty).Length;
			Formatting.Insert( ColorStart.Index + index , ColorStart.Value);
		}

		return Formatting.ToString();
	}


	// 指定した名前のゲームオブジェクトの生成
	public GameObject Create( EAssetGroup AssetGroup, string Name )
	{
		// S0000 skips the bundle, so the default and regular text helpers always take their object
		// from the scene's asset group.
		if( IsPrepared() && AssetGroup != EAssetGroup.S0000 ) {
			GameObject asset = m_LocalLoader.GetLocalLoader().getSprite2DFromPrefab( "Prefab_UI", Name );
			if( asset != null ) {
				return asset;
			}
		}
		
		GameObject source = m_Unity.GetAssetObject( AssetGroup );
		if( source == null ) {
			// A missing group or child still yields a named object with an Image rather than null.
			return new GameObject( Name, typeof( Image ) );
		}
		
		Transform ObjectTransform = source.transform.Find( Name );
		if( ObjectTransform == null ) {
			return new GameObject( Name, typeof( Image ) );
		}
		return GameObject.Instantiate( ObjectTransform.gameObject );
	}

	// デフォルトテキストの生成
	public GameObject CreateDefaultText()
	{
		return Create( EAssetGroup.S0000, "Text" );
	}

	// レギュラーテキストの生成
	public GameObject CreateRegularText()
	{
		return Create( EAssetGroup.S0000, "RegularText" );
	}


	// キャッシュ全部破棄
	public void ClearAllCache()
	{
	}


	// 読み込み未完了オブジェクトの登録
	public void AddUnfinishedAsyncLoadingObjectList( GameObject gameObject )
	{
		// Parked objects wait under the Garbage layer until DoClearFinishedAsyncLoadingObject
		// finds their load finished.
		gameObject.transform.SetParent( m_GarbageLayer.transform );
		m_UnfinishedAsyncLoadingObjectList.Add( gameObject );
	}


	// 非同期ロード完了済みオブジェクトの破棄
	public void DoClearFinishedAsyncLoadingObject()
	{
		if( m_UnfinishedAsyncLoadingObjectList.Count <= 0 ) {
			return;
		}
		List< GameObject > RemoveGameObjectList = new List< GameObject > ();

		// Objects without the async component are dropped at once. Those whose load has not
		// produced an object yet stay for a later call. For finished ones, the loaded object and
		// its texture are destroyed. Removal happens after the loop because the list cannot change
		// while it is being enumerated.
		foreach( GameObject gameObject in m_UnfinishedAsyncLoadingObjectList ) {
			CAsyncSpriteComponent AsyncSpriteComponent = gameObject.GetComponent< CAsyncSpriteComponent >();
			if( AsyncSpriteComponent == null ) {
				RemoveGameObjectList.Add( gameObject );
				continue;
			}
			if( AsyncSpriteComponent.gotGameObject == null ) {
				continue;
			}
			DestroyImmediateTexture( AsyncSpriteComponent.gotGameObject );
			GameObject.Destroy( AsyncSpriteComponent.gotGameObject );
			AsyncSpriteComponent.gotGameObject = null;
			RemoveGameObjectList.Add( gameObject );
		}

		foreach( GameObject gameObject in RemoveGameObjectList ) {
			m_UnfinishedAsyncLoadingObjectList.Remove( gameObject );
			GameObject.Destroy( gameObject );
		}
	}


	// テクスチャの即時破棄
	public static void DestroyImmediateTexture( GameObject gameObject )
	{
		// Checks both a SpriteRenderer and an Image. It destroys the sprite's texture immediately,
		// allowing assets to be destroyed, then clears the sprite reference.
		SpriteRenderer spriteRenderer = gameObject.GetComponent< SpriteRenderer >();
		if( spriteRenderer != null ) {
			if( spriteRenderer.sprite != null ) {
				if( spriteRenderer.sprite.texture != null ) {
					GameObject.DestroyImmediate( spriteRenderer.sprite.texture, true );
					spriteRenderer.sprite = null;
				}
			}
		}
		Image image = gameObject.GetComponent< Image >();
		if( image != null ) {
			if( image.sprite != null ) {
				if( image.sprite.texture != null ) {
					GameObject.DestroyImmediate( image.sprite.texture, true );
					image.sprite = null;
				}
			}
		}
	}
}
