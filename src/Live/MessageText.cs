/*
 * Shows paged text in a framed box with a typewriter effect while UpdateEvent is called every
 * frame: each page gains one character per DISPLAY_TIME. A tap during reveal shows the whole page;
 * a tap after full display turns the page or, on the last page, sets isEnd. SetTextList resets the
 * shared state, and NextPage advances it. CheckDisplay reads that state to pick the branch
 * UpdateEvent takes. A blinking ▼ marker is active only while the current page is fully shown.
 */
using UnityEngine;
using Project;

namespace Live
{
    /// <summary>
    /// メッセージテキスト
    /// </summary>
    public class MessageText : LiveUIBase
    {
        // 1文字ごとの表示時間
        private const float DISPLAY_TIME = 0.1f;

        // 背景
        private LiveGraphic m_messageFrame;
        private LiveText m_liveText;
        private LiveText m_endText;
        private string[] m_textList;

        // 現在の表示文字数及びページ
        private int m_textIndex;
        private int m_pageIndex;

        // 時間計測
        private float m_time;

        /// <summary>
        /// Stays true after NextPage fails on the last page, which keeps CheckDisplay from reading
        /// past the end of m_textList.
        /// </summary>
        private bool m_isAllDisp;
        public int NowPage { get { return m_pageIndex; } }
        public bool isAllDisp { get { return m_isAllDisp; } }

        private bool m_isEnd = false;
        public bool isEnd { get { return m_isEnd; } }

        private GameObject m_parent;
        public bool isActive { get { return m_parent.activeSelf; } }

        /// <summary>
        /// メッセージボックス作成
        /// </summary>
        /// <param name="text">表示テキスト</param>
        /// <param name="font">フォント</param>
        public static MessageText Create(string text, Font font)
        {
            MessageText messageText = new MessageText();
            string[] list = null;

            // Null or empty text gives a null list, which CheckDisplay treats as fully shown, so
            // the first tap sets isEnd.
            if (!string.IsNullOrEmpty(text))
            {
                list = new string[1];
                list[0] = text;
            }

            messageText.Init(list, font);
            return messageText;
        }

        /// <summary>
        /// メッセージボックス作成
        /// </summary>
        /// <param name="font">フォント</param>
        public static MessageText Create(Font font)
        {
            MessageText messageText = new MessageText();
            messageText.Init(null, font);
            return messageText;
        }

