/*
 * A button whose handle follows a held touch along x. IsTapped scans the current touches. A touch
 * that begins inside the handle dims it to half alpha and starts a hold, and an ending touch is
 * marked Dead and restores the alpha. While the hold lasts, the handle's x is set to the touch's
 * x, and the method returns whether a hold is in progress, not whether a tap finished.
 */
using UnityEngine;
using System;

namespace Live
{
    public class LiveSlider : LiveButton
    {
        public LiveSlider() { }
        public static LiveSlider Create(Sprite sp, LiveSpriteShader.Type shader = LiveSpriteShader.Type.UI)
        {
            LiveSlider inst = LiveMeshBase.Create<LiveSlider>();
            inst.Init(sp);
            return inst;
        }

        //---------------------
        /// <summary>
        /// ボタンが押されたかチェックする
        /// </summary>
        /// <returns></returns>
        public override bool IsTapped()
        {
            // Inactive or touch-disabled sliders report no press and do not move.
            if (!gameObject.activeSelf || !m_isTouchEnabled)
            {
                return false;
            }

            int max = TouchControl.Count();
            for (int i = 0; i < max; ++i)
            {
                TouchData data = TouchControl.get(i);
                if (true == IsRange(data.position))
                {
                    switch (data.phase)
                    {
                        case TouchPhaseEx.Began:
                            // Only the first Began starts a hold. The alpha before dimming is kept
                            // in m_tempAlpha, so an alpha of 1 becomes 0.5.
                            if (false == m_isTouch)
                            {
                                // 押した時
                                m_isTouch = true;

                                m_tempAlpha = m_alpha;
                                float temp = m_alpha * 0.5f;
                                SetAlphaAll(temp);
                            }
                            break;

                        case TouchPhaseEx.Moved:
                        case TouchPhaseEx.Stationary:
                            break;

                        case TouchPhaseEx.Ended:
                            // Marks the touch Dead, so later passes over it fall into the Dead
                            // case and do nothing.
                            TouchControl.SetTouchPhase(i, TouchPhaseEx.Dead);
                            ResetAlpha();
                            break;

                        case TouchPhaseEx.Dead:
                            break;
                    }
                }
                else
                {
                    // A hold whose touch ends outside the handle's area, for example after the
                    // finger moved vertically, still ends here.
                    if (m_isTouch)
                    {
                        if (data.phase == TouchPhaseEx.Ended)
                        {
                            TouchControl.SetTouchPhase(i, TouchPhaseEx.Dead);
                            ResetAlpha();
                        }
                    }
                }

                // Only x follows the touch; y and z keep their values. The loop stops at the first
                // touch seen while holding, so one touch drives the handle.
                if (m_isTouch)
                {
                    Vector3 pos = GetPos();
                    pos.x = data.position.x;
                    this.SetPos(pos);
                    break;
                }
            }
            return m_isTouch;
        }
    }
}
