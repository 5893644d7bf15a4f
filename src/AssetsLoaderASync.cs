using UnityEngine;
using System;

public class AssetsLoaderASync
{
	enum LoadState
	{
		ObfuscationAssetsLoad = 1,
		ObfuscationBinaryLoad,

		AssetsLoad,
		BinaryLoad,

		MemAssetsLoad,
		MemBinaryLoad,
	}
	/// <summary>
	/// Polling phases, which isDone advances in declared order; UnloadMemory is used only when an
	/// unload was requested in Init.
	/// </summary>
	enum PreState
	{
		UnloadMemory = 1,
		ASyncBusyWait,
		LoadStart,
		Load,
		Done,
	}

	/// <summary>
	/// True while this instance holds the shared lock, so that UnLock releases only a lock this
	/// instance took.
	/// </summary>
	bool SetAssetLoadingNow = false;

	PreState pre;
	LoadState state;

	AsyncOperation MemUnloadReq;
	BinaryLoaderASync ObfuscationBinaryLoadReq;
	AssetBundleCreateRequest assetReq;
	BinaryLoaderASync binaryReq;
	byte[] binarydata = null;
	protected string path;
	string m_error;
	/// <summary>
	/// Set once the result is ready; gates assetBundle, LoadAllAssets and isBusy.
	/// </summary>
	bool isLoadEnd = false;


	/// <summary>
	/// Sets no state, so pre and state stay at zero, which matches no case in isDone or LoadStart
	/// until Init is called.
	/// </summary>
	protected AssetsLoaderASync() {
	}
	public AssetsLoaderASync(string path, bool isAsset, bool isObfuscation, bool initAssetUnloadReq)
	{
		Init(path, isAsset, isObfuscation, initAssetUnloadReq);
	}

	/// <summary>
	/// Shared by all instances; true from a successful Lock until the owning instance's UnLock.
	/// </summary>
	static bool isAssetsLoaderASync_AssetLoadingNow = false;
	/// <summary>
	/// Fails at once, without waiting, while another instance holds the lock; isDone retries on its
	/// next read.
	/// </summary>
	public bool Lock() {
		if (isAssetsLoaderASync_AssetLoadingNow) {
			return false;
		}
		SetAssetLoadingNow = isAssetsLoaderASync_AssetLoadingNow = true;
		return true;
	}
	/// <summary>
	/// Returns false and leaves the shared flag untouched if this instance doesn't hold the lock,
	/// so repeated calls from isDone, error and Dispose can't release another instance's lock.
	/// </summary>
	public bool UnLock() {
		if (SetAssetLoadingNow == false) {
			return false;
		}
		SetAssetLoadingNow = isAssetsLoaderASync_AssetLoadingNow = false;
		return true;
	}
	public static AssetsLoaderASync LoadAssetbundle(string path, bool initAssetUnloadReq = false) {
		return new AssetsLoaderASync(path, true, false, initAssetUnloadReq);
	}
	protected void Init(string path, bool isAsset, bool isObfuscation, bool initAssetUnloadReq) {
		if (initAssetUnloadReq) {
			pre = PreState.UnloadMemory;
			MemUnloadReq = Resources.UnloadUnusedAssets();
		}
		else {
			pre = PreState.ASyncBusyWait;
		}
		this.path = path;
		if (isObfuscation) {
			if (isAsset) {
				state = LoadState.ObfuscationAssetsLoad;
			}
			else {
				state = LoadState.ObfuscationBinaryLoad;
			}
		}
		else {
			if (isAsset) {
				state = LoadState.AssetsLoad;
			}
			else {
				state = LoadState.BinaryLoad;
			}
		}
	}
	void LoadStart() {
		try {
			switch (state) {
			case LoadState.ObfuscationAssetsLoad:
			case LoadState.ObfuscationBinaryLoad:
				ObfuscationBinaryLoadReq = new BinaryLoaderASync(path);
				break;
			case LoadState.AssetsLoad:
				assetReq = AssetBundle.LoadFromFileAsync(path);
				break;
			case LoadState.BinaryLoad:
				binaryReq = new BinaryLoaderASync(path);
				break;
			case LoadState.MemAssetsLoad:
			case LoadState.MemBinaryLoad:
				break;
			}
		}
		catch {
			m_error = "Load Error";
		}
	}
	void ObfuscationMemLoadStart(byte[] memoryData) {
		Obfuscation.Decryption(memoryData, Obfuscation.defKey, 2016, 0x21);
		switch (state) {
		case LoadState.ObfuscationAssetsLoad:
			state = LoadState.MemAssetsLoad;
			assetReq = AssetBundle.LoadFromMemoryAsync(memoryData);
			break;
		case LoadState.ObfuscationBinaryLoad:
			state = LoadState.MemBinaryLoad;
			binarydata = memoryData;
			break;
		}
	}

