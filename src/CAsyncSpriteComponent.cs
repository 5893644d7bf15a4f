/*
 * Loads one asset from an asset bundle in a coroutine that Unity starts through Start. The result
 * is published in gotGameObject or gotTextAsset, which the owner polls. A static lock list keyed
 * on asset name, CG name and path type makes components asking for the same asset load one after
 * another. EarlyCancel, set by the owner, is checked after the lock is taken and again after the
 * bundle finishes loading. GAMEOBJECT loads use the synchronous prefab loader; TEXTASSET loads use
 * the async bundle loader and fall back to an empty TextAsset on error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CAsyncSpriteComponent : MonoBehaviour
{
	public enum EInstanceType{
		GAMEOBJECT,
		TEXTASSET,
	}

	/// <summary>
	/// CAsyncSprite never sets this, so its components use the first value, GAMEOBJECT.
	/// </summary>
	public EInstanceType InstanceType;

	public string AssetName = string.Empty;
	public string CGName = string.Empty;
	public AssetPath.Type AssetPathType = AssetPath.Type.BG; 
	public bool EarlyCancel;

	private bool isLoading;

	public GameObject gotGameObject;
	public TextAsset gotTextAsset;

	private GameObject temp_gotGameObject;
	private TextAsset temp_gotTextAsset;

	/// <summary>
	/// Static, so it is shared by every instance; a key stays in it from when a coroutine takes the
	/// lock until that coroutine removes it.
	/// </summary>
	private static List<string> m_LockList = new List<string>();
	// Use this for initialization
	void Start ()
	{
		this.StartCoroutine (this.BeginLoading ());
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	IEnumerator BeginLoading ()
	{
		// For example, AssetName "a" with CGName "b" gives "a##b##" followed by the path type's
		// integer value.
		string LockKeyName = this.AssetName + "##" + this.CGName + "##" + ((int)this.AssetPathType).ToString();

		// Checks once per frame. Two components with the same key therefore run strictly one after
		// the other.
		while (true) {
			if (m_LockList.Contains (LockKeyName)) {
				yield return null;
			} else {
				m_LockList.Add (LockKeyName);
				break;
			}
		}

		// A cancel made during the wait still has to remove the key it just added, or later loads
		// of this asset would wait forever.
		if (this.EarlyCancel) {
			m_LockList.Remove (LockKeyName);
			yield break;
		}

		isLoading = true;

		if(this.InstanceType == EInstanceType.GAMEOBJECT){
			// An empty CGName means the asset name is also the name of the data inside the bundle.
			string DataName = this.CGName == string.Empty ? this.AssetName : this.CGName;
			this.gotGameObject = AssetBundleLocalLoader.LoadAssetbundleSpritePrefab(this.AssetName,DataName, this.AssetPathType,true);
			// Kept inactive so nothing shows until the owner moves it into its sprite.
			this.gotGameObject.SetActive (false);

		}else{
			AssetBundleLocalLoader loader = AssetBundleLocalLoader.LoadAssetbundleASync(this.AssetName,this.AssetPathType, AssetPath.FileType.Asset);
			
			// Polls once per frame end until the loader reports done or error.
			while(!loader.isDone && !loader.isError){
				yield return new WaitForEndOfFrame();
			}
			
			if(loader.isError){
				loader.Dispose();
				
				switch(this.InstanceType){
				case EInstanceType.GAMEOBJECT:
					this.gotGameObject = NoImage.getPrefabSpriteType (this.AssetName, true);
					this.gotGameObject.SetActive (false);
					break;
				case EInstanceType.TEXTASSET:
					// Empty text, as NoImage stands in for a sprite: null would read as still loading.
					this.gotTextAsset = new TextAsset();
					break;
				}
				
			}else{
				// A cancel still waits for tryDispose to succeed before releasing the lock, so the
				// bundle is released before the next load of the same key.
				if (this.EarlyCancel) {
					while (!loader.tryDispose ()) {
						yield return new WaitForEndOfFrame();
					}
					this.isLoading = false;
					m_LockList.Remove (LockKeyName);
					yield break;
				}

				string DataName = this.CGName == string.Empty ? this.AssetName : this.CGName;
				switch(this.InstanceType){
				case EInstanceType.GAMEOBJECT:
					this.temp_gotGameObject = (GameObject)Instantiate(loader.getPrefab(DataName));
					this.temp_gotGameObject.SetActive (false);
					break;
				case EInstanceType.TEXTASSET:
					// A bundle that can't be read gives empty text too.
					this.temp_gotTextAsset = (TextAsset)Instantiate(loader.getTextAssets(DataName) ?? new TextAsset());
					break;
				}

				// The results wait in the temp fields until the loader is disposed. The public
				// fields, which the owner polls, only become non-null after the bundle is
				// released.
				while(!loader.tryDispose()){
					yield return new WaitForEndOfFrame();
				}

				this.gotGameObject = this.temp_gotGameObject;
				this.temp_gotGameObject = null;

				this.gotTextAsset = this.temp_gotTextAsset;
				this.temp_gotTextAsset = null;

				bool isError = false;
				
				switch(this.InstanceType){
				case EInstanceType.GAMEOBJECT:
					if(this.gotGameObject == null){
						isError = true; break;
					}
					if(string.IsNullOrEmpty(this.gotGameObject.name)){
						isError = true; break;
					}
					
					SpriteRenderer _SpriteRenderer = this.gotGameObject.GetComponent<SpriteRenderer>();
					if(_SpriteRenderer == null){
						isError = true; break;
					}
					
					if(_SpriteRenderer.sprite == null){
						isError = true; break;
					}
					break;
				case EInstanceType.TEXTASSET:
					break;
				}
			}

		}

		// Each path that does not end early reaches here and releases the lock so waiting
		// components can proceed.
		this.isLoading = false;
		m_LockList.Remove (LockKeyName);
	}

	private void OnDestroy()
	{
	}
}
