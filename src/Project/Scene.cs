/*
 * Root MonoBehaviour that holds static shared state. InitializeComponent fetches the Common and
 * Unity components, builds four screen-edge masks, and creates the game data and the scene
 * manager. Update then drives the manager every frame with TransitionTotalTime, so it relies on
 * InitializeComponent having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        private static Common Common;
        public static Unity Unity;
        private static CSprite m_TopMask = null;
        private static CSprite m_BottomMask = null;
        private static CSprite m_LeftMask = null;
        private static CSprite m_RightMask = null;

        private static GameData m_GameData = null;
        private static CGameSceneManager m_GameSceneManager = null;

        /// <summary>
        /// A public field, so it can be set in the Inspector; it is passed to the scene manager on
        /// every Update.
        /// </summary>
        public float TransitionTotalTime = 0.5f;

        /// <summary>
        /// The fields are static, so constructing any Scene clears the masks, the game data and the
        /// manager for all users.
        /// </summary>
        public Scene()
        {
            m_TopMask = null;
            m_BottomMask = null;
            m_LeftMask = null;
            m_RightMask = null;
            m_GameData = null;
            m_GameSceneManager = null;
        }

        public void Update()
        {
            m_GameSceneManager.Update(TransitionTotalTime);
        }

        public void InitializeComponent()
        {
            Common = this.GetComponent<Common>();
            Unity = this.GetComponent<Unity>();
            CreateMasks();

            m_GameData = new GameData();
            m_GameSceneManager = new CGameSceneManager(m_GameData, Common, Unity.S0000);
        }

        private void CreateMasks()
        {
            // Each mask sits one full screen plus 0.1 beyond its edge, at Z 11 on the mask canvas.
            // For example, the top mask is at y = -1080.1.
            CreateOutMask(ref m_TopMask, new Vector2(0, -(1080 + 0.1f)), 11, "TopMask");
            CreateOutMask(ref m_BottomMask, new Vector2(0, (1080 + 0.1f)), 11, "BottomMask");
            CreateOutMask(ref m_LeftMask, new Vector2(-(1920 + 0.1f), 0), 11, "LeftMask");
            CreateOutMask(ref m_RightMask, new Vector2(1920 + 0.1f, 0), 11, "RightMask");
        }

        private static void CreateOutMask(ref CSprite Mask, Vector2 Pos, int ZOrder, string Name)
        {
            // Any existing mask is disposed first, so calling CreateMasks again replaces the masks
            // rather than adding to them.
            if (Mask != null)
            {
                Mask.Dispose();
                Mask = null;
            }
            Mask = new CSprite
            (
                GameObject.Instantiate(Unity.DefaultSet.transform.Find("mask_tile").gameObject),
                Name,
                Unity.Scene.Canvas.Mask,
                Anchor.MiddleCenter,
                Pos,
                ZOrder
            );
            Mask.SetTile(new Vector2(1920, 1080));
        }

        private IEnumerator UnloadUnused()
        {
            yield return Resources.UnloadUnusedAssets();
            // 使われていないアセットを破棄した後一か所でも触れば削除しなかったアセットがはっきりする
            CSprite sp = new CSprite(m_GameSceneManager.GetGameObjectFactory().Create(EAssetGroup.S0000, "64Panel"), "dummy", Unity.Scene.Canvas.Layer1, Anchor.TopLeft, new Vector2(-1920, -1080), 0);
            yield return null;
            sp.Dispose();
        }
    } // class Scene
} // namespace Project
