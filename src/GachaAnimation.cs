/*
 * Runs the gacha reveal for a set of drawn cards. The constructor starts async loads for each
 * card's images and for the shared gacha_new bundle. Callers poll IsLoading until it returns
 * false, call Start, then poll IsEndAnimation every frame. Slots 0 and 1 hold two intro animations
 * and card i uses slot i+2, so sprite data and animations share one index. Play applies textures
 * and starts slot 0, and IsEndAnimation walks through the slots and disposes everything after the
 * last one.
 */
using UnityEngine;

using System.Collections;

using GameStatus;

public class GachaAnimation {

	/// <summary>
	/// Values start at 1 so that casting getRarityRank lines up: 1 is N, 2 R, 3 HR, 4 SR.
	/// </summary>
	private enum RarityRank {

		N = 1,

		R,

		HR,

		SR

	}

	private const string ASSET_NAME = "gacha_new";

	/// <summary>
	/// Slot currently playing; only IsEndAnimation moves it forward.
	/// </summary>
	private int m_nowIndex;

	private GachaAnimationBase[] m_gachaAnimation;

	private AnimationInfo[] m_spriteInfos;

	private AssetBundleLocalLoader m_assetBundleLocalLoader;

	/// <summary>
	/// Set once by Start. From then on IsLoading reports true without polling, and IsEndAnimation
	/// begins advancing.
	/// </summary>
	private bool m_isStart;

	private Project.Unity m_unity;

	private CardInfo[] m_cardInfos;

	private BaseGachaTypeList.Type m_gachaType;

	/// <summary>
	/// True when any drawn card is SR; when false, Play removes the gold cover from every
	/// animation.
	/// </summary>
	private bool m_isSRCard;

	/// <summary>
	/// Per-slot data. A loader is nulled once its bundle has been read or has failed, and Play
	/// clears the sprites after applying them.
	/// </summary>
	private struct AnimationInfo {

		public RarityRank rarity;

		public Sprite card;

		public Sprite fullCard;

		public Sprite name;

		public Sprite character;

		public AssetBundleLocalLoader cardLoader;

		public AssetBundleLocalLoader fullCardLoader;

		public string cardFileName;

		public string fullCardFileName;

		public string nameFileName;

		public string charFileName;

	}

	public CardInfo[] cardInfos {

		get {

			return m_cardInfos;

		}

	}

	public GachaAnimation( CardInfo[] cards, BaseGachaTypeList.Type gachaType, CGameObjectFactory gameObjectFactory) {

		m_isSRCard = false;

		m_cardInfos = cards;

		m_gachaType = gachaType;

		// Two leading slots are kept for the intro animations; for example, 10 cards give 12 slots
		// and card 0 lands in slot 2.
		int addCount = 2;

		m_gachaAnimation = new GachaAnimationBase[cards.Length + addCount];

		m_spriteInfos = new AnimationInfo[m_gachaAnimation.Length];



		for( int i = 0; i < cards.Length; i++ ) {

			AnimationInfo info = new AnimationInfo();

			CardInfo owner = cards[i];

			{

				info.rarity = (RarityRank)owner.getRarityRank();

				info.cardFileName = owner.getCardFile( CardImageType.Default );

				// Only SR cards request the full-size image.
				if( info.rarity == RarityRank.SR ) { // SR以上

					m_isSRCard = true;

					info.fullCardFileName = owner.getCardFile(CardImageType.FullSize);

					info.fullCardLoader = AssetBundleLocalLoader.LoadAssetbundleASync( info.fullCardFileName, AssetPath.Type.Card, AssetPath.FileType.AssetObfuscation);

				}

				info.cardLoader = AssetBundleLocalLoader.LoadAssetbundleASync( info.cardFileName, AssetPath.Type.Card, AssetPath.FileType.AssetObfuscation);

				// HR and SR take a name frame from the shared bundle, and SR also takes a
				// character portrait. D2 pads the ID, so ID 7 gives nameFrame07.
				switch( info.rarity ) {

				case RarityRank.HR:

					info.nameFileName = string.Format( "nameFrame{0:D2}", owner.getIdolID() );

					break;

				case RarityRank.SR:

					info.nameFileName = string.Format( "nameFrame{0:D2}", owner.getIdolID() );

					info.charFileName = string.Format( "Gacha_char{0:D2}", owner.getIdolID() );

					break;

				default:

					break;

				}

				m_spriteInfos[ i + addCount ] = info;

			}

		}



		// Name, character and animation prefabs all come from this bundle, so IsLoading builds the
		// animations only after it is done.
		m_assetBundleLocalLoader = AssetBundleLocalLoader.LoadAssetbundleASync( ASSET_NAME, AssetPath.Type.UI, AssetPath.FileType.Asset);

		// Used to run the unload and play coroutines.
		m_unity = GameObject.FindObjectOfType<Project.Unity>();
		Live.LiveCommon.InitCamera (null);
		Live.LiveCommon.CreateMask(gameObjectFactory);
	}