	/// <summary>
	/// Advances at most one phase per read, so callers must keep reading until it returns true or
	/// isError is true. For a plain BinaryLoad with no unload: the first read takes the lock, the
	/// second starts the reader, and each later read pulls one chunk until the read that finishes
	/// returns true. An exception is stored in m_error and makes the read return false.
	/// </summary>
	public virtual bool isDone { get {
			try {
				switch (pre) {
				case PreState.UnloadMemory:
					// Clearing the finished operation lets the same read move on to the lock wait.
					if (MemUnloadReq != null && MemUnloadReq.isDone) {
						MemUnloadReq = null;
					}
					if (MemUnloadReq == null) {
						pre = PreState.ASyncBusyWait;
					}
					break;

				case PreState.ASyncBusyWait:
					// Another instance holds the lock, so stay in this phase and try again on the
					// next read.
					if (Lock() == false) {
						break;
					}
					pre = PreState.LoadStart;
					break;

				case PreState.LoadStart:
					LoadStart();
					pre = PreState.Load;
					break;

				case PreState.Load:
					switch (state)
					{
					case LoadState.ObfuscationAssetsLoad:
					case LoadState.ObfuscationBinaryLoad:
						if (ObfuscationBinaryLoadReq != null && ObfuscationBinaryLoadReq.isDone) {
							ObfuscationMemLoadStart(ObfuscationBinaryLoadReq.bytes);
							ObfuscationBinaryLoadReq = null;
						}
						break;
					case LoadState.AssetsLoad:
					case LoadState.MemAssetsLoad:
						// Shared by file and in-memory bundle loads, since both end up waiting on
						// assetReq.
						if (assetReq != null && assetReq.isDone) {
							pre = PreState.Done;
							isLoadEnd = true;
						}
						else {
							break;
						}
						break;
					case LoadState.BinaryLoad:
						// Reading binaryReq.isDone pulls the next chunk. On completion the bytes
						// move into binarydata and the state becomes MemBinaryLoad.
						if (binaryReq != null && binaryReq.isDone) {
							state = LoadState.MemBinaryLoad;
							binarydata = binaryReq.bytes;
							binaryReq = null;
							isLoadEnd = true;
							pre = PreState.Done;
						}
						else {
							break;
						}
						break;
					// The bytes are already in binarydata, so this finishes at once.
					case LoadState.MemBinaryLoad:
						isLoadEnd = true;
						pre = PreState.Done;
						break;
					}
					break;

				// The lock was released on the read that completed, so later reads only return
				// true.
				case PreState.Done:
					return true;
				}
				// Reached on the same read that finished loading; frees the shared lock so another
				// instance can start.
				if (isLoadEnd) {
					UnLock();
					return true;
				}
			}
			catch {
				m_error = "Load Error";
			}
			return false;
		}}

	/// <summary>
	/// True until the load finishes or reports an error. Reading isError goes through error, which
	/// can release the lock.
	/// </summary>
	public virtual bool isBusy() {
		if (isLoadEnd == false && isError == false) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Refuses to dispose while a load is still running.
	/// </summary>
	public virtual bool tryDispose() {
		if (isBusy()) {
			return false;
		}
		Dispose();
		return true;
	}
	/// <summary>
	/// Releases the lock if this instance holds it. Unloads the bundle with Unload(false), which
	/// keeps objects already loaded from it, then drops all request references.
	/// </summary>
	public virtual void Dispose() {
		UnLock();

		if (assetReq != null) {
			if (assetReq.assetBundle != null) {
				assetReq.assetBundle.Unload(false);
			}
			assetReq = null;
		}
		if (binaryReq != null) {
			binaryReq = null;
		}
		if (ObfuscationBinaryLoadReq != null) {
			ObfuscationBinaryLoadReq = null;
		}
		if (binarydata != null) {
			binarydata = null;
		}
		if (MemUnloadReq != null) {
			MemUnloadReq = null;
		}
	}

	public virtual bool isError { get {
			if (error == null) {
				return false;
			}
			return true;
		}}
	/// <summary>
	/// Checks the byte readers first, then m_error, and releases the lock whenever it reports an
	/// error. Once assetReq exists, null is returned before m_error is looked at.
	/// </summary>
	public virtual string error { get {
			if (ObfuscationBinaryLoadReq != null && string.IsNullOrEmpty(ObfuscationBinaryLoadReq.error) == false) {
				UnLock();
				return ObfuscationBinaryLoadReq.error;
			}
			if (binaryReq != null && string.IsNullOrEmpty(binaryReq.error) == false) {
				UnLock();
				return binaryReq.error;
			}
			if (assetReq != null) {
				return null;
			}
			if (m_error != null) {
				UnLock();
				return m_error;
			}
			return null;
		}}

	~AssetsLoaderASync() {
	}

	/// <summary>
	/// Null until a binary load finishes; it stays null for bundle loads.
	/// </summary>
	public byte[] bytes { get {
			if (binarydata != null) {
				return binarydata;
			}
			return null;
		}}

	/// <summary>
	/// Null before completion, even when assetReq already holds a bundle, and null for binary
	/// loads.
	/// </summary>
	public AssetBundle assetBundle { get {
		if (isLoadEnd == false) {
			return null;
		}
		if (assetReq != null) {
			return assetReq.assetBundle;
		}
		return null;
	} }
	public UnityEngine.Object[] LoadAllAssets() {
		if (isLoadEnd == false) {
			return null;
		}
		if (assetReq == null || assetReq.assetBundle == null) {
			return null;
		}
		return assetReq.assetBundle.LoadAllAssets();
	}
	UnityEngine.Object getAsset(string name) {
		if (assetBundle == null) {
			return null;
		}
		return assetBundle.LoadAsset(name);
	}
	public GameObject getPrefab(string name) {
		UnityEngine.Object obj = getAsset(name);
		if (obj == null) {
			return null;
		}
		return obj as GameObject;
	}
	public TextAsset getTextAssets(string name) {
		UnityEngine.Object obj = getAsset(name);
		if (obj == null) {
			return null;
		}
		return obj as TextAsset;
	}
	/// <summary>
	/// Finds a child by name under the root of the named prefab and returns a new instance of only
	/// that child; the prefab itself is not instantiated.
	/// </summary>
	public GameObject getSprite2DFromPrefab(string PrefabName, string name) {
		GameObject go = getPrefab(PrefabName);
		if (go == null) {
			return null;
		}
		if (go.transform == null) {
			return null;
		}
		Transform tr = go.transform.Find(name);
		if (tr == null) {
			return null;
		}
		return GameObject.Instantiate(tr.gameObject);
	}
}
