/*
 * A scene component that holds inspector-assigned references (scene root, fonts, asset-group
 * containers) and publishes the scene's canvas layers as static fields. InitializeComponent must
 * run before any code reads Scene.Root or Scene.Canvas, since RootDefinition is what fills them.
 * GetAssetObject maps three asset groups to their containers and returns null for any other group.
 */
using UnityEngine;

namespace Project
{
    public class Unity : MonoBehaviour
    {
        /// <summary>
        /// シーンのルート
        /// </summary>
        public GameObject SceneRoot;

        /// <summary>
        /// フォント
        /// </summary>
        public Font FontRegular;
        public Font FontBold;

        /// <summary>
        /// Defaultディレクトリに置かれるリソースの集合
        /// </summary>
        public GameObject DefaultSet;

		/// <summary>
		/// s0000ディレクトリに置かれるリソースの集合
		/// </summary>
		public GameObject S0000;

		/// <summary>
		/// s1000ディレクトリに置かれるリソースの集合
		/// </summary>
		public GameObject S1000;
		
		public void Start()
        {
            Screen.fullScreen = true;

            // The analytics component is added while its object is inactive, so its application
            // ids are set before its Awake and OnEnable run on activation.
            GameObject gameObj = new GameObject("MetapsAnalytics");
            gameObj.SetActive(false);
            MetapsAnalyticsScript metaps = gameObj.AddComponent<MetapsAnalyticsScript>();
            metaps.iosApplicationId = "YOUR_IOS_APPLICATION_ID";
            metaps.androidApplicationId = "YOUR_ANDROID_APPLICATION_ID";
            gameObj.SetActive(true);

            // Warms up the loaded shaders at start so their first use later does not stall a
            // frame.
            Shader.WarmupAllShaders();
        }

        public void InitializeComponent()
        {
            Project.Unity.Scene.RootDefinition(SceneRoot);
        }

        /// <summary>
        /// アセットグループに対応するリソースの集合を取得
        /// </summary>
        /// <param name="AssetGroup"></param>
        /// <returns></returns>
        public GameObject GetAssetObject(EAssetGroup AssetGroup)
        {
            switch (AssetGroup)
            {
			case EAssetGroup.DefaultSet:	return DefaultSet;
			case EAssetGroup.S0000:			return S0000;
			case EAssetGroup.S1000:			return S1000;
			}
            
            return null;
        }

        public static class Scene
        {
            static public GameObject Root;
            static public GameObject Cache;

            static public void RootDefinition(GameObject SceneRoot)
            {
                Root = SceneRoot;

                // This is an absolute path, so only a root-level object named Cache is found; Find
                // returns null when none exists.
                Cache = GameObject.Find("/Cache");

                // Each lookup expects the named child to exist, and a missing one makes the
                // following .gameObject access throw. Layer1C is looked up under Layer1, not under
                // the canvas root.
                Canvas.Root = Root.transform.Find("Canvas").gameObject;
                Canvas.Layer1 = Canvas.Root.transform.Find("Layer1").gameObject;
                Canvas.Layer1C = Canvas.Layer1.transform.Find("Camera").gameObject;
                Canvas.Overlay = Canvas.Root.transform.Find("Overlay").gameObject;
                Canvas.Mask = Canvas.Root.transform.Find("Mask").gameObject;
            }

            static public class Canvas
            {

                /// <summary>
                /// Canvasです。
                /// </summary>
                static public GameObject Root;
                static public GameObject Layer1;
                static public GameObject Layer1C;
                static public GameObject Overlay;
                static public GameObject Mask;
            }
        }
    }
}