	public bool IsEndAnimation() {

		if( m_isStart == false ) {

			return false;

		}

		// The array is null after Dispose, and the index runs past the end after the last slot;
		// both count as finished.
		if( m_gachaAnimation == null || m_gachaAnimation.Length <= m_nowIndex ) {

			return true;

		}



		// Skip runs on every poll but only acts on a tap.
		m_gachaAnimation[ m_nowIndex ].Skip();

		if( m_gachaAnimation[ m_nowIndex ].IsEndAnimation() ) {

			m_gachaAnimation[ m_nowIndex ].ActiveControl( false );

			++m_nowIndex;

			// Card slots whose card sprite never loaded have no animation and are stepped over.
			while( m_nowIndex < m_gachaAnimation.Length && m_gachaAnimation[ m_nowIndex ] == null ) {

				++m_nowIndex;

			}

			if( m_nowIndex < m_gachaAnimation.Length ) {

				m_gachaAnimation[ m_nowIndex ].Play();

			} else {

				//　終了処理

				Dispose();

				return true;

			}

		}



		return false;

	}

	public bool IsLoading() {

		if( m_isStart == true ) {

			return true;

		}



		bool isLoading = false;



		// Each finished card loader is read once: its sprite comes from the prefab's
		// SpriteRenderer, the bundle is unloaded in a coroutine, and the loader is cleared so
		// later polls skip it. A failed load is only cleared, which leaves card null, so that card
		// gets no animation.
		for( int i = 0; i < m_spriteInfos.Length; i++ ) {

			if( m_spriteInfos[i].cardLoader == null ) {

				continue;

			}

			if( m_spriteInfos[i].cardLoader.isDone == true ) {

				GameObject obj = m_spriteInfos[i].cardLoader.getPrefab( m_spriteInfos[i].cardFileName );

				m_spriteInfos[i].card = obj.GetComponent<SpriteRenderer>().sprite;

				m_unity.StartCoroutine( Unload( m_spriteInfos[i].cardLoader ) );

				m_spriteInfos[i].cardLoader = null;

			} else if(m_spriteInfos[i].cardLoader.isError) {

					m_unity.StartCoroutine( Unload( m_spriteInfos[i].cardLoader ) );

					m_spriteInfos[i].cardLoader = null;

			} else {

				isLoading = true;

			}

		}

		// Full-size loaders follow the same pattern and exist only for SR cards.
		for( int i = 0; i < m_spriteInfos.Length; i++ ) {

			if( m_spriteInfos[i].fullCardLoader == null ) {

				continue;

			}

			if( m_spriteInfos[i].fullCardLoader.isDone == true ) {

				GameObject obj = m_spriteInfos[i].fullCardLoader.getPrefab( m_spriteInfos[i].fullCardFileName );

				m_spriteInfos[i].fullCard = obj.GetComponent<SpriteRenderer>().sprite;

				m_unity.StartCoroutine( Unload( m_spriteInfos[i].fullCardLoader ) );

				m_spriteInfos[i].fullCardLoader = null;

			} else if(m_spriteInfos[i].fullCardLoader.isError) {

				m_unity.StartCoroutine( Unload( m_spriteInfos[i].fullCardLoader ) );

				m_spriteInfos[i].fullCardLoader = null;

				} else {

				isLoading = true;

			}

		}



		if( m_assetBundleLocalLoader != null ) {

			if( m_assetBundleLocalLoader.isDone ) {

				// This loop also covers slots 0 and 1, whose file names stay null, so they get
				// nothing.
				for( int i = 0; i < m_spriteInfos.Length; i++ ) {

					if( string.IsNullOrEmpty( m_spriteInfos[i].nameFileName ) == false ) {

						GameObject obj = m_assetBundleLocalLoader.getPrefab( m_spriteInfos[i].nameFileName );

						m_spriteInfos[i].name = obj.GetComponent<SpriteRenderer>().sprite;

					} 

					if(string.IsNullOrEmpty( m_spriteInfos[i].charFileName ) == false) {

						GameObject obj = m_assetBundleLocalLoader.getPrefab( m_spriteInfos[i].charFileName );

						m_spriteInfos[i].character = obj.GetComponent<SpriteRenderer>().sprite;

					} 

				}



				//　ガチャ演出準備

				m_gachaAnimation[ 0 ] = new GachaAnimation01( m_assetBundleLocalLoader.getPrefab( "gacha_01" ), SystemSoundID.SE_GACHA_BOOK_IN );

				m_gachaAnimation[ 1 ] = new GachaAnimation02( m_assetBundleLocalLoader.getPrefab( "gacha_02" ) );

				// Slots 0 and 1 have no card sprite, so this loop leaves the intro animations
				// untouched.
				for( int i = 0; i < m_spriteInfos.Length; i++ ) {

					AnimationInfo info = m_spriteInfos[i];

					if( info.card == null ) {

						continue;

					}

					switch( info.rarity ) {

					case RarityRank.N:

						m_gachaAnimation[ i ] = new GachaAnimation01( m_assetBundleLocalLoader.getPrefab( "gacha_03" ), SystemSoundID.SE_GACHA_N );

						break;

					case RarityRank.R:

						m_gachaAnimation[ i ] = new GachaAnimation01( m_assetBundleLocalLoader.getPrefab( "gacha_04" ), SystemSoundID.SE_GACHA_R );

						break;

					case RarityRank.HR:

						m_gachaAnimation[ i ] = new GachaAnimation01( m_assetBundleLocalLoader.getPrefab( "gacha_05" ), SystemSoundID.SE_GACHA_HR );

						break;

					case RarityRank.SR:

						m_gachaAnimation[ i ] = new GachaAnimation01( m_assetBundleLocalLoader.getPrefab( "gacha_06" ), SystemSoundID.SE_GACHA_SR );

						break;

					default:

						break;

					}

				}

				m_unity.StartCoroutine( Unload( m_assetBundleLocalLoader ) );

				m_assetBundleLocalLoader = null;

			} else if(m_assetBundleLocalLoader.isError) {

					m_unity.StartCoroutine( Unload( m_assetBundleLocalLoader ) );

					m_assetBundleLocalLoader = null;

			}

			else {

				isLoading = true;

			}

		}



		// True while any loader is still pending.
		return isLoading;

	}

