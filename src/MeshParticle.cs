/*
 * Draws many textured quads as one dynamic Unity mesh, each quad driven by a MeshParticleInfo that
 * blends position, size, rotation and colour from start to end values over its time span.
 * MeshParticle holds the list of infos; its update advances every info by a time step, drops those
 * that have ended, and rebuilds the mesh. TapMeshParticle calls that each frame with the frame
 * delta and disposes its game object once the list is empty. TapParticle spawns such objects under
 * the overlay canvas on taps and drags, and TapParticleInfo adds a curved path, a brightness flash
 * and slight shrinking on top of the linear blend.
 */
using System.Collections.Generic;
using UnityEngine;
using Project;

/// <summary>
/// パラメータクラス.
/// </summary>
public class MeshParticleInfo
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public MeshParticleInfo()
    {
        // The defaults give a white 100x100 unrotated quad at the origin with no duration;
        // UpdateSet(0) fills the now values once so they are valid before any update.
        SetColor(Color.white);
        SetPos(Vector3.zero);
        SetRot(0);
        SetSize(new Vector2(100, 100));
        SetTime(0);
        UpdateSet(0);

        // isLoop is still false during the UpdateSet above, so the check 0 >= endTime 0 marks the
        // info ended; isEnd is reset here afterwards.
        isLoop = true;
        isEnd = false;
    }

    /// --------------------------------------------------
    /// <summary>
    /// 現在時間
    /// </summary>
    public float nowTime { get; protected set; }

    /// <summary>
    /// 終了時間
    /// </summary>
    public float endTime { get; protected set; }

    /// <summary>
    /// 現在の座標
    /// </summary>
    public Vector3 nowPos { get; protected set; }

    /// <summary>
    /// 現在の大きさ
    /// </summary>
    public Vector2 nowSize { get; protected set; }

    /// <summary>
    /// 現在の回転
    /// </summary>
    public float nowRot { get; protected set; }

    /// <summary>
    /// 現在のクオータニオン
    /// </summary>
    public Quaternion nowQuaternion{ get; protected set; }

    /// <summary>
    /// 現在の色
    /// </summary>
    public Color nowColor { get; protected set; }

    /// <summary>
    /// ループするかどうか
    /// </summary>
    public bool isLoop;

    /// <summary>
    /// 終了したかどうか
    /// </summary>
    public bool isEnd;

    /// --------------------------------------------------
    /// <summary>
    /// 更新.
    /// </summary>
    /// <param name="percent"></param>
    protected virtual void Update(float percent)
    {
        // percent is the elapsed fraction of the time span, 0 at the start and 1 at the end. Each
        // value is a linear blend, so percent 0.25 gives 75% of the start value plus 25% of the
        // end value.
        float percent2 = 1.0f - percent;
        float percent3 = percent;

        nowPos = startPos * percent2 + endPos * percent3;
        nowSize = startSize * percent2 + endSize * percent3;
        nowRot = startRot * percent2 + endRot * percent3;
        nowColor = startColor * percent2 + endColor * percent3;

        // The rotation angle is in degrees about the -Z axis, so its sense is opposite to a plain
        // Z rotation of the same angle.
        nowQuaternion = Quaternion.AngleAxis(nowRot, new Vector3(0f, 0f, -1f));
    }

    /// <summary>
    /// 時間をセットして更新.
    /// </summary>
    /// <param name="setTime"></param>
    public void UpdateSet(float setTime)
    {
        // With a positive endTime, percent is nowTime/endTime. Looping infos wrap time into the
        // span: with endTime 2, setTime 5 gives nowTime 1 and percent 0.5, and -0.5 wraps to 1.5.
        // Percent is computed before the clamps below, so a non-looping time of 3 of 2 seconds
        // passes percent 1.5 to Update.
        float percent = 0;
        if (endTime > 0)
        {
            nowTime = setTime;
            if (isLoop)
            {
                nowTime %= endTime;
                while(nowTime < 0)
                {
                    nowTime+=endTime;
                }
            }
            percent = nowTime / endTime;
        }
        else
        {
            // A zero or negative endTime holds the info at its start values with percent 0.
            nowTime = 0;
        }

        if(nowTime < 0)
        {
            nowTime = 0;
        }

        // A non-looping info ends once its time reaches endTime; this also ends one whose endTime
        // is zero on its first update.
        if(nowTime >= endTime)
        {
            nowTime = endTime;
            if(isLoop == false)
            {
                isEnd = true;
            }
        }

        Update(percent);
    }

    /// <summary>
    /// 加算して更新.
    /// </summary>
    /// <param name="addtime"></param>
    public void UpdateAdd(float addtime)
    {
        // Steps from the stored time, which may already have been wrapped or clamped by the
        // previous call.
        UpdateSet(nowTime + addtime);
    }

    /// --------------------------------------------------
    /// 個別にセット
    /// --------------------------------------------------
    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
        // The single-value setters make start and end equal, so that value stays constant over the
        // animation.
        SetPos(pos, pos);

    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetSize(Vector2 size)
    {
        SetSize(size, size);
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetRot(float rot)
    {
        SetRot(rot, rot);
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetColor(Color col)
    {
        SetColor(col, col);
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetTime(float endTime)
    {
        // This also restarts the clock at 0.
        SetTime(0, endTime);
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetPos(Vector3 start, Vector3 end)
    {
        startPos = start;
        endPos = end;
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetSize(Vector2 start, Vector2 end)
    {
        startSize = start;
        endSize = end;
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetRot(float start, float end)
    {
        startRot = start;
        endRot = end;
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetColor(Color start, Color end)
    {
        startColor = start;
        endColor = end;
    }

    /// <summary>
    /// パラメータのセット.
    /// </summary>
    public void SetTime(float now, float end)
    {
        nowTime = now;
        endTime = end;
    }


    /// --------------------------------------------------
    /// Param

    /// ポジション
    protected Vector3 startPos = new Vector3();
    protected Vector3 endPos = new Vector3();

    /// サイズ
    protected Vector2 startSize = new Vector3();
    /// <summary>
    /// The Vector3 initialisers convert to Vector2 by dropping z.
    /// </summary>
    protected Vector2 endSize = new Vector3();

    /// 回転角
    protected float startRot;
    protected float endRot;

    /// 色
    protected Color startColor;
    protected Color endColor;

}

/// <summary>
/// Owns a generated mesh and its renderer on its own game object; infos are drawn in list order,
/// with four vertices and two triangles per info.
/// </summary>
public class MeshParticle : MonoBehaviour
{

    Mesh mesh;


    MeshRenderer m_renderer;

    //　メッシュ構成用リスト.
    List<Vector3> vertices;
    List<Vector2> uv;
    List<Color> colors;
    List<int> triangles;

    /// <summary>
    /// 情報.
    /// </summary>
    List<MeshParticleInfo> m_SpriteInfoList = new List<MeshParticleInfo>();

    /// <summary>
    /// Awake runs inside AddComponent, so the mesh and renderer exist before callers use
    /// SetTexture, SetShader, Add or update.
    /// </summary>
    void Awake()
    {
        Init();
        UpdateMesh();
    }

    /// <summary>
    /// 最初の初期化.
    /// </summary>
    void Init()
    {
        vertices = new List<Vector3>();
        uv = new List<Vector2>();
        colors = new List<Color>();
        triangles = new List<int>();

        MeshFilter mf = gameObject.AddComponent<MeshFilter>();
        m_renderer = gameObject.AddComponent<MeshRenderer>();

        mesh = new Mesh();

        mf.mesh = mesh;

        mesh.name = "MeshParticle";

        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        // MarkDynamic tells Unity the mesh is rewritten often, which UpdateMesh does on every
        // update call.
        mesh.MarkDynamic();

        mesh.colors = colors.ToArray();

        Material material = LiveSpriteShader.GetMaterial(LiveSpriteShader.Type.UI);
        m_renderer.material = material;

        // Vertices are placed at each info's position directly, so the transform is reset to
        // identity to keep them in the parent's space.
        transform.position = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        gameObject.layer = LayerMask.NameToLayer("UI");
    } 

    void OnDestroy()
    {
        // The mesh and the renderer's material belong to this object, so both are destroyed with
        // it; sharedMaterial is used because reading material would create another copy.
        if (mesh != null)
        {
            Destroy(mesh);
        }
        if (m_renderer != null)
        {
            Destroy(m_renderer.sharedMaterial);
        }
    }

    /// <summary>
    /// テクスチャのセット.
    /// </summary>
    /// <param name="tex"></param>
    public void SetTexture(Texture tex)
    {
        // Reading material gives this renderer its own material instance, so the texture and
        // shader changes stay on this object.
        m_renderer.material.mainTexture = tex;
    }

    /// <summary>
    /// シェーダーのセット.
    /// </summary>
    /// <param name="shader"></param>
    public void SetShader(Shader shader)
    {
        m_renderer.material.shader = shader;
    }

    /// <summary>
    /// メッシュの更新.
    /// </summary>
    void UpdateMesh()
    {
        // The four lists are reused across calls and refilled from scratch each time.
        vertices.Clear();
        triangles.Clear();
        uv.Clear();
        colors.Clear();

        int index = 0;
        for(int i = 0; i < m_SpriteInfoList.Count;++i)
        {
            MeshParticleInfo info = m_SpriteInfoList[i];

            // right and up are half-extent vectors rotated by the info's quaternion. For a 100x100
            // quad at 0 degrees, the four corners added below are, in order, (-50,-50), (50,-50),
            // (50,50) and (-50,50) around nowPos.
            Vector3 right = info.nowQuaternion * new Vector3(info.nowSize.x / 2.0f, 0, 0);
            Vector3 up = info.nowQuaternion * new Vector3(0, info.nowSize.y / 2.0f, 0);

            Vector3 ltPos = -right - up;
            Vector3 rtPos = right - up;
            Vector3 lbPos = right + up;
            Vector3 rbPos = -right + up;

            Color col = info.nowColor;

            vertices.Add(info.nowPos + new Vector3(ltPos.x, ltPos.y, ltPos.z));
            colors.Add(col);
            vertices.Add(info.nowPos + new Vector3(rtPos.x, rtPos.y, rtPos.z));
            colors.Add(col);
            vertices.Add(info.nowPos + new Vector3(lbPos.x, lbPos.y, lbPos.z));
            colors.Add(col);
            vertices.Add(info.nowPos + new Vector3(rbPos.x, rbPos.y, rbPos.z));
            colors.Add(col);
            
            // The UVs (0,0), (1,0), (1,1), (0,1) follow that same corner order, mapping the whole
            // texture onto each quad.
            uv.Add(Vector2.zero);
            uv.Add(Vector2.right);
            uv.Add(Vector2.one);
            uv.Add(Vector2.up);
            
            // Two triangles, 0-1-2 and 0-2-3, cover each quad, offset by index, which advances
            // four vertices per info.
            triangles.Add(index);
            triangles.Add(index + 1);
            triangles.Add(index + 2);
            triangles.Add(index);
            triangles.Add(index + 2);
            triangles.Add(index + 3);
            
            index += 4;
        }
        
        // mesh.Clear() comes before SetVertices so old triangle indices never refer past a shorter
        // vertex list. With no infos, only the triangles are emptied, which leaves nothing to
        // draw.
        if (m_SpriteInfoList.Count > 0)
        {
            mesh.Clear();
            
            mesh.SetVertices(vertices);
            mesh.SetUVs(0, uv);
            mesh.SetColors(colors);
            mesh.SetTriangles(triangles, 0);
            
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
        }
        else
        {
            mesh.triangles = null;
        }
    }

    /// <summary>
    /// スプライト情報の追加.
    /// </summary>
    /// <param name="info"></param>
    public MeshParticleInfo Add(MeshParticleInfo info)
    {
        // Returns the same info so the caller can keep configuring it.
        m_SpriteInfoList.Add(info);
        return info;
    }

    /// <summary>
    /// スプライト情報の削除.
    /// </summary>
    /// <param name="info"></param>
    public void Remove(MeshParticleInfo info)
    {
        m_SpriteInfoList.Remove(info);
    }

    /// <summary>
    /// スプライト情報の削除.
    ///　配列アクセス最適化用.
    /// </summary>
    /// <param name="index"></param>
    public void Remove(int index)
    {
        m_SpriteInfoList.RemoveAt(index);
    }

    /// <summary>
    /// 全削除.
    /// </summary>
    public void Clear()
    {
        m_SpriteInfoList.Clear();
    }

    /// <summary>
    /// パーティクルの情報の数.
    /// </summary>
    public int length
    {
        get
        {
            return m_SpriteInfoList.Count;
        }
    }

    /// <summary>
    /// パーティクルの情報アクセス.
    /// </summary>
    public MeshParticleInfo this[int a]
    {
        get
        {
            return m_SpriteInfoList[a];
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    /// <param name="addtime"></param>
    public void update(float addtime)
    {
        // The loop runs from the end so removing an ended info does not skip the next one; null
        // entries are left in the list.
        for(int i = length-1; i >= 0;--i)
        {
            MeshParticleInfo info = m_SpriteInfoList[i];
            if(info == null)
            {
                continue; 
            }

            info.UpdateAdd(addtime);
            if (info.isEnd)
            {
                Remove(info);
            }
        }
        // The mesh is rebuilt once, after all infos have advanced.
        UpdateMesh();
    }
}

/// <summary>
/// タップした時のエフェクト.
/// </summary>
public class TapMeshParticle : MeshParticle
{
    /// <summary>
    /// Advances by the frame delta; once every particle has ended, the game object is disposed, so
    /// each burst cleans itself up.
    /// </summary>
    void Update()
    {
        update(Time.deltaTime);

        if(length == 0)
        {
            gameObject.Dispose();
        }
    }
}


/// <summary>
/// A static spawner for tap effects. A tap starts a 50-star burst, and each drag step far enough
/// from the last spawn point adds a 10-star burst; all bursts share one texture and colour table.
/// </summary>
public static class TapParticle
{
    /// リセット時の座標.
    static readonly Vector3 RESET = new Vector3(float.MaxValue, float.MaxValue);

    /// 色.
    static readonly Color[] color = new Color[]
    {
        new Color((float)231 / 255, (float)70 / 255, (float)184 / 255, 255 / 255f),
        new Color((float)231 / 255, (float)200 / 255, (float)70 / 255, 255 / 255f),
        new Color((float)89 / 255, (float)231 / 255, (float)70 / 255, 255 / 255f),
        new Color((float)71 / 255, (float)231 / 255, 0.92f, 255 / 255f),
        new Color((float)136 / 255, (float)70 / 255, 1.155f, 255 / 255f),
    };

    /// <summary>
    /// oldPos starts at the far-off RESET point, so the first move is never within range of it.
    /// </summary>
    static Vector3 oldPos = RESET;
    static float StartTime = 0;
    static float MaxTime = 1.5f; // 終了時間。
    static float MinTime = 0.8f; // 最短時間

    /// <summary>
    /// The texture is loaded once, when the class is first used, and shared by every spawned
    /// object.
    /// </summary>
    static Texture2D texture = Resources.Load<Texture2D>("star018");

    /// <summary>
    /// 最初の座標を登録
    /// </summary>
    /// <param name="pos"></param>
    public static void SetTapPos(Vector3 pos)
    {
        float nowTime = Time.realtimeSinceStartup;

        oldPos = pos;

        // A tap burst uses 50 stars, a wider spread of 1.3 and the full MaxTime.
        Create(pos, 50, 1.3f, MaxTime);
        
    }

    /// <summary>
    /// ムーブの登録
    /// </summary>
    /// <param name="pos"></param>
    public static void SetMovePos(Vector3 pos)
    {
        // Move bursts get shorter the longer it has been since StartTime, losing one second per
        // eight seconds elapsed, clamped between MinTime and MaxTime. For example, 4 seconds gives
        // 1.5 - 0.5 = 1.0.
        float time = MaxTime - ((Time.realtimeSinceStartup - StartTime) / 8);
        time = Mathf.Max(time, MinTime);
        time = Mathf.Min(time, MaxTime);

        // Moves under 0.1 units from the last spawn point spawn nothing and leave oldPos
        // unchanged, so a slow drag builds up distance until a burst fires.
        if (oldPos.Equals(pos) == true || Vector3.Distance(pos, oldPos) < 0.1f)
        {
            return;
        }

        Create(pos, 10, 1f, time);

        oldPos = pos;
    }

    /// <summary>
    /// 生成.
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="num"></param>
    /// <param name="moveScale"></param>
    /// <param name="time"></param>
    static void Create(Vector3 pos, int num, float moveScale, float time)
    {
        if(Project.Unity.Scene.Canvas.Overlay.activeSelf == false || Project.Unity.Scene.Root.activeSelf == false)
        {
            return; // 見えない時は表示しない.
        }

        GameObject obj = new GameObject("TapParticle");
        // AddComponent runs Awake here, building the mesh and renderer that SetTexture and
        // SetShader use next.
        TapMeshParticle particle = obj.AddComponent<TapMeshParticle>();
        particle.SetTexture(texture);
        particle.SetShader(Shader.Find("Custom/tap_particle"));

        float scale = 0.4f;

        for (int i = 0; i < num; ++i)
        {
            TapParticleInfo info = new TapParticleInfo();
            particle.Add(info);

            /// 移動量の決定.
            Vector3 moveScaleVec = new Vector3((UnityEngine.Random.value - 0.5f) * 1.5f, (UnityEngine.Random.value - 0.5f) * 1.5f) * moveScale * time;
            // Each star drifts to a random offset whose x and y each lie within ±0.75 × moveScale
            // × time; a tap burst (1.3, 1.5 s) reaches up to about ±1.46 units.
            info.SetPos(pos, pos + moveScaleVec);

            /// サイズの決定
            float size = scale * (UnityEngine.Random.value * 0.5f + 0.75f);
            // The size is 0.4 times a random factor from 0.75 to 1.25, giving a square of 0.3 to
            // 0.5 units.
            Vector2 sizeVec = new Vector2(size, size);
            info.SetSize(sizeVec);

            /// 色の決定
            Color col = color[UnityEngine.Random.Range(0, color.Length)];
            // Stars start at half the chosen colour's brightness and blend toward 1.5 times it,
            // with alpha falling to 0.1.
            Color startcol = new Color(col.r / 2, col.g / 2, col.b / 2, col.a);
            Color endcol = new Color(col.r * 3 / 2, col.g * 3 / 2, col.b * 3 / 2, 0.1f);
            info.SetColor(startcol, endcol);

            /// タイムの決定
            info.SetTime(UnityEngine.Random.value, time);

            // The start time is random in [0, 1), so stars begin part-way through their span; one
            // whose start is at or past time ends on its first update and is removed on the next.
            info.isLoop = false;
            // firstInit must follow SetPos because it caches the path that the curve uses;
            // UpdateAdd(0) then fills the now values before the first frame.
            info.firstInit();
            info.UpdateAdd(0);
        }

        obj.layer = Project.Unity.Scene.Canvas.Overlay.layer;
        // The burst takes the overlay canvas's layer and parent and a fixed sorting order.
        obj.GetComponent<MeshRenderer>().sortingOrder = 6001;
        obj.transform.SetParent(Project.Unity.Scene.Canvas.Overlay.transform);
    }

    /// <summary>
    /// 全部を殺す関数.
    /// </summary>
    public static void DisposeAll()
    {
        // FindObjectsOfType returns only active objects, so this disposes the bursts currently
        // running.
        TapMeshParticle[] objList = UnityEngine.Object.FindObjectsOfType<TapMeshParticle>();
        if (objList != null)
        {
            foreach(TapMeshParticle a in objList)
            {
                a.gameObject.Dispose();
            }
        }
    }
}

/// <summary>
/// タップした時の星の軌道用.
/// </summary>
public class TapParticleInfo : MeshParticleInfo
{
    public TapParticleInfo() : base()
    {

    }

    Vector3 addVec;
    float poslength;

    public void firstInit()
    {
        // Caches the straight path and its squared length once; Update reads both, so without this
        // call both stay zero and the curve terms have no effect.
        addVec = endPos - startPos;
        poslength = addVec.sqrMagnitude;
    }

    protected override void Update(float percent)
    {
        base.Update(percent);

        /// 色の変更.
        float a;
        // The brightness multiplier is ((1.05 - percent)·2)^3 with a floor of 1. At percent 0 it
        // is 2.1^3 ≈ 9.26, and it drops to 1 at percent 0.55 and stays there; alpha is left
        // unchanged.
        a = 1.05f - percent;
        a = a * 2;
        a = a * a * a;

        if(a < 1.0f)
        {
            a = 1.0f;
        }

        nowColor = nowColor * new Color(a, a, a, 1);

        /// 二次関数の変更.
        a = percent;
        float b;

        b = a * a;

        // With b = percent², the position is pulled back along the path by 0.4·b and lifted in y
        // by 0.2·poslength·b². At percent 1 the star sits 60% of the way along the path,
        // 0.2·poslength above it.
        nowPos = nowPos - addVec * 0.4f * b;
        nowPos = nowPos + new Vector3(0, poslength * 0.2f * b * b);

        /// サイズの変更.
        a = 1.0f - percent * 0.1f;
        b = a * a;
        nowSize = nowSize * b * b;
    }
}
