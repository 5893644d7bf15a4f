/*
 * Static helpers for the live screen: building group objects, loading sprites and textures from
 * asset bundles, making a dimming cover and resampling textures. The live UI bundle is opened on
 * the first LoadLiveAsset call. Its GameObjects are cached in liveObjects and looked up by name
 * until DisposeLiveAsset drops the cache.
 */
using System;
using UnityEngine;
using Project;


namespace Live
{
	public class GraphicsControl
	{
		static GameObject[] liveObjects;

		public static GameObject CreateGroup(string name)
		{
			// The object initializer puts the new object's transform at the origin.
			return new GameObject(name) { transform = { localPosition = Vector3.zero }};
		}
		public static GameObject CreateGroup(GameObject grp, string name, float z = 0)
		{
			GameObject obj = CreateGroup(name);
			// Scale and position are set after parenting, so the child sits at its parent's origin
			// with unit scale, offset only in depth by z.
			obj.transform.SetParent(grp.transform);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(0, 0, z);
			return obj;
		}

		public static GameObject LoadLiveAsset(string name)
		{
			if (liveObjects == null)
			{
				// Unload(false) releases the bundle but keeps the assets already loaded, so the
				// cached objects stay usable.
				AssetBundle ab = AssetBundleLocalLoader.LoadAssetbundle("live", AssetPath.Type.UI, AssetPath.FileType.Asset);
				liveObjects = ab.LoadAllAssets<GameObject>();
				ab.Unload(false);
				ab = null;
			}
			foreach (GameObject obj in liveObjects)
			{
				// Linear search in which the first exact name match wins; null when none matches.
				if (obj.name.Equals(name))
				{
					return obj;
				}
			}
			return null;
		}
		
		public static void DisposeLiveAsset()
		{
			if (liveObjects != null)
			{
				for (int i = 0; i < liveObjects.Length; i++)
				{
					liveObjects[i] = null;
				}
				liveObjects = null;
			}
		}

		public static Texture2D LoadTexture(string assetName, string name, AssetPath.Type type = AssetPath.Type.Card)
		{
			AssetBundle ab = AssetBundleLocalLoader.LoadAssetbundle(assetName, type, AssetPath.FileType.Asset);
			GameObject buf = ab.LoadAsset<GameObject>(name);
			// The texture is read from the prefab's SpriteRenderer before the bundle is unloaded
			// with false, which keeps loaded assets.
			Texture2D ret = buf.SafeGetComponent<SpriteRenderer>().sprite.texture;

			buf = null;
			ab.Unload(false);
			ab = null;
			return ret;
		}
		
		public static Sprite GetSprite(CGameObjectFactory factory, EAssetGroup group, string name)
		{
			GameObject buf = factory.Create(group, name);
			Sprite ret = buf.SafeGetComponent<SpriteRenderer>().sprite;
			
			// The factory object exists only so its sprite can be read; it is disposed and the
			// sprite alone is returned.
			buf.Dispose();
			buf = null;
			return ret;
		}

		/// <summary>
		/// スプライト読み込み
		/// </summary>
		/// <returns>The sprite.</returns>
		/// <param name="assetName">Asset name.</param>
		/// <param name="name">Name.</param>
		/// <param name="type">Type.</param>
		public static Sprite LoadSprite(string assetName, string name, AssetPath.Type type = AssetPath.Type.Card)
		{
			return AssetBundleLocalLoader.LoadAssetbundleSprite( assetName, name, type );
		}
		
		/// <summary>
		/// Live系スプライト読み込み
		/// </summary>
		/// <returns>The sprite.</returns>
		/// <param name="name">Name.</param>
		public static Sprite LoadLiveSprite(string name)
		{
			GameObject go = LoadLiveAsset(name);
			// Reads the sprite straight from the cached prefab without creating an instance.
			Sprite ret = go.GetComponent<SpriteRenderer>().sprite;
			
			go = null;
			return ret;
		}


		/// <summary>
		/// Texture2D読み込みLive
		/// </summary>
		/// <returns>The sprite.</returns>
		/// <param name="name">Name.</param>
		public static Texture2D LoadLiveTexture(string name)
		{
			Sprite spr = LoadLiveSprite( name );
			Texture2D tex = spr.texture;

			return tex;
		}


		/// <summary>
		/// 暗くする四角形作る
		/// </summary>
		/// <returns>The gray layer.</returns>
		public static LiveGraphic CreateGrayLayer(LiveSpriteShader.Type type = LiveSpriteShader.Type.UI)
		{
			Color color = Color.black;
			// A 60% opaque black rectangle the size of the screen, placed at z -1.
			color.a = 0.6f;
			LiveGraphic graph = LiveGraphic.Create(color,LiveCommon.GetScreenSize(), type);
			graph.SetParent(LiveCommon.grpSystem);
			graph.SetName("GrayLayer");
			graph.SetZ(-1f);
			return graph;
		}

		/// <summary>
		/// テクスチャ縮小
		/// </summary>
		/// <returns>The texture.</returns>
		/// <param name="targetWidth">Target width.</param>
		/// <param name="targetHeight">Target height.</param>
		public static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
		{
			Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
			result.wrapMode = source.wrapMode;
			
			// GetPixels on the new texture only supplies a correctly sized array; every entry is
			// overwritten below.
			Color[] values = result.GetPixels();
			
			float texelWidth = 1.0f / targetWidth;
			float texelHeight = 1.0f / targetHeight;
			
			for(int i = 0; i < values.Length; ++i) {
				// For pixel i, x = i % width and y = i / width, and the source is sampled
				// bilinearly at (x/width, y/height). For a 4x2 target, i = 5 gives x 1, y 1, so uv
				// (0.25, 0.5).
				values[i] = source.GetPixelBilinear(texelWidth * (i % (int)targetWidth), texelHeight * Mathf.Floor((i / targetWidth)));
			}
			result.SetPixels(values);
			
			// Apply uploads the written pixels so the texture can be drawn.
			result.Apply();
			return result;
		}
	}
}
