/*
 * A pool of identical LiveSprites under one parent. Each constructor builds num hidden sprites
 * from one source: an asset name, a GameObject or a Sprite. Get hands out the first unused sprite
 * and clones the first sprite to grow the pool when all are taken. Callers give sprites back by
 * setting isUse to false, or all at once with SetUnUse. The colour, alpha and scale setters apply
 * to every sprite, in use or not.
 */
using UnityEngine;
using Project;

namespace Live
{
    public class LiveSpriteCache : LiveUIBase
    {
        LiveSprite[] m_cache;
        /// <summary>
        /// A size of Vector2.zero keeps each sprite at its texture's pixel size.
        /// </summary>
        public LiveSpriteCache(string assetName, Vector2 size, GameObject parent, string name, int num, LiveSpriteShader.Type shaderType = LiveSpriteShader.Type.UI)
        {
            m_cache = new LiveSprite[num];

            Sprite sp = GraphicsControl.LoadLiveSprite(assetName);
            for (int i = 0; i < num; ++i)
            {
                LiveSprite img = LiveSprite.Create(sp, shaderType);

                if (Vector2.zero != size)
                {
                    img.SetSize(size);
                }

                img.SetParent(parent);
                // Pooled sprites start hidden and free.
                img.isUse = false;
                img.SetName(name);

                m_cache[i] = img;
            }

            sp = null;
        }

        public LiveSpriteCache(GameObject obj, GameObject parent, string name, int num)
        {
            m_cache = new LiveSprite[num];
            for (int i = 0; i < num; ++i)
            {
                LiveSprite img = LiveSprite.Create(obj, true);
                img.SetParent(parent);
                img.isUse = false;
                img.SetName(name);

                m_cache[i] = img;
            }
        }

        public LiveSpriteCache(Sprite sp, GameObject parent, string name, int num)
        {
            m_cache = new LiveSprite[num];
            for (int i = 0; i < num; ++i)
            {
                LiveSprite img = LiveSprite.Create(sp);
                img.SetParent(parent);
                img.isUse = false;
                img.SetName(name);

                m_cache[i] = img;
            }
        }

        /// <summary>
        /// Disposes each pooled sprite, in use or not, and drops the array.
        /// </summary>
        override public void Dispose()
        {
            if (null != m_cache)
            {
                for (int i = 0; i < m_cache.Length; ++i)
                {
                    m_cache[i].Dispose();
                    m_cache[i] = null;
                }
                m_cache = null;
            }
        }

        /// <summary>
        /// Scans for the first free sprite, shows it and resets its rotation. When all are in use,
        /// the array grows by one with a clone of the first sprite, so a pool of three, all taken,
        /// gains a fourth at index 3. The pool needs at least one sprite to clone from.
        /// </summary>
        public LiveSprite Get()
        {
            int len = m_cache.Length;
            for (int i = 0; i < len; ++i)
            {
                if (!m_cache[i].isUse)
                {
                    m_cache[i].isUse = true;
                    m_cache[i].SetRotate(Vector3.zero);
                    return m_cache[i];
                }
            }

            LiveSprite[] temp = new LiveSprite[len + 1];
            for (int i = 0; i < len; ++i)
            {
                temp[i] = m_cache[i];
            }

            temp[len] = Copy();
            m_cache = temp;
            m_cache[len].isUse = true;
            m_cache[len].SetRotate(Vector3.zero);
            return m_cache[len];
        }

        /// <summary>
        /// The clone copies the first sprite's size, scale, alpha and components, so grown pools
        /// keep matching sprites.
        /// </summary>
        public LiveSprite Copy()
        {
            return m_cache[0].Clone();
        }

        public void SetAlpha(float alpha)
        {
            int len = m_cache.Length;
            for (int i = 0; i < len; ++i)
            {
                m_cache[i].SetAlpha(alpha);
            }
        }

        /// <summary>
        /// Returns every sprite in use to the pool, hiding it and clearing its rotation.
        /// </summary>
        public void SetUnUse()
        {
            int len = m_cache.Length;
            for (int i = 0; i < len; ++i)
            {
                if (m_cache[i].isUse)
                {
                    m_cache[i].isUse = false;
                    m_cache[i].SetRotate(Vector3.zero);
                }
            }
        }

        public void SetScale(float scale)
        {
            int len = m_cache.Length;
            for (int i = 0; i < len; ++i)
            {
                m_cache[i].SetScale(scale);
            }
        }

        public void SetColor(Color color)
        {
            int len = m_cache.Length;
            for (int i = 0; i < len; ++i)
            {
                m_cache[i].SetColor(color);
            }
        }

        /// <summary>
        /// Read from the first sprite. The pool's scale setter keeps every sprite at the same
        /// scale.
        /// </summary>
        public float GetWidth()
        {
            return m_cache[0].GetWidth();
        }

        public float GetHeight()
        {
            return m_cache[0].GetHeight();
        }

		/// <summary>
		/// Sprites added later by Get are Instantiate clones, which copy components, so they also
		/// carry what is added here.
		/// </summary>
		public void AddComponent<T>() where T : Component
		{
			foreach(LiveSprite s in m_cache)
			{
				s.AddComponent<T>();
			}
		}
    }
}
