/*
 * Keeps named template objects, held inactive, and hands out active clones of them. Names are
 * unique, so adding a name again destroys and replaces the earlier template. Dispose destroys only
 * the templates, not clones already handed out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CGameObjectReserver {
	private Dictionary<string, GameObject> m_Dictionary;

	public CGameObjectReserver() {
		m_Dictionary = new Dictionary<string, GameObject>();
	}
	
	public void Dispose() {
		if( m_Dictionary != null ) {
			foreach( GameObject gameObject in m_Dictionary.Values ) {
				GameObject.Destroy( gameObject );
			}
			m_Dictionary = null;
		}
	}
	
	public void Add( string Name, GameObject gameObject ) {
		if( m_Dictionary.ContainsKey( Name ) ) {
			GameObject.Destroy( m_Dictionary[ Name ] );
			m_Dictionary.Remove( Name );
		}

		gameObject.SetActive( false );
		m_Dictionary[ Name ] = gameObject;
	}
	
	public GameObject CreateGameObject( string Name ) {
		// An unknown name yields null, so callers must check the result.
		if( !m_Dictionary.ContainsKey( Name ) ) {
			return null;
		}

		GameObject newObj = GameObject.Instantiate( m_Dictionary[ Name ] ) as GameObject;
		newObj.SetActive( true );
		return newObj;
	}
}
