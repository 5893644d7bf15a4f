/*
 * Base for scene objects built on a Unity GameObject: it wraps the position, rotation, parenting
 * and naming of a cached transform, and it runs at most one tween at a time. A starter method such
 * as Move or ToScaleAndFade stores start and end values in shared fields and calls RunAnim. Each
 * later UpdateEvent call adds Time.deltaTime, blends those values linearly and, at the end, clears
 * the state and calls the end delegate. Subclasses supply alpha and scale through the abstract
 * accessors, which the fade and scale tweens drive. Starting a new tween replaces any running one.
 */
using UnityEngine;
using Project;
using System;

namespace Live
{
    public abstract class LiveMeshBase : MonoBehaviour, LiveImpl
    {
        /// <summary>
        /// Seconds between blink toggles: UpdateEvent flips alpha between 0 and 1 each time this
        /// much time has built up.
        /// </summary>
        const float BLINK_TIME = 0.8f;
        /// <summary>
        /// Called with this object when a tween runs to its end. StopAnim does not call it.
        /// </summary>
        Action<LiveMeshBase> m_animEndDelegate = null;
        /// <summary>
        /// Current tween. None means UpdateEvent only handles blinking.
        /// </summary>
        AnimType m_animType = AnimType.None;
       
        float m_nowTime;

        /// <summary>
        /// Tween length in seconds and the time elapsed so far. Their ratio, capped at 1, is the
        /// blend factor.
        /// </summary>
        float m_animEndTime;
        float m_animNowTime;
        /// <summary>
        /// Start and end alpha for the fade types, blended by FadeAnim.
        /// </summary>
        float m_fromAnimData;
        float m_toAnimData;

        /// <summary>
        /// Start and end vectors of the tween. Index 0 holds position or scale, and index 1 holds
        /// the second value of the two-part tweens. Both are cleared when a tween ends or is
        /// stopped.
        /// </summary>
        Vector3[] m_fromAnimVec;
        Vector3[] m_toAnimVec;

        bool m_isBlink;
        float m_blinkTime;

		/// <summary>
		/// Cached transform used by the position, rotation and parent methods. Create assigns it,
		/// and those methods need it set first.
		/// </summary>
		protected Transform m_transform;

        /// <summary>
        /// Tween kinds. Delay has no blend step, so it only waits out its time before the end
        /// delegate fires.
        /// </summary>
        public enum AnimType
        {
            None,
            Fadein,
            Fadeout,
            FadeTo,
            Delay,
            Move,
            MoveAndFade,
            MoveAndRotate,
            ToScale,
            ToScaleAndFade,
            ToScaleAndMove
        }

        public abstract void SetAlpha(float alpha);
        public abstract float GetAlpha();
        public abstract Vector2 GetScale();
        public abstract void SetScale(Vector2 scale);

        /// <summary>
        /// Kind of the last tween that ran to completion. It is set just before the end delegate
        /// runs, so the delegate can read which tween ended.
        /// </summary>
        public AnimType prevAnimType { get; private set; }

       

        /// <summary>
        /// While true, UpdateEvent toggles alpha every BLINK_TIME seconds, whether or not a tween
        /// is running.
        /// </summary>
        public  bool isBlink
        {
            get { return m_isBlink; }
            set { m_isBlink = value; }
        }

        //--------------------------------------------
        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected static T Create<T>() where T : LiveMeshBase
        {
            // Builds a fresh GameObject on LiveCommon.LayerIndex, adds T to it and caches its
            // transform. The object is named after the concrete type, for example LiveSprite.
            GameObject obj = new GameObject();
            obj.layer = LiveCommon.LayerIndex;
            var ret = obj.AddComponent<T>();

            // Must come before any Set call, because those calls go through m_transform.
            ret.m_transform = obj.transform;
            ret.SetName(ret.GetType().Name);

            return ret;
        }

        protected LiveMeshBase() { }

        public void SetName(string name)
        {
            this.gameObject.name = name;
        }
        //---------------親子関係を生成する----------------
        public virtual void SetParent(GameObject obj)
        {
            m_transform.SetParent(obj.transform);
        }
        public void SetParent(LiveMeshBase parent)
        {
            SetParent(parent.gameObject);
        }
        //------親を取得する-------
        public GameObject GetParent()
        {
            // Requires a parent: for a root object transform.parent is null and this line throws.
            return m_transform.parent.gameObject;
        }

