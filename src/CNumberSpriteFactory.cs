/*
 * Builds a pool of ten inactive template objects, one per digit 0 to 9. Each is parented under
 * PoolTransform and given an Image component. Active clones are handed out by digit. The two
 * constructors differ only in where templates come from: the game object factory, or a prefab in a
 * locally loaded asset bundle. Dispose destroys the templates, not the clones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CNumberSpriteFactory {
	private List<GameObject> m_GameObjectList;

	public CNumberSpriteFactory( string CGBaseName, CGameObjectFactory GameObjectFactory, Transform PoolTransform ) {
		m_GameObjectList = new List<GameObject>();
		for( int i = 0; i <= 9; i++ ) {
			// The name's {0} takes i, so list index i holds the image for digit i.
			string CGName = string.Format( CGBaseName, i );
			GameObject gameObject = GameObjectFactory.Create( EAssetGroup.CommonUI, CGName );
			gameObject.SetActive( false );
			gameObject.transform.SetParent( PoolTransform );
			gameObject.AddComponent<Image>();
			m_GameObjectList.Add( gameObject );
		}
	}
	
	public CNumberSpriteFactory( string CGBaseName, AssetBundleLocalLoader localLoader, string PrefabName, Transform PoolTransform ) {
		m_GameObjectList = new List<GameObject>();
		for( int i = 0; i <= 9; i++ ) {
			string CGName = string.Format( CGBaseName, i );
			GameObject gameObject = localLoader.getSprite2DFromPrefab( PrefabName, CGName );
			gameObject.SetActive( false );
			gameObject.transform.SetParent( PoolTransform );
			gameObject.AddComponent<Image>();
			m_GameObjectList.Add( gameObject );
		}
	}

	public void Dispose() {
		if( m_GameObjectList != null ) {
			foreach( GameObject gameObject in m_GameObjectList ) {
				GameObject.Destroy( gameObject );
			}
			m_GameObjectList = null;
		}
	}

	public GameObject CreateGameObject( int Number ) {
		// Number indexes the list directly, so it must be 0 to 9. CNumberSprite passes Abs(number)
		// / power % 10, which stays in that range.
		GameObject newObj = GameObject.Instantiate( m_GameObjectList[ Number ] ) as GameObject;
		newObj.SetActive( true );
		return newObj;
	}
}
