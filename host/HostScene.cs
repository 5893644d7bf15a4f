// The scene Unity would load for the game, built in code: the objects and inspector values the scripts look up.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class HostScene
    {
        // Names the scripts ask of each asset set (GameObjectFactory.Create, Transform.Find); each is a blank
        // placeholder: a SpriteRenderer with a blank 64x64 sprite unless listed in the special cases below.
        static readonly string[] DefaultSetNames =
        {
            "mask_tile", "home_btn_cache", "home_btn_support", "home_btn_data", "home_btn_touch", "home_logo_criware",
            "home_logo_welmeno", "home_img_popup_base", "common_img_popup_base", "common_img_input_textbox",
            "common_btn_ok", "common_btn_cancel", "common_btn_close", "common_btn_empty_on", "common_btn_inheriting",
            "common_icon_editpen", "loading_pastel", "loading_normal", "loading_txt_s",
        };
        static readonly string[] S0000Names =
        {
            "64Panel", "Text", "RegularText", "HighScoreParticle", "common_btn_ok", "common_btn_cancel",
            "common_btn_decision", "common_btn_reset", "common_icon_alert", "common_icon_editpen",
            "common_img_flame2_base", "common_img_title_base", "event_btn_shuffle", "event_btn_start", "event_txt_pt",
            "loginbonus_img_messagebase", "ms_img_myrank_rim", "ms_img_rank1", "ms_img_rank2", "ms_img_rank3",
            "presentbox_hr", "shop_arrow_orange", "userinfo_txt_record", "shop_btn_back", "shop_btn_live", "shop_btn_no",
            "shop_btn_yes",
        };
        static readonly string[] S1000Names =
        {
            "title", "common_btn_ok", "common_btn_cancel", "common_btn_close", "common_icon_friend", "common_img_flame",
            "common_img_flame2_base", "common_img_popup2_base", "event_base", "event_btn_live", "event_btn_myranking_off",
            "event_btn_myranking_on", "event_btn_return_s", "event_btn_rule", "event_btn_storylist",
            "event_btn_topranking_off", "event_btn_topranking_on", "event_group_titbase", "event_groupinfo_focus",
            "event_img_group_garnet", "event_img_group_memoria", "event_img_group_natulike", "event_tit_eventranking",
            "event_tit_groupinfo", "event_titbase", "loginbonus_img_get", "loginbonus_img_h1", "ms_btn_reward",
            "ms_img_bubble", "ms_img_rank_a", "ms_img_rank_b", "ms_img_rank_c", "ms_img_rank_s", "presentbox_hr",
            "shop_btn_buy", "sm_btn_livestart",
        };

        public static Camera Camera { get; private set; }
        public static GameObject Canvas { get; private set; }    // SceneRoot/Canvas: Layer1, Overlay, Mask, drawn in that order
        public static GameObject LoadingCanvas { get; private set; }   // the screen-space canvas of LoadingMask (pixels), drawn last

        // Sets the folders, then builds the scene. dataDir holds persistent/ and cache/, so a run can go on
        // with the data of an earlier one.
        public static void Build(string dataDir)
        {
            dataDir = Path.GetFullPath(dataDir);
            Application.persistentDataPath = Path.Combine(dataDir, "persistent");
            Application.temporaryCachePath = Path.Combine(dataDir, "cache");
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");

            // SceneRoot/Canvas/{Layer1/Camera, Overlay, Mask}. The scripts place sprites in world units of 100
            // pixels (Common.TransScreenPosToViewPos) and size them in pixels, so the canvas scales by 0.01; the
            // orthographic camera at the origin (size 5.4, set by Common) sees 1920x1080 pixels.
            var sceneRoot = new GameObject("SceneRoot");
            var canvas = Canvas = Child(sceneRoot, "Canvas");
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            var layer1 = Child(canvas, "Layer1");
            var cameraObject = Child(layer1, "Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
            Camera = cameraObject.AddComponent<Camera>();
            Camera.orthographic = true;
            Camera.orthographicSize = 5.4f;
            Child(canvas, "Overlay");
            Child(canvas, "Mask");

            new GameObject("Pool");
            new GameObject("Cache");
            new GameObject("Garbage");

            // LoadingMask: a screen-space overlay canvas (its world units are pixels, origin bottom left).
            LoadingCanvas = new GameObject("LoadingMask", typeof(RectTransform));
            LoadingCanvas.SetActive(false);
            LoadingCanvas.transform.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            ((RectTransform)LoadingCanvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            LoadingCanvas.AddComponent<Canvas>();
            LoadingCanvas.AddComponent<LoadingMask>().SpriteLoading = Placeholders.Sprite("common_loading");
            LoadingCanvas.SetActive(true);

            // GameManager: its components get their inspector values before Awake, as a loaded scene's do.
            var manager = new GameObject("GameManager");
            manager.SetActive(false);
            manager.AddComponent<Project.Main>();
            var unity = manager.AddComponent<Project.Unity>();
            unity.SceneRoot = sceneRoot;
            unity.FontRegular = new Font("FontRegular");
            unity.FontBold = new Font("FontBold");
            unity.DefaultSet = AssetSet("DefaultSet", DefaultSetNames, unity.FontRegular);
            unity.S0000 = AssetSet("S0000", S0000Names, unity.FontRegular);
            unity.S1000 = AssetSet("S1000", S1000Names, unity.FontRegular);
            var common = manager.AddComponent<Project.Common>();
            common.ReleaseMode = false;
            common.AssetBundlePath = "http://127.0.0.1/APP-0001/AssetBundle";
            manager.AddComponent<Project.Scene>();
            manager.AddComponent<CriAtom>();
            manager.SetActive(true);
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // A prefab holding one child per name (out of the scene: no messages, not found, not shown).
        static GameObject AssetSet(string setName, string[] names, Font font)
        {
            var set = new GameObject(setName);
            EngineLoop.MakeAsset(set);
            foreach (var name in names)
            {
                bool text = name == "Text" || name == "RegularText";
                var go = new GameObject(name, text ? new[] { typeof(RectTransform) } : null);
                go.transform.SetParent(set.transform, false);
                if (text) go.AddComponent<Text>().font = font;
                else if (name == "HighScoreParticle") go.AddComponent<ParticleSystem>();
                else go.AddComponent<SpriteRenderer>().sprite = Placeholders.Sprite(name);
            }
            return set;
        }
    }
}
