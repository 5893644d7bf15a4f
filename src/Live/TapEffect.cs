/*
 * Plays short hit effects. CreateRingEffect positions a ring sprite, adds a randomly rotated
 * particle sprite on PERFECT, and queues the effect in a static list. UpdateEffect must be called
 * once per frame to grow and fade every queued effect until each one removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Live
{
    /// <summary>
    /// ノーツ判定時のエフェクト
    /// </summary>
    public class TapEffect
    {
        /// <summary>
        /// 継続時間
        /// </summary>
        private const float TIME = 0.25f;

        /// <summary>
        /// 表示するスプライト
        /// </summary>
        private LiveSprite[] m_sprites;

        /// <summary>
        /// 残り時間
        /// </summary>
        private float m_time;

        
        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="pos">座標</param>
        /// <param name="eva">評価</param>
        public static void CreateRingEffect(Vector2 pos, Evaluation eva)
        {
            LiveSprite ring = LiveCommon.GetEffectRing(eva);
            ring.SetPos(pos);

            TapEffect tapEffect = new TapEffect();
            tapEffect.m_time = TIME;
            if( eva == Evaluation.PERFECT )
            {
                // リング + パーティクル
                tapEffect.m_sprites = new LiveSprite[2];

                LiveSprite particle = LiveCommon.GetEffectParticle();
                particle.SetPos( pos );
                // Random.Range with int arguments excludes the maximum, so the angle is a whole
                // number from 0 to 359.
                particle.SetRotate( new Vector3( 0,0, Random.Range( 0,360 ) ) );
                tapEffect.m_sprites[1] = particle;
            }
            else
            {
                // リングのみ
                tapEffect.m_sprites = new LiveSprite[1];
            }
            // The ring always takes slot 0, so neither array size leaves a null entry.
            tapEffect.m_sprites[0] = ring;
            m_stack.Add(tapEffect);
        }

        /// <summary>
        /// 毎フレームエフェクトの更新を行う
        /// </summary>
        public static void UpdateEffect()
        {
            // 逆行でエフェクトを消していくため逆順
            for (int index = m_stack.Count - 1; index >= 0; index--)
            {
                m_stack[index].UpdateEvent();
            }
        }

        /// <summary>
        /// エフェクト更新
        /// </summary>
        private void UpdateEvent()
        {
            // m_time starts at TIME (0.25) and counts up, so an effect begins a quarter faded.
            // After a 0.016 s frame, scale is 1.266 and alpha is 0.734. The effect ends once
            // m_time passes 1, about 0.75 s after creation.
            m_time += Time.deltaTime;

            float scaleCalc = 1.0f + (m_time * 1.0f);
            float alphaCalc = 1.0f - m_time;

            // 時間経過で削除する
            if (alphaCalc < 0)
            {
                if (m_sprites != null)
                {
                    for (int index = 0; index < m_sprites.Length; index++)
                    {
                        // Each sprite is marked unused and dropped; removing this entry from
                        // m_stack during the backwards walk leaves the indices still to be visited
                        // intact.
                        m_sprites[index].isUse = false;
                        m_sprites[index] = null;
                    }
                }

                m_sprites = null;
                m_stack.Remove(this);
                return;
            }

            // 更新
            for (int index = 0; index < m_sprites.Length; index++)
            {
                m_sprites[index].SetScale(scaleCalc);
                m_sprites[index].SetAlpha(alphaCalc);
            }
        }

        /// <summary>
        /// エフェクトをすべて消去
        /// </summary>
        public static void Clear()
        {
            if (m_stack != null)
            {
                // Only empties the list; the sprites of pending effects keep their current isUse
                // state.
                m_stack.Clear();
            }
        }

        /// <summary>
        /// スタック
        /// </summary>
        private static List<TapEffect> m_stack = new List<TapEffect>();
    }
}
