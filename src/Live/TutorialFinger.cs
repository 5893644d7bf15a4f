/*
 * Calls UpdateEvent once per frame on the LiveSprite attached to the same GameObject, which Start
 * looks up before the first Update.
 */
using UnityEngine;

namespace Live
{
    public class TutorialFinger : MonoBehaviour
    {
        // ライブスプライト
        private LiveSprite m_liveSprite;

        // 開始
        private void Start()
        {
            // オブジェクトを取得
            m_liveSprite = GetComponent<LiveSprite>();
        }

        // 更新
        private void Update()
        {
            m_liveSprite.UpdateEvent();

        }

    }
}
