/*
 * A sprite object built on a SpriteRenderer and drawn with a material chosen by shader type. Size
 * is kept in texture pixels and multiplied by a scale. SetSize turns that into the transform scale
 * and also refreshes a rect used for hit tests. Alpha is stored apart from colour and is reapplied
 * whenever the material colour is set. Marking a sprite in use shows it and marking it unused
 * hides it, so pools such as LiveSpriteCache can reuse it, and Clone copies one with a separate
 * material.
 */
using UnityEngine;
using Project;

namespace Live
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class LiveSprite : LiveMeshBase
    {
        /// <summary>
        /// isUse drives visibility: setting it calls ActiveControl with the same value.
        /// </summary>
        bool m_isUse = true;
        public bool isUse
        {
            get { return m_isUse; }
            set {
                m_isUse = value;
                ActiveControl(m_isUse);
            }
        }

        SpriteRenderer m_spriteRenderer;
        /// <summary>
        /// Hit-test rectangle in local units. Its position holds the sprite's centre, not its
        /// corner, which is how IsRange reads it.
        /// </summary>
        protected Rect m_rect;
        /// <summary>
        /// Pixel size of the texture, the reference that SetSize divides by. m_size is the
        /// requested size before m_scale is applied.
        /// </summary>
        protected Vector2 m_defaultSize;
        protected Vector2 m_size;
        protected Vector2 m_scale;
        /// <summary>
        /// Alpha is kept apart from colour so that SetColor cannot override it.
        /// </summary>
        protected float m_alpha;


        #region ShaderMaterial
        Material m_material;
        #endregion
        //----------インスタンス生成--------------
        /// <summary>
        /// 名前とかで生成
        /// </summary>
        public static LiveSprite Create(string name, LiveSpriteShader.Type shader = LiveSpriteShader.Type.UI)
        {
            // disposeFlg is false, so the loaded asset is left alone.
            return Create(GraphicsControl.LoadLiveAsset(name), false, shader);
        }

        /// <summary>
        /// オブジェクトで生成
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static LiveSprite Create(GameObject obj, bool disposeFlg = true, LiveSpriteShader.Type shader = LiveSpriteShader.Type.UI)
        {
            // The sprite is read from obj's SpriteRenderer before obj is handed to Dispose when
            // disposeFlg is true.
            LiveSprite sp = Create(obj.GetComponent<SpriteRenderer>(), shader);
            if (disposeFlg)
            {
                //第二引数がtrueならこっちで削除
                obj.Dispose();
            }

            return sp;
        }

        /// <summary>
        /// Rendererで生成
        /// </summary>
        /// <param name="renderer"></param>
        /// <returns></returns>
        public static LiveSprite Create(SpriteRenderer renderer, LiveSpriteShader.Type shader = LiveSpriteShader.Type.UI)
        {
            return Create(renderer.sprite, shader);
        }

        /// <summary>
        /// スプライトで生成
        /// </summary>
        /// <param name="sp"></param>
        /// <returns></returns>
        public static LiveSprite Create(Sprite sp, LiveSpriteShader.Type shader = LiveSpriteShader.Type.UI)
        {
            LiveSprite inst = LiveMeshBase.Create<LiveSprite>();
            // LiveSpriteShader.GetMaterial returns a new material, so colour and alpha
            // changes stay with this sprite.
            inst.m_material = LiveSpriteShader.GetMaterial(shader);
            inst.Init(sp);
            return inst;
        }

        protected LiveSprite()
        {
            // Create(Sprite) replaces this material before Init puts it on the renderer.
            m_material = LiveSpriteShader.GetMaterial(LiveSpriteShader.Type.UI);
        }
        //----------情報を取得する--------
        protected virtual void Init(Sprite sp)
        {
            // Alpha and scale start at 1, so SetSize in ChangeSprite gives the texture's own size.
            m_alpha = 1;
            m_scale = Vector2.one;
            m_spriteRenderer = GetComponent<SpriteRenderer>();

            ChangeSprite(sp);

            m_spriteRenderer.material = m_material;
        }

        public void ChangeSprite(Sprite sp)
        {
            // A null sprite leaves the current sprite and size untouched.
            if (null != sp)
            {
                m_spriteRenderer.sprite = sp;

                Texture2D tex = sp.texture;
                // Switching sprites resets the size to the new texture's pixels and drops any
                // custom size; the scale is kept.
                m_defaultSize = new Vector2(tex.width, tex.height);
                SetSize(m_defaultSize);
            }
        }

        /// <summary>
        /// Returns the displayed size in pixel units rather than the transform's scale. ToLeftTop
        /// and the hit rect rely on this value.
        /// </summary>
        public override Vector3 GetLocalScale()
        {
            return new Vector3(m_size.x * m_scale.x, m_size.y * m_scale.y);
        }

        public float GetWidth()
        {
            return m_size.x * m_scale.x;
        }

        public float GetHeight()
        {
            return m_size.y * m_scale.y;
        }

        /// <summary>
        /// Requires m_defaultSize to be set. The transform scale is the size relative to the
        /// texture, times 100, times m_scale. A 64 by 32 texture sized to (128, 32) at scale 1 gets
        /// a localScale of (200, 100), while the rect becomes 128 by 32.
        /// </summary>
        public void SetSize(Vector2 size)
        {
            m_size = size;
            size.x = (size.x / m_defaultSize.x * 100f);
            size.y = (size.y / m_defaultSize.y * 100f);
            m_transform.localScale = new Vector3(size.x * m_scale.x, size.y * m_scale.y);
            m_rect.size = GetLocalScale();
        }

        public Rect GetRect()
        {
            return m_rect;
        }

        public void SetColor(Color color)
        {
            // Alpha always comes from m_alpha, so the alpha of the given colour is ignored.
            // SetColor with red at alpha 0.2 and m_alpha 1 draws opaque red.
            color.a = m_alpha;
            m_material.color = color;
        }

        public override void SetAlpha(float alpha)
        {
            if (alpha == m_alpha)
            {
                return;
            }

            // Re-sends the current colour so the new alpha reaches the material.
            m_alpha = alpha;
            SetColor(m_material.color);
        }

        public override float GetAlpha()
        {
            return m_material.color.a;
        }

        /// <summary>
        /// Skips when unchanged. The other scale setters always rebuild.
        /// </summary>
        public void SetScale(float scale)
        {
            if ((scale == m_scale.x) && (m_scale.y == scale))
            {
                return;
            }

            m_scale.x = scale;
            m_scale.y = scale;
            SetSize(m_size);
        }

        public void SetScaleX(float x)
        {
            m_scale.x = x;
            SetSize(m_size);
        }

        public void SetScaleY(float y)
        {
            m_scale.y = y;
            SetSize(m_size);
        }

        public void SetScale(float x, float y)
        {
            m_scale.x = x;
            m_scale.y = y;
            SetSize(m_size);
        }

        public override void SetScale(Vector2 scale)
        {
            if(m_scale == scale)
            {
                return;
            }
                   
            m_scale = scale;
            SetSize(m_size);
        }

        public override Vector2 GetScale()
        {
            return m_scale;
        }

        public float GetScaleX()
        {
            return m_scale.x;
        }

        public float GetScaleY()
        {
            return m_scale.y;
        }

        /// <summary>
        /// Duplicates the GameObject with Instantiate and copies the cached fields by hand,
        /// pointing m_transform and the renderer at the copy. The clone is then shown even if the
        /// source was unused, and it is placed under the source's parent, which must exist.
        /// </summary>
        public LiveSprite Clone()
        {
            //複製する
            GameObject obj = GameObject.Instantiate(gameObject);
            LiveSprite inst = obj.GetComponent<LiveSprite>();

            //情報をクローン
            inst.m_transform = obj.transform;
            inst.m_size = m_size;
            inst.m_defaultSize = m_defaultSize;
            inst.m_scale = m_scale;
            inst.m_rect = m_rect;
            inst.m_alpha = m_alpha;
            inst.m_isUse = m_isUse;
            inst.m_spriteRenderer = inst.GetComponent<SpriteRenderer>();
            // A new Material, so colour and alpha changes on one sprite do not reach the other.
            inst.m_material = new Material(m_material);
            inst.m_spriteRenderer.material = inst.m_material;

            //レンダリングさせる
            inst.ActiveControl(true);
            //親子関係を同じにする
            inst.SetParent(transform.parent.gameObject);

            return inst;
        }

        /// <summary>
        /// Keeps the rect centred on the new position. An equal position is skipped.
        /// </summary>
        public override void SetPos(Vector3 pos)
        {
            if (pos == m_transform.localPosition)
            {
                return;
            }
            base.SetPos(pos);
            //Rectにも伝えてやる
            m_rect.position = pos;
        }

        /// <summary>
        /// Tests pos against the rect grown by diffSize on each side, including the low edges and
        /// excluding the high ones. A rect centred at (100, 50), sized 40 by 20, with diffSize (5,
        /// 5) accepts x from 75 up to 125 and y from 35 up to 65.
        /// </summary>
        public bool IsRange(Vector2 pos, Vector2 diffSize)
        {
            Rect rect = GetRect();

            //Rectを拡張
            float width = rect.width / 2 + diffSize.x;
            float height = rect.height / 2 + diffSize.y;

            return (pos.x >= rect.x - width && pos.x < rect.x + width &&
                    pos.y >= rect.y - height && pos.y < rect.y + height);
        }

        /// <summary>
        /// Sets the texture tiling on this sprite's material.
        /// </summary>
        public void SetTileSize(Vector2 size)
        {
            m_material.mainTextureScale = size;
        }
    }
}
