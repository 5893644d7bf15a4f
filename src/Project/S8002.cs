using UnityEngine;

namespace Project
{
    public partial class Scene : MonoBehaviour
    {
        // Scene.S8002
        //   イベント チーム選択 (the rest of the class is in Scene_S8002_S8003_S9011_S9015_S9030.cs)
        public partial class S8002 : CGameScene
        {
            GameStatus.BaseEventList.BaseEvent m_Event = null;
            CEventGroupSelectView m_GroupSelectView = null;

            /// <summary>
            /// Like S8003, this scene is given no load status; OK goes on to S8001, which loads
            /// the event.
            /// </summary>
            public S8002(CGameSceneManager GameSceneManager, GameStatus.BaseEventList.BaseEvent ev) : base(GameSceneManager, null, null)
            {
                m_Event = ev;
                m_GroupSelectView = null;

                SetRightOffsetPos(new Vector2(GetViewSize().x, 0));
                m_GameSceneManager.GetHomeUISet().SetNextUseStatusWindow();
                m_GameSceneManager.GetHomeUISet().SetNextUseTitleBar();
            }

            public override void onActiveControl(bool InputActive)
            {
                if( m_GroupSelectView != null )
                {
                    m_GroupSelectView.ActiveControl(m_Active);
                }
            }
        }
    }
}
