/*
 * Loads a text asset in the background by hanging a CAsyncSpriteComponent, set to the text-asset
 * mode, on an empty sprite and polling it until the asset arrives. Callers poll IsLoading, which
 * calls UpdateLoading, then read GetText once it returns false. Dispose gives a still-loading
 * object to the factory's unfinished-loading list.
 */
using UnityEngine;
using Project;

public class CAsyncTextAsset {

	private CGameObjectFactory m_GameObjectFactory;
	private bool m_AsyncLoading;

	private CSprite m_DummySpriteForLoading;

  private string m_Text;

	public CAsyncTextAsset(
		string AssetName,
		string DataName,
		AssetPath.Type AssetType,
		CGameObjectFactory GameObjectFactory ) {

		m_GameObjectFactory = GameObjectFactory;
		
		// The empty sprite only provides a scene object to host the loading component.
		m_DummySpriteForLoading = CSprite.CreateEmpty( 
			"dummy", 
			Project.Unity.Scene.Canvas.Layer1, 
			Anchor.TopLeft, 
			new Vector2( 0, 0 ), 0, 1);
		m_DummySpriteForLoading.GetGameObject().AddComponent<CAsyncSpriteComponent>();

		var AsyncSpriteComponent = m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>();
		AsyncSpriteComponent.AssetName = AssetName;
		AsyncSpriteComponent.CGName = DataName;
		AsyncSpriteComponent.AssetPathType = AssetType;

		// Text-asset mode makes the component fill gotTextAsset, which UpdateLoading watches.
		AsyncSpriteComponent.InstanceType = CAsyncSpriteComponent.EInstanceType.TEXTASSET;

		m_AsyncLoading = true;
	}



	public void	Dispose() {

		// While loading, the removed object goes to the factory's unfinished-loading list.
		if( m_AsyncLoading ) {
			var GameObject = m_DummySpriteForLoading.RemoveGameObject();
			m_GameObjectFactory.AddUnfinishedAsyncLoadingObjectList( GameObject );

			m_AsyncLoading = false;
		}

		// UpdateLoading nulls the sprite after a finished load, so this block is skipped then.
		if( m_DummySpriteForLoading != null ) {
      var GameObject = m_DummySpriteForLoading.RemoveGameObject();
      if (GameObject != null)
      {
        CGameObjectFactory.DestroyImmediateTexture(GameObject);
      }
      m_DummySpriteForLoading.Dispose();
			m_DummySpriteForLoading = null;
		}
      
  }


	public void UpdateLoading() {
		if( m_AsyncLoading == false ) return;
    
    // Returns until the component has stored the received asset.
    if( m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().gotTextAsset == null ) return;

		//　AsetBundle データ受信完了

    var TextAsset = m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().gotTextAsset;
    // Clears the component's reference before the sprite is disposed.
    m_DummySpriteForLoading.GetGameObject().GetComponent<CAsyncSpriteComponent>().gotTextAsset = null;

    m_Text = TextAsset.text;

    m_DummySpriteForLoading.Dispose();
    m_DummySpriteForLoading = null;

    m_AsyncLoading = false;
	}

	/// <summary>
	/// Polling also advances loading, so a caller looping on this needs no separate UpdateLoading
	/// call.
	/// </summary>
	public bool	IsLoading() {
		UpdateLoading();

		return m_AsyncLoading;
  }

  /// <summary>
  /// Null until a load has completed.
  /// </summary>
  public string GetText() {
    return m_Text;
  }

}
