/*
 * Tracks touches across frames through a single shared component, whose static accessors read its
 * list of TouchData entries. Init finds or creates the component. UpdateEvent runs only when
 * something calls it: it drops entries marked Dead, updates the rest from Input.touches, then adds
 * an entry for each touch that began this frame. The static accessors return zero or null until
 * Init has run, and again after Dispose.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Live
{
    public class TouchControl : MonoBehaviour
    {
        private static TouchControl ctrl;
        private List<TouchData> touches = new List<TouchData>();
        
        /// <summary>
        /// Reuses the cached component first, then one already in the scene, and creates a new
        /// GameObject only when neither exists.
        /// </summary>
        public static TouchControl Init()
        {
            if(ctrl != null)
            {
                return ctrl;
            }
            ctrl = GameObject.FindObjectOfType<TouchControl>();
            if(ctrl == null)
            {
                GameObject gameObject = new GameObject(typeof(TouchControl).Name);
                ctrl = gameObject.AddComponent<TouchControl>();
            }
            return ctrl;
        }

        public static int Count()
        {
            if(ctrl == null)
            {
                return 0;
            }
            return ctrl.touches.Count;
        }
        public static TouchData get(int idx)
        {
            if(ctrl == null)
            {
                return null;
            }
            return ctrl.touches[idx];
        }

        public static void SetTouchPhase(int idx, TouchPhaseEx ex)
        {
            if(ctrl == null)
            {
                return;
            }
            ctrl.touches[idx].phase = ex;
        }


        /// <summary>
        /// True when any tracked entry is in its Began phase.
        /// </summary>
        public static bool IsTouch()
        {
            int num = Count();
            for(int i=0; i<num; i++)
            {
                TouchData data = get(i);
                if(data.phase == TouchPhaseEx.Began)
                {
                    return true;
                }
            }
            return false;
        }
        public void UpdateEvent()
        {
            // Walks backwards so that RemoveAt does not shift entries still waiting to be checked.
            for(int i=touches.Count-1; i>=0; i--)
            {
                TouchData data = ctrl.touches[i];
                if(data.phase == TouchPhaseEx.Dead)
                {
                    touches.RemoveAt(i);
                }
            }
            for(int i=0; i<touches.Count; i++)
            {
                TouchData data = touches[i];
                data.Update(Input.touches);
            }
            // New touches are added after the update pass, so they are not updated in the frame
            // they start.
            for(int i=0; i<Input.touchCount; i++)
            {
                if(Input.touches[i].phase == UnityEngine.TouchPhase.Began)
                {
                    touches.Add(new TouchData(Input.touches[i]));
                }
            }
        }

        public void Dispose()
        {
            GameObject.Destroy(gameObject);
            ctrl = null;
            touches = null;
        }
    }
}
