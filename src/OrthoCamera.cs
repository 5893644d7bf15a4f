/*
 * Keeps an orthographic camera fitted to a 1920 x 1080 design area so the whole area stays
 * visible. The extra screen space on the wider or taller side is reported in fullSize. UpdateEvent
 * recomputes only when the screen size differs from lastSize.
 */
using UnityEngine;
using Live;
using Project;

public class OrthoCamera : MonoBehaviour, LiveImpl
{
    /// <summary>
    /// 最後のサイズ
    /// </summary>
    public Vector2 lastSize;

    /// <summary>
    /// 表示するサイズ
    /// </summary>
    public Vector2 dispSize;

    /// <summary>
    /// フルに使って表示するサイズ
    /// </summary>
    public Vector2 fullSize;

    private Camera m_camera;

    /// <summary>
    /// 生成
    /// </summary>
    private void Awake()
    {
        // カメラを取得
        m_camera = GetComponent<Camera>();

        // Orthoグラフィックに設定
        m_camera.orthographic = true;

        // サイズ更新
        lastSize = Vector2.zero;
        dispSize = new Vector2(1920f, 1080f);
        CalcFullSize();
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public void UpdateEvent()
    {
        if(lastSize.x == Screen.width && lastSize.y == Screen.height )
        {
            return;
        }

        // サイズ更新
        CalcFullSize();
    }

    /// <summary>
    /// 幅いっぱいに表示出来るサイズ計算
    /// </summary>
    private void CalcFullSize()
    {
        // These are the scale factors per axis. A 2560 x 1080 screen gives 1.333 and 1, so the
        // size stays 540 and fullSize is 2560 x 1080. A 1440 x 1080 screen gives 0.75 and 1, so
        // the size becomes 540 / 0.75 = 720 and fullSize is 1920 x 1440.
        float screenAspect = (float)Screen.width / dispSize.x;
        float dispAspect = (float)Screen.height / dispSize.y;

        // Equal ratios take the else branch with a factor of 1, which gives the same result as
        // this branch.
        if( screenAspect > dispAspect )
        {
            // 基準の高さを設定
            m_camera.orthographicSize = dispSize.y / 2f;

            // 幅をいっぱいに表示するためにのびる高さを計算
            fullSize.x = dispSize.x * (screenAspect / dispAspect);
            fullSize.y = dispSize.y;
        }
        else
        {
            // 基準の高さを設定
            m_camera.orthographicSize = dispSize.y / 2f * (dispAspect / screenAspect);

            // 高さをいっぱいに表示するためにのびる幅を計算
            fullSize.x = dispSize.x;
            fullSize.y = dispSize.y * (dispAspect / screenAspect);
        }

        // サイズを保存
        lastSize.x = Screen.width;
        lastSize.y = Screen.height;
    }

    /// <summary>
    /// 解放
    /// </summary>
    public void Dispose()
    {
        this.gameObject.Dispose();
    }

    /// <summary>
    /// アクティブ制御
    /// </summary>
    /// <param name="isActive">アクティブか</param>
    public void ActiveControl(bool isActive)
    {
        this.gameObject.ActiveControl(isActive);
    }

}
