/*
 * Draws confetti as one dynamic mesh holding a coloured triangle per piece, fed by emitters that
 * add registers. Each update call moves, spins and ages the pieces, drops those below y = 0 or out
 * of time, and rebuilds the mesh. Only then does each emitter spawn pieces, so new pieces first
 * appear in the mesh on the next call. Until Start builds the mesh object, and again after Remove,
 * Add and update return at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiveEffectConfetti : MonoBehaviour
{
    private class Confetti
    {
        public Vector3 m_pos = new Vector3();
        public Color m_col;
        public Quaternion m_rot = Quaternion.identity;
        public Vector3 m_force = new Vector3();
        public Quaternion m_angforce = new Quaternion();
        public float disptime;
    }

    private List<Confetti> m_ConfettiList = new List<Confetti>();

    private GameObject m_MeshObject;
    private Mesh mesh;
    private List<Vector3> vertices;
    private List<Vector2> uv;
    private List<Color> colors;
    private List<int> triangles;
    
    /// <summary>
    /// Start calls this while the lists are still empty, so the mesh begins with no geometry; the
    /// Sprites/Default material shows the per-vertex colours.
    /// </summary>
    GameObject InitMesh()
    {
        GameObject meshObj = new GameObject("test");
        MeshFilter mf = meshObj.AddComponent<MeshFilter>();
        MeshRenderer mr = meshObj.AddComponent<MeshRenderer>();
        mesh = new Mesh();
        mf.mesh = mesh;
        mesh.MarkDynamic();
        mesh.name = "Confetti";
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.colors = colors.ToArray();
        Material mat = new Material(Shader.Find("Sprites/Default"));
        mr.material = mat;
        meshObj.transform.position = Vector3.zero;
        meshObj.transform.localRotation = Quaternion.identity;
        meshObj.transform.localScale = Vector3.one;
        meshObj.layer = 0;
        return meshObj;
    }

    /// <summary>
    /// Cap on live pieces; at the cap Add drops the oldest piece, at index 0.
    /// </summary>
    static int max = 1000;
    void UpdateMesh()
    {
        if (m_MeshObject == null)
        {
            return;
        }
        vertices.Clear(); 
        triangles.Clear();
        colors.Clear();
        int num = 0;
        for (int i = 0; i < m_ConfettiList.Count; ++i)
        {
            Confetti con = m_ConfettiList[i];
            Vector3 pos0 = con.m_rot * (new Vector3(0.04f, 0f)) ;
            Vector3 pos1 = con.m_rot * (new Vector3(0f, 0.02f)) ;
            // The third vertex sits sqrt(3) times 0.02, about 0.035, along the rotated y axis,
            // above a base that runs from -0.04 to 0.04 along the rotated x axis.
            float l = Mathf.Sqrt(3f);
            Vector3 v0 = -pos0;
            Vector3 v1 = pos0;
            Vector3 v2 = pos1 * l;
            Color col = con.m_col;
            // Alpha scales with remaining time below 0.5 seconds: a disptime of 0.25 gives d = 0.5
            // and halves the alpha; negative times clamp to fully transparent.
            if(con.disptime < 0.5f)
            {
                float d = con.disptime * 2f;
                if(d < 0f)
                {
                    d = 0f;
                }
                col = new Color(col.r, col.g, col.b, col.a * d);
            }
            vertices.Add(con.m_pos + new Vector3(v0.x, v0.y, v0.z));
            colors.Add(col);
            vertices.Add(con.m_pos + new Vector3(v1.x, v1.y, v1.z));
            colors.Add(col);
            vertices.Add(con.m_pos + new Vector3(v2.x, v2.y, v2.z));
            colors.Add(col);
            triangles.Add(num);
            triangles.Add(num + 1);
            triangles.Add(num + 2);
            num += 3;
        }
        if(m_ConfettiList.Count > 0)
        {
            // Clearing first lets the vertex count shrink without the old triangle list pointing
            // past the end of the new vertices.
            mesh.Clear();
            mesh.SetVertices( vertices );
            mesh.uv = null;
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
    void Start()
    {
        vertices = new List<Vector3>();
        uv = new List<Vector2>();
        colors = new List<Color>();
        triangles = new List<int>();
        if (m_MeshObject == null)
        {
            m_MeshObject = InitMesh();
        }
        UpdateMesh();
    }

    private void Add(Vector3 pos, Vector3 forceMin, Vector3 forceMax, float disptime)
    {
        if(m_MeshObject == null)
        {
            return;
        }
        if(m_ConfettiList.Count >= max)
        {
            m_ConfettiList.RemoveAt(0);
        }
        Confetti con = new Confetti();
        m_ConfettiList.Add( con );
        // Both bounds are ints, so the integer overload runs and the angle is a whole number from
        // 0 to 359.
        float rotx = Random.Range(0, 360);
        float roty = 0f;
        float rotz = Random.Range(0, 360);
        con.m_pos = pos;
        con.m_rot = Quaternion.Euler(rotx, roty, rotz);
        con.m_col = Color.HSVToRGB(Random.Range(0f, 1f), Random.Range(0.75f, 1f), Random.Range(0.8f, 1f));
        con.m_col.r = con.m_col.r * 1.5f;
        con.m_col.g = con.m_col.g * 1.5f;
        con.m_col.b = con.m_col.b * 1.5f;
        con.m_force = new Vector3(Random.Range(forceMin.x, forceMax.x), Random.Range(forceMin.y, forceMax.y), Random.Range(forceMin.z, forceMax.z));
        // A fixed one-degree turn about the local x axis, applied once per update call whatever
        // the frame time.
        con.m_angforce = Quaternion.Euler(1f, 0f, 0f);
        con.disptime = disptime;
    }

    public void update(float deltaTime)
    {
        float delta = deltaTime;
        if (m_MeshObject == null)
        {
            return;
        }
        // Steps of zero or less do nothing, and steps above one second are clamped so that the
        // damping factor 1 - delta never goes negative.
        if(delta <= 0f)
        {
            return;
        }
        if(delta > 1f)
        {
            delta = 1f;
        }
        foreach(Confetti con in m_ConfettiList)
        {
            // Damping, then gravity of 1.5 per second, then movement: with delta 0.5 and force (0,
            // 1, 0), the force becomes (0, -0.25, 0) and the piece drops 0.125.
            con.m_force = con.m_force * (1f - delta);
            con.m_force = con.m_force + new Vector3(0f, -delta * 1.5f, 0f);
            con.m_pos = con.m_pos + con.m_force * delta;
            con.m_rot = con.m_rot * con.m_angforce;
            // Lifetime uses the unclamped deltaTime, unlike the physics above.
            con.disptime = con.disptime - deltaTime;
        }
        for (int i = m_ConfettiList.Count - 1; i >= 0; i--)
        {
            Confetti con = m_ConfettiList[i];
            if (con.m_pos.y < 0f || con.disptime < 0f)
            {
                m_ConfettiList.RemoveAt(i);
            }
        }
        UpdateMesh();
        for(int i=0; i<infoList.Count; i++)
        {
            EffectInfo inf = infoList[i];
            inf.endtime -= deltaTime;
            // volume is added once per call, not per second, and the fraction carries over: with
            // volume 0.4 the third call reaches 1.2, spawns one piece and keeps 0.2.
            inf.volumecount = inf.volumecount + inf.volume;
            while(inf.volumecount >= 1f)
            {
                // Each piece lives for the emitter's remaining endtime less up to 0.3 seconds, so
                // later pieces get shorter lives.
                Add(inf.pos, inf.forceMin, inf.forceMax, inf.endtime + UnityEngine.Random.Range(-0.3f, 0f));
                inf.volumecount--;
            }
            inf.time -= deltaTime;
        }
        for(int i=infoList.Count-1; i>=0; i--)
        {
            // An emitter still spawns during the call in which its time runs out, and is removed
            // after that.
            if(infoList[i].time <= 0f)
            {
                infoList.RemoveAt(i);
            }
        }
    }
    public void Remove()
    {
        GameObject.Destroy(m_MeshObject);
        m_MeshObject = null;
    }

    private class EffectInfo
    {
        public int type;
        public float time;
        public float endtime;
        public Vector3 pos;
        public Vector3 forceMin;
        public Vector3 forceMax;
        public float volume;
        public float volumecount;
    }

    List<EffectInfo> infoList = new List<EffectInfo>();

    /// <summary>
    /// Any emitter of the same type is removed even when the new one is then rejected, so a call
    /// with volume 0 or negative time just stops that type.
    /// </summary>
    public void add(int type, Vector3 pos, Vector3 forceMin, Vector3 forceMax, float time, float endTime, float volume)
    {
        for(int i=infoList.Count-1; i>=0; i--)
        {
            if(infoList[i].type == type)
            {
                infoList.RemoveAt(i);
            }
        }
        if(volume <= 0f)
        {
            return;
        }
        if(time < 0)
        {
            return;
        }
        EffectInfo info = new EffectInfo();
        info.type = type;
        info.time = time;
        info.endtime = endTime;
        info.pos = pos;
        info.forceMin = forceMin;
        info.forceMax = forceMax;
        info.volume = volume;
        info.volumecount = 0f;
        infoList.Add(info);
    }
}