	/// <summary>
	/// tryDispose is retried once per frame until it reports success.
	/// </summary>
	private IEnumerator Unload( AssetBundleLocalLoader loader ) {

		while( loader.tryDispose() == false ) {

			yield return new WaitForEndOfFrame();

		}

	}

	/// <summary>
	/// Repeated calls are ignored.
	/// </summary>
	public void Start() {

		if( m_isStart == true ) {

			return;

		}

		m_isStart = true;



		if( m_gachaAnimation != null ) {

			m_unity.StartCoroutine( Play() );

		}

	}

	private IEnumerator Play() {

		yield return Resources.UnloadUnusedAssets ();

		TapParticle.DisposeAll();

		// The main UI canvas stays hidden until Dispose turns it back on.
		Project.Unity.Scene.Canvas.Root.SetActive (false);

		bool isHRMore = false;

		for( int i = 0; i < m_spriteInfos.Length; i++ ) {

			if( m_gachaAnimation[i] == null ) {

				continue;

			}

			if( m_spriteInfos[i].card != null ) {

				m_gachaAnimation[i].ChangeMaterialTexture( "card_MT", m_spriteInfos[i].card );

			}

			if( m_spriteInfos[i].name != null ) {

				m_gachaAnimation[i].ChangeMaterialTexture( "namePlate_MT", m_spriteInfos[i].name );

				m_gachaAnimation[i].ChangeMaterialTexture( "namePlate_shadow_MT", m_spriteInfos[i].name );

			}

			if( m_spriteInfos[i].character != null ) {

				m_gachaAnimation[i].ChangeMaterialTexture( "char_portrait_MT", m_spriteInfos[i].character);
				m_gachaAnimation[i].ChangeMaterialTexture( "charPortrait_shadow_MT", m_spriteInfos[i].character);

			}

			if( m_spriteInfos[i].fullCard != null ) {

				m_gachaAnimation[i].ChangeMaterialTexture( "card_16x9_MT", m_spriteInfos[i].fullCard );

			}

			// シェーダー修正(元々のシェーダーが入らない)

			UnityStandardAssets.ImageEffects.BlurOptimized[] opt = m_gachaAnimation[i].GetComponentsInChildren<UnityStandardAssets.ImageEffects.BlurOptimized>();

			if( opt != null ) {

				foreach(var temp in opt) {

					temp.blurShader = Shader.Find(temp.blurShader.name);

				}

			}



			// Any HR or SR card selects the bookC cover below.
			switch( m_spriteInfos[i].rarity ) {

			case RarityRank.HR:

			case RarityRank.SR:

				isHRMore = true;

				break;

			default:

				break;

			}

			// IsLoading returns before reading this array once m_isStart is set, so it is not
			// touched after being nulled below.
			m_spriteInfos[i].card = null;

			m_spriteInfos[i].name = null;

			m_spriteInfos[i].fullCard = null;

			m_spriteInfos[i].character = null;

		}

		m_spriteInfos = null;

		string sourceName = string.Empty;

		// A Normal gacha always uses bookA. Other gacha types use bookC when an HR or SR card was
		// drawn and bookB otherwise.
		if( m_gachaType == BaseGachaTypeList.Type.Normal ) {

			sourceName = "IC_Gacha/geo_Grp/__dummy_to_load_texture_bookA__";

		} else if( isHRMore == true ) {

			sourceName = "IC_Gacha/geo_Grp/__dummy_to_load_texture_bookC__";

		} else {

			sourceName = "IC_Gacha/geo_Grp/__dummy_to_load_texture_bookB__";

		}

		foreach( var anim in m_gachaAnimation ) {

			if( anim == null ) {

				continue;

			}

			// Every built slot gets the chosen texture on its cover geometry.
			anim.CopyTexture( sourceName, "IC_Gacha/geo_Grp/cover_Geo" );

			if( m_isSRCard == false ) {

				anim.Dicpose( "IC_Gacha/geo_Grp/cover_gold_Geo" );

			}

		}
		// Only slot 0 starts here; IsEndAnimation starts each later slot.
		m_gachaAnimation[ 0 ].Play();
	}

	/// <summary>
	/// IsEndAnimation calls this after the last slot ends; it restores the canvas and disposes
	/// every built animation.
	/// </summary>
	public void Dispose() {
		Live.LiveCommon.Dispose();
		Project.Unity.Scene.Canvas.Root.SetActive( true );
		TapParticle.DisposeAll();
		if( m_gachaAnimation != null ) {
			foreach( var anim in m_gachaAnimation ) {
				if( anim != null ) {
					anim.Dispose();
				}
			}
			m_gachaAnimation = null;
		}
		m_unity = null;
	}

}
