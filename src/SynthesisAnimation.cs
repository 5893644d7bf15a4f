/*
 * Plays the two-stage card enhancement or awakening effect. The constructor picks bundle and
 * effect names, starts loading the idol illustration and the card image, and creates two
 * GoseiAnimation stages. Callers poll IsLoading, then call Start to place the loaded sprites and
 * begin stage 0. After that they poll IsEndAnimation, which moves on to stage 1, or skips
 * everything on a mouse release.
 */
using UnityEngine;

using System.Collections;

using GameStatus;



public class SynthesisAnimation  {

	private int m_nowIndex;

	private GoseiAnimation[] m_directAnimations;

	private AssetBundleLocalLoader[] m_localLoaders;

	private Sprite[] m_sprites;

	private string[] m_fileNames;

	/// <summary>
	/// True when a full-size card image exists on disk; it decides both the effect and the sprite
	/// slots used.
	/// </summary>
	private bool m_isFull;

	private bool m_isStart;

	private Project.Unity m_unity;

	private SystemSound m_se;

	public bool isStart {

		get {

			return m_isStart;

		}

	}

	/// <summary>
	/// isStrengthening true picks the strength bundle and plain effects. False picks the awake
	/// bundle, pink effects and the awakened card images.
	/// </summary>
	public SynthesisAnimation(UserCard card, bool isStrengthening = true) {

		m_nowIndex = 0;

		string idolIllustration = string.Format( "ui_character{0:D2}", card.getIdolID() );

		m_isFull = true;



		string fileName = string.Empty;

		string bundleName = string.Empty;

		string[] eftName = new string[2];

		if( isStrengthening == true ) {

			bundleName = "strength";

			eftName[0] = "gosei_01";

			fileName = card.getCardFile( CardImageType.FullSize );

			// With a full-size image the SR effect is used; otherwise the other effect is used
			// with the default image.
			if( AssetBundleUtil.FileIO.isFile( fileName, AssetPath.Type.Card, AssetPath.FileType.Asset) == true ) {

				eftName[1] = "gosei_02_SR";

			} else {

				m_isFull = false;

				eftName[1] = "gosei_02_other";

				fileName = card.getCardFile( CardImageType.Default );

			}

		} else {

			bundleName = "awake";

			eftName[0] = "gosei_01_pink";

			fileName = card.getAwareCardFile( CardImageType.FullSize );

			if( AssetBundleUtil.FileIO.isFile( fileName, AssetPath.Type.Card, AssetPath.FileType.Asset) == true ) {

				eftName[1] = "gosei_02_SR_pink";

			} else {

				m_isFull = false;

				eftName[1] = "gosei_02_other_pink";

				fileName = card.getAwareCardFile( CardImageType.Default );

			}

		}

		// Indices match m_localLoaders and m_sprites: 0 is the illustration and 1 is the card.
		m_fileNames = new string[] { idolIllustration, fileName };

		m_localLoaders = new AssetBundleLocalLoader[] {

			AssetBundleLocalLoader.LoadAssetbundleASync( idolIllustration, AssetPath.Type.UICharacter, AssetPath.FileType.Asset ),

			AssetBundleLocalLoader.LoadAssetbundleASync( fileName, AssetPath.Type.Card, AssetPath.FileType.AssetObfuscation )

		};

		m_sprites = new Sprite[m_localLoaders.Length];



		// Stage 0 uses eftName[0] and stage 1 uses eftName[1].
		m_directAnimations = new GoseiAnimation[2];

		for( int i = 0; i < m_directAnimations.Length; i++ ) {

			m_directAnimations[i] = new GoseiAnimation( bundleName, eftName[i], Project.Unity.Scene.Canvas.Layer1 );

		}



		m_isStart = false;



		// If the ID is missing no player is created; Play and Dispose both check for null.
		BaseSystemSound se = GameData.inst.m_systemSoundList.getID( SystemSoundID.SE_Composition );

		if(se != null)

		{

			m_se = se.createPlayer (false, false);
		}

		m_unity = GameObject.FindObjectOfType<Project.Unity>();

	}

