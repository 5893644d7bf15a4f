/*
 * Draws an int value as a row of digit sprites. Init builds one LiveSpriteCache per digit, each
 * loaded from baseName plus the digit under a shared root object, and records the widest and
 * tallest digit as a fixed slot size. Every change of value, colour or scale rebuilds the row in
 * Update. The sprites in use go back to their caches, fresh ones are taken for each character and
 * laid out slot by slot, and SetPos re-applies the alignment because the width may have changed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Live
{
    public class LiveNumber : LiveUIBase
    {
        /// <summary>
        /// One pool per digit, indexed by the digit's value from 0 to 9.
        /// </summary>
        LiveSpriteCache[] m_cache;
        /// <summary>
        /// Sprites now showing the number, in left-to-right order. Clear hands them back.
        /// </summary>
        List<LiveSprite> m_nowList;
        GameObject m_root;
        /// <summary>
        /// Width and height of the whole row. The height is always the slot height.
        /// </summary>
        Vector2 m_size;
        /// <summary>
        /// Position the caller asked for before alignment. It is kept so Update can re-align after
        /// the width changes.
        /// </summary>
        Vector3 m_basePos;
        int m_number;
        /// <summary>
        /// Slot size: the largest width and the largest height over all ten digits.
        /// </summary>
        Vector2 m_maxSize;
        TextAlignment m_allignment;

        /// <summary>
        /// Transform of the root object. All positioning of the row goes through it.
        /// </summary>
        Transform m_transform;

        protected LiveNumber() { }

        /// <summary>
        /// The attributes give alignment a default of Right when it is omitted. The colour is
        /// white.
        /// </summary>
        public static LiveNumber Create(string baseName, int cacheNum,[System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(TextAlignment.Right)]TextAlignment allignment, LiveSpriteShader.Type shaderType = LiveSpriteShader.Type.UI)
        {
            LiveNumber inst = new LiveNumber();
            inst.Init(baseName, cacheNum, Color.white, allignment, shaderType);

            return inst;
        }

        public static LiveNumber Create(string baseName, int cacheNum, Color color, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(TextAlignment.Right)]TextAlignment allignment, LiveSpriteShader.Type shaderType = LiveSpriteShader.Type.UI)
        {
            LiveNumber inst = new LiveNumber();
            inst.Init(baseName, cacheNum, color, allignment, shaderType);

            return inst;
        }

        void Init(string baseName, int cacheNum, Color color, TextAlignment allignment, LiveSpriteShader.Type shaderType)
        {
            m_allignment = allignment;

            m_root = new GameObject("Number");
            this.Add(m_root);

            m_maxSize = m_size = Vector2.zero;


            m_number = 0;
            m_nowList = new List<LiveSprite>();

            // cacheNum sprites are preloaded per digit. A cache grows when a number needs more
            // copies of one digit than that, for example 111 with cacheNum 2.
            m_cache = new LiveSpriteCache[10];
            for (int i = 0; i < m_cache.Length; ++i)
            {
                m_cache[i] = new LiveSpriteCache(baseName + i, Vector2.zero, m_root, string.Format("Number_{0}", i), cacheNum, shaderType);
                m_cache[i].SetColor(color);
                // Tracking the largest digit gives every digit the same slot width, which keeps
                // the row monospaced.
                if (m_maxSize.y < m_cache[i].GetHeight())
                {
                    m_maxSize.y = m_cache[i].GetHeight();
                }

                if (m_maxSize.x < m_cache[i].GetWidth())
                {
                    m_maxSize.x = m_cache[i].GetWidth();
                }
                this.Add(m_cache[i]);
            }

            // Must be set before Update, which ends in SetPos and so uses this transform.
            m_transform = m_root.transform;

            // Draws the starting value 0 at base position zero.
            Update();
        }

        public void SetName(string name) 
        {
            m_root.name = name;
        }

        public void SetNumber(int value)
        {
            // An unchanged value skips the rebuild. Because m_number starts at 0, SetNumber(0)
            // right after creation keeps the initial drawing.
            if (value == m_number)
            {
                return;
            }
            m_number = value;
            Update();
        }

        /// <summary>
        /// Lays out one slot per character of the decimal text and centres each digit in its slot.
        /// With a slot width of 20, the value 42 puts the 4 at x 10 and the 2 at x 30 and makes the
        /// row 40 wide.
        /// </summary>
        void Update()
        {
            m_size = Vector2.zero;
            m_size.y = m_maxSize.y;
            string temp = m_number.ToString();
            // Returns the previous digits to their pools before taking new ones, so a digit can
            // get its own sprite back.
            Clear();
            for (int i = 0; i < temp.Length; ++i)
            {
                int num = int.Parse(temp.Substring(i, 1));
                LiveSprite sprite = m_cache[num].Get();
                m_nowList.Add(sprite);
                sprite.SetParent(m_root);
                sprite.SetPos(new Vector3(m_size.x + m_maxSize.x / 2, 0,0));

                m_size.x += m_maxSize.x;
            }

            // Re-applies the alignment for the new width.
            SetPos(m_basePos);
        }

        public Vector2 GetSize()
        {
            return m_size;
        }

        void Clear()
        {
            for (int i = 0; i < m_nowList.Count; ++i)
            {
                // Setting isUse to false hides the sprite and frees it for the cache's Get.
                m_nowList[i].isUse = false;
            }
            m_nowList.Clear();
        }

        public void SetColor(Color color)
        {
            for (int i = 0; i < m_cache.Length; ++i)
            {
                m_cache[i].SetColor(color);
            }
            Update();
        }

        /// <summary>
        /// Scales every digit, then recomputes the slot size from the scaled widths before
        /// rebuilding the row.
        /// </summary>
        public void SetScale(float scale)
        {
            m_maxSize = Vector2.zero;
            for (int i = 0; i < m_cache.Length; ++i)
            {
                 m_cache[i].SetScale(scale);
                 if (m_maxSize.x < m_cache[i].GetWidth())
                 {
                     m_maxSize.x = m_cache[i].GetWidth();
                 }

                 if (m_maxSize.y < m_cache[i].GetHeight())
                 {
                     m_maxSize.y = m_cache[i].GetHeight();
                 }
            }

            Update();
        }

        /// <summary>
        /// Left alignment keeps pos as the row's left edge, and Center shifts left by half the
        /// width. Right shifts left by the width minus one slot, so the last slot starts at pos:
        /// with a width of 40 and a slot of 20 the row moves left by 20.
        /// </summary>
        public void SetPos(Vector3 pos)
        {
            m_basePos = pos;
            switch (m_allignment)
            {
                case TextAlignment.Center:
                    {
                        pos.x -= m_size.x / 2;
                        break;
                    }

                case TextAlignment.Right:
                    {
                        pos.x -= m_size.x - m_maxSize.x;
                        break;
                    }
            }
            m_transform.localPosition = pos;
        }

        public Vector3 GetPos()
        {
            return m_transform.localPosition;
        }

        public void SetParent(GameObject obj)
        {
            m_transform.SetParent(obj.transform);
        }

        public bool IsActive()
        {
            return m_root.activeSelf;
        }

        /// <summary>
        /// Disposes the sprites on show, then calls the base Dispose. m_nowList is null afterwards.
        /// </summary>
        override public void Dispose()
        {
            if(m_nowList != null)
            {
                for (int i = 0; i < m_nowList.Count; ++i)
                {
                    m_nowList[i].Dispose();
                    m_nowList[i] = null;
                }
                m_nowList = null;
            }

            base.Dispose();
            m_cache = null;
        }

        /// <summary>
        /// Size of one digit slot.
        /// </summary>
        public Vector2 GetOneceSize()
        {
            return m_maxSize;
        }
    }
}