        /// <summary>
        /// コンポーネントを追加
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T AddComponent<T>() where T : Component
        {
            return this.gameObject.AddComponent<T>();
        }

        //----------情報を取得する
        public virtual void SetPos(Vector3 pos)
        {
            m_transform.localPosition = pos;
        }

		/// <summary>
		/// Changes only the depth and keeps x and y. It writes the transform directly, so any
		/// SetPos override is bypassed.
		/// </summary>
		public void SetZ(float z)
		{
			var pos = GetPos();
			pos.z = z;
			m_transform.localPosition = pos;
		}

        public Vector3 GetPos()
        {
            return m_transform.localPosition;
        }

        /// <summary>
        /// Subclasses may report a size here instead of the transform scale. ToLeftTop uses the
        /// value as the object's width and height.
        /// </summary>
        public virtual Vector3 GetLocalScale()
        {
            return m_transform.localScale;
        }

        //-----------処理を行う-----------
        virtual public void Dispose()
        {
            if(this.gameObject != null)
            {
                gameObject.Dispose();
            }

            // Drops the tween vectors after the GameObject is handed to Dispose. The tween type is
            // left as it is.
            m_fromAnimVec = null;
            m_toAnimVec = null;
        }

        virtual public void ActiveControl(bool isActive)
        {
            gameObject.ActiveControl(isActive);
        }

        /// <summary>
        /// まわす
        /// </summary>
        /// <param name="rot"></param>
        public void SetRotate(Vector3 rot)
        {
            // Skips the write when the angles already match. Angles read back in the 0 to 360
            // range, so a request such as -90 never matches and is written again.
            if (m_transform.localEulerAngles == rot)
            {
                return;
            }
            m_transform.localEulerAngles = rot;
        }

        /// <summary>
        /// 回転角を取得
        /// </summary>
        /// <returns></returns>
        public Vector3 GetRotate()
        {
            return m_transform.localEulerAngles;
        }

        /// <summary>
        /// Replaces any earlier delegate. It stays set, so it also fires at the end of every later
        /// tween.
        /// </summary>
        public void SetOnAnimEndDelegate(Action<LiveMeshBase> v)
        {
            m_animEndDelegate = v;
        }

        /// <summary>
        /// Takes the current position as the start, so a Move started during another Move continues
        /// from the present spot.
        /// </summary>
        public void Move(float time, Vector3 toPos)
        {
            //始点だけ
            m_fromAnimVec = new Vector3[1];
            m_fromAnimVec[0] = GetPos();

            //終点だけ
            m_toAnimVec = new Vector3[1];
            m_toAnimVec[0] = toPos;

            RunAnim(AnimType.Move, time);
        }

        /// <summary>
        /// Fills both the vector fields and the alpha fields before RunAnim, because RunAnim sets
        /// neither for this type.
        /// </summary>
        public void MoveAndFade(float time, Vector3 toPos, float fade)
        {
            m_fromAnimVec = new Vector3[1];
            m_fromAnimVec[0] = GetPos();

            m_toAnimVec = new Vector3[1];
            m_toAnimVec[0] = toPos;

            m_toAnimData = fade;
            m_fromAnimData = GetAlpha();

            RunAnim(AnimType.MoveAndFade, time);
        }

        /// <summary>
        /// Only a timer: UpdateEvent has no Delay case, so nothing changes until the end delegate
        /// fires after time seconds.
        /// </summary>
        public void Delay(float time)
        {
            RunAnim(AnimType.Delay, time);
        }

        /// <summary>
        /// RunAnim fills the alpha range, from the current alpha to 1.
        /// </summary>
        public void Fadein(float time)
        {
            RunAnim(AnimType.Fadein, time);
        }

        /// <summary>
        /// The alpha range is set here because RunAnim fills it only for Fadein and Fadeout.
        /// </summary>
        public void FadeTo(float time, float toFade)
        {
            m_fromAnimData = GetAlpha();
            m_toAnimData = toFade; 
            RunAnim(AnimType.FadeTo, time);
        }

        public void Fadeout(float time)
        {
            RunAnim(AnimType.Fadeout, time);
        }