	public bool IsEndAnimation() {

		if( m_directAnimations.Length <= m_nowIndex ) {

			return true;

		}

		// A mouse release at any point ends the whole sequence at once.
		if( Project.Common.Mouse.Status == Project.MouseStatus.Up ) {

			Skip();

			return true;

		}

		// Each finished stage is disposed and nulled before the next one is shown.
		if( m_directAnimations[m_nowIndex].IsEndAnimation() ) {

			m_directAnimations[m_nowIndex].Dispose();

			m_directAnimations[m_nowIndex] = null;

			++m_nowIndex;

			if( m_nowIndex < m_directAnimations.Length ) {

				m_directAnimations[m_nowIndex].ActiveControl( true );

			}

		}

		return false;

	}

	public bool IsLoading() {

		if( m_isStart == true ) {

			return true;

		}



		//ロード判定

		bool isLoading = false;

		// Each call handles at most one loader: the first non-null one is read if it is done, and
		// the call reports loading either way. So one extra poll is needed after the last loader
		// is cleared.
		for( int i = 0; i < m_localLoaders.Length; i++ ) {

			var loader = m_localLoaders[i];

			if( loader == null ) {

				continue;

			}

			if( loader.isDone == true ) {

				GameObject obj = loader.getPrefab( m_fileNames[i] );

				m_sprites[i] = obj.GetComponent<SpriteRenderer>().sprite;

				m_unity.StartCoroutine( Unload( loader ) );

				m_localLoaders[i] = null;

			}

			isLoading = true;

			break;

		}

		// Stages that have finished loading are hidden; the check stops at the first stage still
		// loading.
		foreach( var anim in m_directAnimations ) {

			if( anim.IsLoading() ) {

				isLoading = true;

				break;

			} else {

				anim.ActiveControl( false );

			}

		}

		return isLoading;

	}

	private IEnumerator Unload( AssetBundleLocalLoader loader ) {

		while( loader.tryDispose() == false ) {

			yield return new WaitForEndOfFrame();

		}

	}

	public void Start() {

		if( m_isStart == true ) {

			return;

		}

		m_isStart = true;



		if( m_directAnimations != null ) {

			//イラストの変更

			m_directAnimations[0].ChangeSprite( "eft_chara_gosei", m_sprites[0] );

			// The SR effect takes the card sprite twice, once as the main image and once as the
			// shadow.
			if( m_isFull == true ) {

				m_directAnimations[1].ChangeSprite( "eft_SR_gosei", m_sprites[1] );

				m_directAnimations[1].ChangeSprite( "eft_SR_gosei_shadow", m_sprites[1] );

			} else {

				m_directAnimations[1].ChangeSprite( "eft_other_gosei", m_sprites[1] );

			}

			m_unity.StartCoroutine( Play() );

		}

	}

	/// <summary>
	/// Sprite references are dropped before unused assets are unloaded; then the sound and stage 0
	/// start.
	/// </summary>
	private IEnumerator Play() {

		//データを解放

		for( int i = 0; i < m_sprites.Length; i++ ) {

			m_sprites[i] = null;

		}

		m_sprites = null;

		yield return Resources.UnloadUnusedAssets ();

		//演出開始

		if(null != m_se)m_se.Play (null);



		m_directAnimations[0].Play();

	}

	private void Skip() {

		if( m_directAnimations != null ) {

			// Putting the index past the end makes later IsEndAnimation calls return true at once.
			m_nowIndex = m_directAnimations.Length;

			foreach( var anim in m_directAnimations ) {

				if( anim != null ) {

					anim.Dispose();

				}

			}

		}

	}

	/// <summary>
	/// Releases the sound player and any stages that remain.
	/// </summary>
	public void Dispose() {

		if(m_se != null)

		{

			m_se.Dispose ();

			m_se = null;

		}



		if( m_directAnimations != null ) {

			foreach( var anim in m_directAnimations ) {

				if( anim != null ) {

					anim.Dispose();

				}

			}

			m_directAnimations = null;

		}

	}

}
