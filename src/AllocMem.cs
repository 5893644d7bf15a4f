/*
 * Draws a small box and text label on screen during play mode, with an optional frames-per-second
 * reading that is recomputed about once per second.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 挂载该组件到任何想要显示数据的gameObject上
/// </summary>
[ExecuteInEditMode]
public class AllocMem : MonoBehaviour
{

	//参数设置
	public bool show = true;	//显示或关闭内存面板
	public bool showFPS;		//是否显示FPS

	private GUIStyle m_GUIStyle;
	private GUIStyleState m_GUIStyleState;

	//帧率记录
	private float m_FPSTimeCount = 0f;
	private int m_FPSCount = 0;
	private float m_FPS;

	public void Start()
	{
		// With layout off, OnGUI gets no Layout event; only fixed Rect calls are used here.
		useGUILayout = false;
		m_GUIStyle = new GUIStyle ();
		m_GUIStyle.fontSize = 23;
		m_GUIStyleState = new GUIStyleState ();
		m_GUIStyleState.textColor = Color.white;
		m_GUIStyle.normal = m_GUIStyleState ;
	}

	public void OnGUI(){

		if (!show || !Application.isPlaying)
			return;
		StringBuilder sb = new StringBuilder();

        {

            m_FPSTimeCount += Time.deltaTime;
            m_FPSCount++;
            // Once at least a second has built up, the rate is calls divided by elapsed time, so
            // 61 calls over 1.02 s give about 59.8; then both counters restart.
            if (m_FPSTimeCount >= 1)
            {
                m_FPS = m_FPSCount / m_FPSTimeCount;
                m_FPSTimeCount = 0f;
                m_FPSCount = 0;
            }
            if (showFPS)
                sb.Append("\n" + m_FPS.ToString("0.0") + " fps");
        }

        GUI.Box(new Rect(140, 5, 128, 64), string.Empty);
        GUI.Label(new Rect(150, 0, 128, 64), sb.ToString(), m_GUIStyle);
	}
}