        /// <summary>
        /// Scale is held as a Vector2 in a Vector3 slot; z is zero and is dropped again in
        /// SetScale. The target is uniform: toScale 2 gives (2, 2).
        /// </summary>
        public void ToScale(float time, float toScale)
        {
            m_fromAnimVec = new Vector3[1];
            m_fromAnimVec[0] = GetScale();

            m_toAnimVec = new Vector3[1];
            m_toAnimVec[0] = new Vector2(toScale, toScale);

            RunAnim(AnimType.ToScale, time);
        }

        public void ToScaleAndFade(float time, float toScale, float fade)
        {
            m_fromAnimVec = new Vector3[1];
            m_fromAnimVec[0] = GetScale();

            m_toAnimVec = new Vector3[1];
            m_toAnimVec[0] = new Vector2(toScale, toScale);

            m_toAnimData = fade;
            m_fromAnimData = GetAlpha();

            RunAnim(AnimType.ToScaleAndFade, time);
        }


        /// <summary>
        /// 座標を時間をかけて移動する
        /// </summary>
        /// <param name="time"></param>
        /// <param name="toPos"></param>
        /// <param name="toRotate"></param>
		public void MoveAndRotate(float time, Vector3 toPos, Vector3 toRotate)
        {
            // Index 0 carries position and index 1 rotation, as the MoveAndRotate case in
            // UpdateEvent expects. Angles are blended per component, so 350 to 10 passes through
            // 180.
            m_fromAnimVec = new Vector3[2];
            m_toAnimVec = new Vector3[2];

            m_fromAnimVec[0] = GetPos();
            m_toAnimVec[0] = toPos;

            m_fromAnimVec[1] = GetRotate();
            m_toAnimVec[1] = toRotate;

            RunAnim(AnimType.MoveAndRotate, time);
        }

        /// <summary>
        /// Position goes in index 0 and scale in index 1, and the ToScaleAndMove case in
        /// UpdateEvent reads them in that order.
        /// </summary>
        public void ToScaleAndMove(float time, float toScale, Vector3 toPos)
        {
            m_fromAnimVec = new Vector3[2];
            m_toAnimVec = new Vector3[2];

            m_fromAnimVec[0] = GetPos();
            m_fromAnimVec[1] = GetScale();

            m_toAnimVec[0] = toPos;
            m_toAnimVec[1] = new Vector2(toScale, toScale);

            RunAnim(AnimType.ToScaleAndMove, time);
        }

        /// <summary>
        /// 演出を走らせる
        /// </summary>
        public void RunAnim(AnimType type, float time)
        {
            // Replaces any running tween and restarts the clock. For types other than Fadein and
            // Fadeout the caller must fill the from and to fields first, because the switch below
            // fills only those two.
            m_animType = type;
            m_animEndTime = time;

            m_animNowTime = 0;

            switch (type)
            {
                case AnimType.Fadein:
                    {
                        m_fromAnimData = GetAlpha();
                        m_toAnimData = 1;
                        break;
                    }

                case AnimType.Fadeout:
                    {
                        m_fromAnimData = GetAlpha();
                        m_toAnimData = 0;
                        break;
                    }
            }
        }

