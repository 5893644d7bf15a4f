/*
 * Builds one tap button per rhythm line in a static array, each a TapBtn component added to a
 * LiveSprite's GameObject. Each button tracks its touch phase, main or support status, bonds
 * points and a status-up icon. Create or CreateAdjustment fills the array once, and later calls
 * return that same array until Dispose clears it. Each frame, UpdateTouch advances the touch phase
 * from TouchControl and clears isTapBtn and isNextShow. Those flags must therefore be set and
 * read, for example by ShowSub, between two UpdateTouch calls.
 */
using UnityEngine;
using Live;
using Project;

namespace Live
{
    /// <summary>
    /// タップするボタン
    /// </summary>
    public class TapBtn : MonoBehaviour
    {
        /// <summary>
        /// タップ有効範囲
        /// </summary>
        private const float tapradius = 100f;

        // 透明時のAlpha
        private const float SUPPORT_ALPHA = 0f;

        /// <summary>
        /// オブジェクトのサイズ
        /// </summary>
        public static readonly Vector2 Size = new Vector2(160f, 160f);

        /// <summary>
        /// Values above 100 are clamped to 100, while lower values, including negatives, are kept.
        /// Every set refreshes the icon to alpha 1, which shows it only when status-up is set or
        /// the points are exactly 100.
        /// </summary>
        public int BondsPoint
        {
            get { return m_bondsPoint; }
            set
            {
                m_bondsPoint = value;
                if (100 < m_bondsPoint)
                {
                    m_bondsPoint = 100;
                }
                SetStatusIconAlpha(1f);
            }
        }

        /// <summary>
        /// Only Create sets this, to the button's own sprite; buttons from CreateAdjustment leave
        /// it null.
        /// </summary>
        public Sprite iconSprite { get; private set; }

        /// <summary>
        /// 何番目のボタンか
        /// </summary>
        public int line;

        /// <summary>
        /// 有効かどうか
        /// </summary>
        public bool isEnable;
        
        /// <summary>
        /// タッチの状態
        /// </summary>
        public TouchPhaseEx touchPhase = TouchPhaseEx.None;

        /// <summary>
        /// メンバーカードデータ
        /// </summary>
        public GameStatus.UserCard UserCardData
        {
            get { return m_userCardData; }
            private set { m_userCardData = value; }
        }

        /// <summary>
        /// タップボタンの開始位置
        /// </summary>
        public Vector3 StartPos { get; private set; }

        /// <summary>
        /// 描画奥行
        /// </summary>
        public float Distance { get; private set; }

        // メインのメンバーか
        private bool m_isMainMember;

        // 信頼度ポイント
        private int m_bondsPoint;

        // ユーザーカードデータ
        private GameStatus.UserCard m_userCardData;

        // オブジェクト
        private LiveSprite m_object;

        // ステータスUpアイコン
        private LiveSprite m_statusUpIcon;

        // ステータスをUPするものか
        private bool m_isStatusUp;

        // 処理フラグ
        private bool m_isTapBtn;
        private bool m_isNextShow;

        // ボタン一覧
        private static TapBtn[] btns;

        // 判定する
        public bool isTapBtn
        {
            get { return m_isTapBtn; }
            set { m_isTapBtn = value; }
        }

        // 次に表示する
        public bool isNextShow
        {
            get { return m_isNextShow; }
            set { m_isNextShow = value; }
        }

         /// <summary>
        /// アジャしの生成
        /// </summary>
        public static TapBtn[] CreateAdjustment(Sprite sp)
        {
            // If buttons already exist from either factory, the existing array is returned and sp
            // is ignored.
            if (btns != null)
            {
                return btns;
            }

            // ライブのライン数分
            btns = new TapBtn[RhythmData.lineNums];

            // Every adjustment button is placed at TapPos[0] and marked as a main member, with no
            // status icon or card data; line keeps its default of 0.
            for (int line = 0; line < btns.Length; line++)
            {
                // インスタンス化
                LiveSprite liveGraphic = LiveSprite.Create(sp, LiveSpriteShader.Type.TapBtn);
                liveGraphic.SetName("TapBtn");
                liveGraphic.SetSize(Size);
                liveGraphic.SetParent(LiveCommon.grpTap);

                // 本体につける
                btns[line] = liveGraphic.AddComponent<TapBtn>();
                btns[line].InitAdjustment(liveGraphic);
                btns[line].m_isMainMember = true;
            }

            return btns;
        }