        /// <summary>
        /// ゲームオブジェクトの生成
        /// </summary>
        private void Init(string[] textList, Font font)
        {
            m_parent = GraphicsControl.CreateGroup(LiveCommon.grpSystem, GetType().Name);
            this.Add(m_parent);

            // This runs before m_liveText exists, so the null check there skips SetText; the text
            // object is then created empty.
            this.SetTextList(textList);

            // メッセージ枠
            m_messageFrame = LiveGraphic.Create("common_img_flame2_base", LiveSpriteShader.Type.UI);
            m_messageFrame.SetName("MessageFrame");
            m_messageFrame.SetParent(m_parent);
            m_messageFrame.SetSize(new Vector2(200f, 52f));
            m_messageFrame.Slice9(10, 0.8f);
            m_messageFrame.SetSize(new Vector2(4f + 0.5f, 3.7f));
            m_messageFrame.SetPos(new Vector3(-28.5f, -175f, -0.1f));

            // メッセージ文章
            m_liveText = LiveText.Create(string.Empty, font, 30);
            m_liveText.SetParent(m_parent);
            m_liveText.SetColor(Color.black);
            m_liveText.SetAlignment(TextAlignment.Left);
            m_liveText.SetAnchor(TextAnchor.UpperLeft);
            m_liveText.SetZ(-0.2f);
            this.Add(m_liveText);

            // 次ページがありますマーク
            m_endText = LiveText.Create("▼", font, 30);
            m_endText.SetName("BlinkText");
            m_endText.SetParent(m_parent);
            m_endText.SetColor(Color.black);
            m_endText.SetAlignment(TextAlignment.Left);
            m_endText.SetAnchor(TextAnchor.LowerRight);
            m_endText.SetPos(new Vector3(849.2f, -168.4f, -0.2f));
            m_endText.isBlink = true;
            m_endText.ActiveControl(false);
            this.Add(m_endText);
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void UpdateEvent(bool isTapped)
        {
            // 全表示時のみ矢印が点滅したりする
            m_endText.ActiveControl(m_isAllDisp);
            // The marker was just set from m_isAllDisp as it stood before this frame's checks, so
            // it appears one frame after a page finishes.
            m_endText.UpdateEvent();

            if (CheckDisplay())
            {
                // クリックされて表示し終わっていたら次ページへ
                m_isAllDisp = true;
                // When there is no next page, NextPage still moves m_pageIndex past the last page;
                // m_isAllDisp stays true, so later calls keep taking this branch.
                if (isTapped && !m_isEnd && !NextPage()) { m_isEnd = true; }
            }
            else if (isTapped)
            {
                // 表示が終わっていないときにクリックされていたら一括表示に切り替え
                m_isAllDisp = true;
                m_liveText.SetText(m_textList[m_pageIndex]);
            }
            else
            {
                // 時間経過で表示していないテキストの処理
                m_time += Time.deltaTime;
                // m_time is reset to 0 rather than reduced by DISPLAY_TIME, so at most one
                // character is added per call; a 5-character page needs at least 5 calls and about
                // 0.5 s.
                if (DISPLAY_TIME <= m_time)
                {
                    m_time = 0f;
                    m_textIndex++;
                }

                // m_textIndex cannot exceed the page length here, because once it equals the
                // length CheckDisplay returns true and this branch is no longer taken.
                m_liveText.SetText(m_textList[m_pageIndex].Substring(0, m_textIndex));
            }
        }

        /// <summary>
        /// 次のページへ
        /// </summary>
        /// <returns>次のページがある場合true</returns>
        public bool NextPage()
        {
            // Returns false once m_pageIndex passes the last page or there is no list, and in that
            // case m_isAllDisp and m_textIndex are left unchanged.
            m_pageIndex++;

            // 次のページがある場合
            if (m_textList != null && m_textList.Length > m_pageIndex)
            {
                m_isAllDisp = false;
                m_textIndex = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 文字がすべて表示されているかチェック
        /// </summary>
        private bool CheckDisplay()
        {
            // Order matters: the m_isAllDisp and null tests short-circuit before
            // m_textList[m_pageIndex] is read.
            return m_isAllDisp || m_liveText == null || m_textList == null || m_textList[m_pageIndex].Length <= m_textIndex;
        }

        /// <summary>
        /// 表示テキストを設定する
        /// </summary>
        /// <param name="textList">表示テキスト</param>
        public void SetTextList(string[] textList)
        {
            m_textList = textList;
            m_textIndex = 0;
            m_pageIndex = 0;
            m_isAllDisp = false;
            m_isEnd = false;

            if (m_liveText != null)
            {
                m_liveText.SetText(string.Empty);
            }
        }

        /// <summary>
        /// すべて表示させる
        /// </summary>
        public void AllDisplay()
        {
            // Does nothing if the page is already fully shown or there is no text, and unlike a
            // tap in UpdateEvent it never turns the page.
            if (!CheckDisplay())
            {
                m_isAllDisp = true;
                m_liveText.SetText(m_textList[m_pageIndex]);
            }
        }

        /// <summary>
        /// 座標設定
        /// </summary>
        /// <param name="pos">座標</param>
        public void SetPos(Vector3 pos)
        {
            m_parent.transform.localPosition = pos;
        }

        /// <summary>
        /// 描画のアクティブ設定
        /// </summary>
        /// <param name="isActive">アクティブの場合true</param>
        public override void ActiveControl(bool isActive)
        {
            // 表示が切れたタイミングでダメージとかが表示されるので息止め
            if (!isActive && m_endText != null)
            {
                m_endText.ActiveControl(isActive);
            }

            // Activating does not show the marker; the next UpdateEvent sets it from m_isAllDisp.
            m_parent.ActiveControl(isActive);
        }

    }
}