        /// <summary>
        /// Each call advances the blink and the current tween by Time.deltaTime. Nothing moves
        /// unless something calls this, so calling it once per frame gives real-time speed.
        /// </summary>
        public void UpdateEvent()
        {

            // Blinking is handled before the tween check, so it works with no tween active. Any
            // alpha other than 0 counts as visible and goes to 0.
            if(isBlink)
            {
                m_blinkTime += Time.deltaTime;
                if(BLINK_TIME <= m_blinkTime)
                {
                    m_blinkTime = 0;
                    if(GetAlpha() == 0)
                    {
                        SetAlpha(1);
                    }
                    else
                    {
                        SetAlpha(0);
                    }
                }
            }

            if (AnimType.None == m_animType)
            {
                return;
            }

            // With a time of 0, the first call with a positive deltaTime gives an infinite ratio,
            // which the cap turns into 1, so the tween ends at once.
            m_animNowTime += Time.deltaTime;
            float percent = m_animNowTime / m_animEndTime;
            
            if (1 < percent)
            {
                percent = 1;
            }

            // Each case computes from minus (from minus to) times percent, which is linear
            // interpolation. For example, Move from (0,0,0) to (100,0,0) at percent 0.25 places
            // the object at (25,0,0).
            switch (m_animType)
            {
                case AnimType.Fadein:
                case AnimType.Fadeout:
                case AnimType.FadeTo:
                    {
                        FadeAnim(percent);
                        break;
                    }
                
                case AnimType.Move:
                    {
                        Vector3 tempPos = (m_fromAnimVec[0] - m_toAnimVec[0]) * percent;
                        SetPos(m_fromAnimVec[0] - tempPos);
                        break;
                    }
                case AnimType.MoveAndRotate:
                    {
                        Vector3 tempPos = (m_fromAnimVec[0] - m_toAnimVec[0]) * percent;
                        SetPos(m_fromAnimVec[0] - tempPos);

                        tempPos = (m_fromAnimVec[1] - m_toAnimVec[1]) * percent;
                        SetRotate(m_fromAnimVec[1] - tempPos);

                        break;
                    }
                case AnimType.MoveAndFade:
                    {
                        Vector3 tempPos = (m_fromAnimVec[0] - m_toAnimVec[0]) * percent;
                        SetPos(m_fromAnimVec[0] - tempPos);
                        FadeAnim(percent);
                        break;
                    }

                case AnimType.ToScale:
                    {
                        Vector3 scale = (m_fromAnimVec[0] - m_toAnimVec[0]) * percent;
                        SetScale(m_fromAnimVec[0] - scale);
                        break;
                    }

                case AnimType.ToScaleAndFade:
                    {
                        Vector3 scale = (m_fromAnimVec[0] - m_toAnimVec[0]) * percent;
                        SetScale(m_fromAnimVec[0] - scale);
                        FadeAnim(percent);
                        break;
                    }
                case AnimType.ToScaleAndMove:
                    {
                        Vector3 temp = (m_fromAnimVec[0] - m_toAnimVec[0]) * percent;
                        SetPos(m_fromAnimVec[0] - temp);

                        temp = (m_fromAnimVec[1] - m_toAnimVec[1]) * percent;
                        SetScale(m_fromAnimVec[1] - temp);
                        break;
                    }
            }

            // The cap makes percent exactly 1 on the last step, which ends the tween here.
            if (Mathf.Approximately(1, percent))
            {
                // State is cleared and the type is set to None before the delegate runs, so a
                // tween started from inside the delegate is not wiped out afterwards.
                m_toAnimVec = null;
                m_fromAnimVec = null;

                prevAnimType = m_animType;
                m_animType = AnimType.None;

                if (m_animEndDelegate != null)
                {
                    m_animEndDelegate(this);
                }
            }
        }

        /// <summary>
        /// Both branches compute from plus (to minus from) times percent. From 0.2 to 1 at 0.5
        /// gives 0.6, and from 1 to 0 at 0.25 gives 0.75.
        /// </summary>
        void FadeAnim(float percent)
        {
            if (m_fromAnimData < m_toAnimData)
            {
                float temp = (m_toAnimData - m_fromAnimData) * percent;
                SetAlpha(temp + m_fromAnimData);
            }
            else
            {
                float temp = (m_fromAnimData - m_toAnimData) * percent;
                SetAlpha(m_fromAnimData - temp);
            }
        }

        public bool IsAnim()
        {
            return (AnimType.None != m_animType);
        }

        /// <summary>
        /// Halts without calling the end delegate or updating prevAnimType. The object keeps the
        /// values set by the last step.
        /// </summary>
        public void StopAnim()
        {
            m_animType = AnimType.None;
            m_toAnimVec = null;
            m_fromAnimVec = null;
        }

        public Vector3 ToLeftTop(float x, float y, float z = 0)
        {
            return ToLeftTop(new Vector3(x, y, z));
        }

        /// <summary>
        /// Converts a point measured from the top-left with y pointing down into local coordinates
        /// with y pointing up. It offsets by half the size so the object's top-left corner lands
        /// there: a 100 by 50 object at (0,0) gives (-910, 515).
        /// </summary>
        public virtual Vector3 ToLeftTop(Vector3 pos)
        {
            pos.x = -960f + GetLocalScale().x / 2f + pos.x;
            pos.y = 540f - GetLocalScale().y / 2f - pos.y;

            return pos;
        }
    }
}