        /// <summary>
        /// 本生成にコンポーネントを返す
        /// </summary>
        public static TapBtn[] Create(Sprite[] sprites, GameStatus.UserCard[] userCardData)
        {
            // The same caching rule applies: an existing array is returned, and the new sprites
            // and card data are ignored.
            if (btns != null)
            {
                return btns;
            }

            // ライブのライン数分
            btns = new TapBtn[RhythmData.lineNums];
            // isOldMain and startIndex are carried across the loop by ref so Init can group
            // consecutive lines; sprites and userCardData need at least lineNums entries.
            bool isOldMain = false;
            int startIndex = 0;

            for (int line = 0; line < btns.Length; line++)
            {
                // インスタンス化
                LiveSprite liveGraphic = LiveSprite.Create(sprites[line], LiveSpriteShader.Type.TapBtn);
                liveGraphic.SetName("TapBtn");
                liveGraphic.SetSize(Size);
                liveGraphic.SetParent(LiveCommon.grpTap);

                // 本体にコンポーネント追加
                btns[line] = liveGraphic.AddComponent<TapBtn>();
                btns[line].Init(line, userCardData[line], liveGraphic, ref isOldMain, ref startIndex);
                btns[line].iconSprite = sprites[line];
            }

            return btns;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="sp">本体のスプライト</param>
        private void InitAdjustment(LiveSprite sp)
        {
            m_object = sp;
            m_object.SetPos(LiveCommon.TapPos[0]);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="line">何番目のライン?</param>
        /// <param name="startIndex">開始位置の番号</param>
        public void Init(int line, GameStatus.UserCard userCardData, LiveSprite liveGraphic, ref bool isOldMain, ref int startIndex)
        {
            // 本体保存
            this.line = line;
            m_object = liveGraphic;
            m_userCardData = userCardData;
            m_object.SetPos(LiveCommon.TapPos[line]);
            // Buttons start disabled.
            SetEnable(false);

            // メインのメンバーか
            int memberDiff = LiveCommon.GetMemberDiff();
            // Main members are the three consecutive lines starting at memberDiff; every other
            // line is a support button and is made fully transparent.
            m_isMainMember = (line == memberDiff || line == memberDiff + 1 || line == memberDiff + 2);
            if (!m_isMainMember)
            {
                m_object.SetAlpha(SUPPORT_ALPHA);
            }

            if (m_isMainMember != isOldMain)
            {
                isOldMain = m_isMainMember;
                startIndex++;
            }
            StartPos = LiveCommon.m_startPos[startIndex];            
            Distance = Vector3.Distance(this.StartPos, m_object.GetPos());

            // ステータスUpアイコン
            m_statusUpIcon = LiveSprite.Create("main_icon_status_up", LiveSpriteShader.Type.UI);
            m_statusUpIcon.SetParent(LiveCommon.grpTap);
            m_statusUpIcon.SetName("StatusUpIcon");
            // Lines the icon's top-left corner up with the button's top-left corner and then
            // shifts it by (114, -84); the icon starts transparent until SetStatusIconAlpha shows
            // it.
            Vector3 statusUpParentPos = LiveCommon.TapPos[line] + new Vector3(liveGraphic.GetWidth() / -2f, liveGraphic.GetHeight() / 2f)
                                   + new Vector3(m_statusUpIcon.GetWidth() / 2f, m_statusUpIcon.GetHeight() / -2f);
            m_statusUpIcon.SetPos(statusUpParentPos + new Vector3(114f, -84f));
            m_statusUpIcon.SetAlpha(0f);

            // チュートリアルならステータスアップは去る
            if(LiveCommon.livePlayMode == PlayMode.Tutorial)
            {
                m_statusUpIcon.ActiveControl(false);
            }
        }

        /// <summary>
        /// 使用するかどうか設定
        /// </summary>
        /// <param name="enable">使用する場合true</param>
        public void SetEnable(bool enable)
        {
            isEnable = enable;
        }

        /// <summary>
        /// タップされたか判定
        /// </summary>
        /// <param name="p1">座標1</param>
        /// <param name="p2">座標2</param>
        /// <param name="radius">範囲</param>
        /// <returns>タップ範囲内ならtrue</returns>
        public bool IsHit(Vector2 p1, Vector2 p2, float radius)
        {
            // This is a box test, not a circle: the x gap must be under radius and the y gap under
            // five times radius, both strictly. With tapradius 100, a touch 99 px to the right and
            // 400 px below still hits.
            if (Mathf.Abs(p1.x - p2.x) < radius && Mathf.Abs(p1.y - p2.y) < (radius * 5))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// タッチイベントの更新
        /// </summary>
        public void UpdateTouch()
        {
            // Only the x and y of the button position are compared with touch positions.
            Vector2 p = (Vector2)m_object.GetPos();

            // タッチしているかチェック
            bool isHit = false;

            // 前回の入力が開始の場合は、持続へ移行
            switch (touchPhase)
            {
                // A Began phase lasts one call and then becomes Stationary; Ended lasts one call
                // and then becomes None.
                case TouchPhaseEx.Began:
                    touchPhase = TouchPhaseEx.Stationary;
                    break;

                case TouchPhaseEx.Ended:
                    touchPhase = TouchPhaseEx.None;
                    break;
            }

            // タッチ数分取る
            for (int touchIndex = 0, max = TouchControl.Count(); touchIndex < max; touchIndex++)
            {
                TouchData touch = TouchControl.get(touchIndex);
                // Only the first touch inside the box counts, because the loop breaks. A touch
                // there starts Began only when the button is idle, so a held touch does not
                // restart Began.
                if (IsHit(touch.position, p, tapradius))
                {
                    switch (touchPhase)
                    {
                        case TouchPhaseEx.None:
                        case TouchPhaseEx.Ended:
                            if (touch.phase == TouchPhaseEx.Began)
                            {
                                touchPhase = TouchPhaseEx.Began;
                            }
                            break;
                    }
                    isHit = true;
                    break;
                }
            }

            // ヒットしなかった場合は終了
            if (!isHit)
            {
                // Losing contact turns Moved or Stationary into Ended; a Began from the previous
                // call has already become Stationary above, so it ends as well.
                switch (touchPhase)
                {
                    case TouchPhaseEx.Moved:
                    case TouchPhaseEx.Stationary:
                        touchPhase = TouchPhaseEx.Ended;
                        break;
                }
            }

            // Both flags are cleared on every call, so they last only until the next UpdateTouch.
            m_isTapBtn = false;
            m_isNextShow = false;
        }

        

        /// <summary>
        /// メインでない場合、次のノートが出現する場合は表示し、表示が設定されている場合非表示にする
        /// </summary>
        public void ShowSub()
        {
            // メインのメンバーなら何も処理しなくて良し
            if (m_isMainMember)
            {
                return;
            }

            // 表示判定
            float alpha = m_isNextShow ? 1f : SUPPORT_ALPHA;
            // Support buttons are opaque only while isNextShow is set; the icon receives the same
            // alpha, subject to its own rule.
            m_object.SetAlpha(alpha);
            SetStatusIconAlpha(alpha);
        }

        /// <summary>
        /// メインのメンバーか設定
        /// </summary>
        public bool isMainMember
        {
            get { return m_isMainMember; }
        }

        /// <summary>
        /// 指定された座標がオブジェクトの範囲内にあるかどうか調べる
        /// </summary>
        /// <param name="pos">判定したい座標</param>
        /// <returns>範囲内にあればtrue</returns>
        public bool IsRange(Vector2 pos)
        {
            // rect.x and rect.y are treated as the center. The range is half-open: a point on the
            // lower x or y edge counts, and one on the upper edge does not.
            Rect rect = m_object.GetRect();
            float halfWidth = rect.width / 2;
            float halfHeight = rect.height / 2;
            return pos.x >= rect.x - halfWidth && pos.x < rect.x + halfWidth && pos.y >= rect.y - halfHeight && pos.y < rect.y + halfHeight;
        }

        /// <summary>
        /// 破棄
        /// </summary>
        public static void Dispose()
        {
            // Releases each button's sprite, icon and GameObject, then nulls the array so the next
            // Create or CreateAdjustment builds new buttons. The null checks cover adjustment
            // buttons, which have no icon.
            if(btns != null)
            {
                for (int index = 0; index < btns.Length; index++)
                {
                    if (btns[index].m_object != null)
                    {
                        btns[index].m_object.Dispose();
                        btns[index].m_object = null;
                    }

                    if (btns[index].m_statusUpIcon != null)
                    {
                        btns[index].m_statusUpIcon.Dispose();
                        btns[index].m_statusUpIcon = null;
                    }

                    btns[index].iconSprite = null;

                    btns[index].gameObject.Dispose();
                    btns[index] = null;
                }

                btns = null;
            }
        }

        /// <summary>
        /// アクティブ制御
        /// </summary>
        public static void ActiveControl(bool isActive)
        {
            if(btns != null)
            {
                for (int index = 0; index < btns.Length; index++)
                {
                    btns[index].gameObject.ActiveControl(isActive);
                }
            }
        }

        public static void SetColor(Color color)
        {
            if(btns != null)
            {
                foreach (var btn in btns)
                {
                    btn.SetLocalColor(color);
                }
            }
        }

        public float GetBondsPointBonus()
        {
            // The multiplier is 1.0 below 100 points and 1.05 at exactly 100; with the connect
            // bonus skill active it becomes 1.05 * 1.2 = 1.26.
            float bonus = 1.0f;

            if(m_bondsPoint == 100)
            {
                bonus = 1.05f;
                if (SkillManager.GetInstance().IsSkillConnectBonus())
                {
                    bonus *= 1.2f;
                }
            }

            return bonus;
        }

        /// <summary>
        /// ステータスのアイコンのアルファを設定する
        /// </summary>
        /// <param name="alpha"></param>
        private void SetStatusIconAlpha(float alpha)
        {
            if (m_statusUpIcon != null)
            {
                // Without status-up or full bonds points, the icon stays at SUPPORT_ALPHA (0)
                // whatever alpha is passed.
                m_statusUpIcon.SetAlpha(m_isStatusUp || m_bondsPoint == 100 ? alpha : SUPPORT_ALPHA);
            }
        }

        /// <summary>
        /// ステータスをUPするものか設定する
        /// </summary>
        /// <param name="isStatusUp">ステータスUPの属性が付いている場合true</param>
        public void SetStatusUp(bool isStatusUp)
        {
            // Only stores the flag; the icon alpha changes on the next BondsPoint set or ShowSub
            // call.
            m_isStatusUp = isStatusUp;
        }

        private void SetLocalColor(Color color)
        {
            if(m_object != null)
            {
                m_object.SetColor(color);
            }

            if (m_statusUpIcon != null)
            {
                m_statusUpIcon.SetColor(color);
            }
        }

    }
}
