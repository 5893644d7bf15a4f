using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class AssetBundleLocalLoader : AssetsLoaderASync
{
	public class Cache
	{
		public string path;
		public AssetPath.Type pathtype;
		public AssetBundleLocalLoader loader;
		public int refcount;

		public Cache(AssetBundleLocalLoader loader, string path, AssetPath.Type type)
		{
			this.path = path;
			this.pathtype = type;
			this.loader = loader;

			// The request that creates the entry counts as its first reference.
			refcount = 1;
		}
	}
	static List<Cache> cache = new List<Cache>();
	static void addCache(Cache c) { cache.Add(c); }
	static void delCache(Cache c) { cache.Remove(c); }
	/// <summary>
	/// A linear search. With inc true, a hit also counts as a new reference, which is how
	/// LoadAssetbundleASync uses it.
	/// </summary>
	static Cache getCache(string path, AssetPath.Type type, bool inc = true)
	{
		foreach(var c in cache)
		{
			if(c.path == path && c.pathtype == type) {
				if(inc) c.refcount++;
				return c;
			}
		}
		return null;
	}
	/// <summary>
	/// Decrements by default, so Dispose finds its entry and releases one reference in the same
	/// call.
	/// </summary>
	public Cache getCache(AssetBundleLocalLoader loader, bool dec = true)
	{
		foreach(var c in cache)
		{
			if(c.loader == loader) {
				if(dec) c.refcount--;
				return c;
			}
		}
		return null;
	}

	//------------------------------------------ LOADER--------------------------------------------

	//ローカルのバンドルファイルを読み込みして、ロードしたバンドルを返します。
	public static AssetBundle LoadAssetbundle(string path, AssetPath.Type type, AssetPath.FileType fileType = AssetPath.FileType.Asset)
	{
		path = AssetPath.getAbsolutePath(path, type, fileType);

		var ext = System.IO.Path.GetExtension(path).ToLower();
		bool obfuscation = false;

		//伝統内で、Androidは拡張子を小文字にしなければならない。
		if(ext == ".unity3d")
		{
			// Only the file name is lowercased; the folder part keeps its case.
			var folder = System.IO.Path.GetDirectoryName(path);
			var file = System.IO.Path.GetFileName(path);
			file = file.ToLower();
			path = folder+"/"+file;
		}
		//難読化されているファイルか調べる
		if(obfuscation == false) {
			if(fileType == AssetPath.FileType.AssetObfuscation) {
				obfuscation = true;
			}
		}
		if(obfuscation == false) {
			// ext was lowercased above, so an upper-case ".IC..." extension counts too.
			if(ext.StartsWith(".ic")) {
				obfuscation = true;
			}
		}

		if(obfuscation)
		{
			var data = System.IO.File.ReadAllBytes(path);
			if(data == null) return null;

			//解読。復号化する。
			if(obfuscation) {
				Obfuscation.Decryption(data, Obfuscation.defKey, 2016, 33);
			}

			return AssetBundle.LoadFromMemory(data);
		}
		return AssetBundle.LoadFromFile(path);
	}

	//ASSETBUNDLEをローカルからインスタンスわして、Prefab名からSpriteRendererオブジェクトをもつGameObjectを返します。
	public static GameObject LoadAssetbundleSpritePrefab(string path, string prefabname, AssetPath.Type type, bool isInstantiate = false)
	{
		AssetBundle assetbundle = null;
		do
		{
			assetbundle = LoadAssetbundle(path, type);
			if (assetbundle == null) break;

			//プレファブを読み込み
			GameObject pfb = assetbundle.LoadAsset<GameObject>(prefabname);
			if(pfb == null) break;

			if(isInstantiate)
			{
				pfb = UnityEngine.GameObject.Instantiate(pfb) as GameObject;
			}

			if(pfb == null) break;

			// Unload(false) frees the bundle but keeps the assets already loaded from it, so the
			// returned prefab or instance stays usable.
			if(assetbundle != null) assetbundle.Unload(false); //偽パラで開放。ピコ起きるかと思ったけどそんなことはない。

			return pfb;

		} while(false);

		if(assetbundle != null) assetbundle.Unload(false); //偽パラで開放。ピコ起きるかと思ったけどそんなことはない。
		return NoImage.getPrefabSpriteType(path+"/"+prefabname, isInstantiate);
	}

	public static Sprite LoadAssetbundleSprite(string path, string prefabname, AssetPath.Type type)
	{
		AssetBundle assetbundle = null;
		do
		{
			assetbundle = LoadAssetbundle(path, type);
			if (assetbundle == null) break;

			//プレファブを読み込み
			GameObject pfb = assetbundle.LoadAsset<GameObject>(prefabname);
			if(pfb == null) break;

			var spriteRenderer = pfb.GetComponent<SpriteRenderer>();
			if(spriteRenderer == null) break;
			if(spriteRenderer.sprite == null) break;
			var sprite = spriteRenderer.sprite;

			if(assetbundle != null) assetbundle.Unload(false);
			return sprite;

		} while(false);

		if(assetbundle != null) assetbundle.Unload(false);
		return NoImage.getSprite(path+"/"+prefabname);
	}

	//ローカルにあるアセットバンドルをASYNCで取得する
	public static AssetBundleLocalLoader LoadAssetbundleASync(string path, AssetPath.Type type, AssetPath.FileType fileType = AssetPath.FileType.Asset)
	{
		// The cache key is the path as given, before getAbsolutePath, and fileType is not part of
		// the key.
		var c = getCache(path, type, true);
		if(c != null)
		{
			return c.loader;
		}
		// The entry is added before Init, so a second request for the same path during the load
		// gets this same loader.
		addCache(c = new Cache(new AssetBundleLocalLoader(), path, type));
		path = AssetPath.getAbsolutePath(path, type, fileType);

		//アセットバンドルの場合は、.unity3dにして、小文字にしないとロードできない
		var ext = System.IO.Path.GetExtension(path).ToLower();
		bool obfuscation = false;

		//伝統内で、Androidは拡張子を小文字にしなければならない。
		if(ext == ".unity3d")
		{
			var folder = System.IO.Path.GetDirectoryName(path);
			var file = System.IO.Path.GetFileName(path);
			file = file.ToLower();
			path = folder+"/"+file;
		}
		//難読化されているファイルか調べる
		if(obfuscation == false) {
			if(fileType == AssetPath.FileType.AssetObfuscation) {
				obfuscation = true;
			}
		}
		if(obfuscation == false) {
			if(ext.StartsWith(".ic")) {
				obfuscation = true;
			}
		}

		c.loader.Init(path, true, obfuscation, false);
		return c.loader;
	}

	public override void Dispose()
	{
		var c = this.getCache(this);
		if(c == null)
		{
			Debug.LogError("キャッシュされていないものを解放しようとしています。\n（解放しすぎている可能性があります）\npath = " + path);
			return;
		}
		// Earlier Dispose calls only lowered the count. The one that reaches zero disposes the
		// base loader and removes the entry.
		if (c.refcount <= 0)
		{
			base.Dispose();
			delCache(c);
		}
	}

	public override bool tryDispose()
	{
		return base.tryDispose();
	}
}
