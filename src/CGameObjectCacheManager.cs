/*
 * Keeps hidden, reusable GameObjects under a name, holding at most 32 after each Add. Add moves an
 * object under the scene cache, deactivates it and appends it. Get hands back the earliest entry
 * with a matching name, reactivates it and removes it from the list, so the caller then owns it.
 * Past the limit, the oldest entries at the front are destroyed together with their sprite
 * textures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ゲームオブジェクトのキャッシュ管理
public class CGameObjectCacheManager
{
	public class CGameObjectCacheObject
	{
		private string m_Name;
		private GameObject m_GameObject;

		// コンストラクタ
		public CGameObjectCacheObject( string Name, GameObject gameObject )
		{
			m_Name = Name;
			m_GameObject = gameObject;
		}


		// 名前取得
		public string GetName()
		{
			return m_Name;
		}


		// ゲームオブジェクト取得
		public GameObject GetGameObject()
		{
			return m_GameObject;
		}


		// 後始末
		public void Dispose()
		{
			if( m_GameObject != null ) {
				CGameObjectFactory.DestroyImmediateTexture( m_GameObject );
				GameObject.Destroy( m_GameObject );
				m_GameObject = null;
			}
		}
	}
	private List< CGameObjectCacheObject > m_List;

	// コンストラクタ
	public CGameObjectCacheManager()
	{
		m_List = new List< CGameObjectCacheObject >();
	}


	// ゲームオブジェクトの登録
	public void Add( string Name, GameObject gameObject )
	{
		if( gameObject == null ) {
			return;
		}
		gameObject.transform.SetParent( Project.Unity.Scene.Cache.transform, true );
		gameObject.SetActive( false );
		m_List.Add( new CGameObjectCacheObject( Name, gameObject ) );
		FitCacheSize( 32 );
	}


	// ゲームオブジェクトの取得
	public GameObject Get( string Name )
	{
		// Duplicate names are allowed; Find returns the earliest-added match.
		CGameObjectCacheObject CacheObject = m_List.Find( ( CGameObjectCacheObject Object ) => { return ( Object.GetName() == Name ); } );
		if( CacheObject == null ) {
			return null;
		}
		GameObject gameObject = CacheObject.GetGameObject();
		gameObject.SetActive( true );
		m_List.Remove( CacheObject );
		return gameObject;
	}


	// キャッシュの破棄
	public void FitCacheSize( int MaxCount )
	{
		// Trims from index 0, which holds the oldest entry. A MaxCount of 0 destroys everything.
		while( m_List.Count > MaxCount ) {
			CGameObjectCacheObject Object = m_List[ 0 ];
			Object.Dispose();
			m_List.Remove( Object );
		}
	}


	// 全部破棄
	public void ClearAllCache()
	{
		FitCacheSize( 0 );
	}
}
