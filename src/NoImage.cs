/*
 * Supplies a placeholder sprite or prefab from Resources when a requested image is missing. It
 * logs an error naming the missing item and keeps the loaded placeholder in static fields.
 */
using UnityEngine;

public class NoImage {
	public NoImage() {
		
	}
	static GameObject prefab;

	static Sprite sprite = null;

	/**
	 * 画像を問い合わせた際になかった場合に復帰するスプライト
	 */
	static public Sprite getSprite(string NotSpriteName) {
		Debug.LogError(NotSpriteName + "が見つかりません。 かわりに NoImage を返します");
		try {
			if (sprite == null) {
				// Loaded once. If the resource is absent or not a Sprite, null is returned and the
				// load is tried again on the next call.
				Object obj = Resources.Load("NoImage/NoImageSprite");
				sprite = obj as Sprite;
			}
			return sprite;
		}
		catch {
			Debug.LogError("NoImage のスプライトがありません");
			return null;
		}
	}


	static public GameObject getPrefabSpriteType(string NotSpriteName, bool isInstantiate = false) 
	{
		Debug.LogError(NotSpriteName + "が見つかりません。 かわりに NoImage を返します");
		try {
			if (prefab == null)
			{
				Object obj = Resources.Load("NoImage/NoImagePrefab");
				prefab = obj as GameObject;
			}
			// A missing or wrongly typed resource is turned into an exception, so the catch logs
			// it and returns null.
			if (prefab == null) {
				throw new System.Exception("not prefab");
			}

			// With isInstantiate the result is a new copy; otherwise the cached prefab asset
			// itself is returned.
			if(isInstantiate) {
				return GameObject.Instantiate(prefab);
			}

			return prefab;
		}
		catch {
			Debug.LogError("NoImage の prefab がありません");
			return null;
		}
	}
}
