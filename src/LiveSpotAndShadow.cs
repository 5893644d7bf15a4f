/*
 * Turns the object itself into a flat textured quad that follows a character's foot bones on the
 * ground, as either a spot light or a shadow. The spot and shadow textures are static and shared
 * by all instances, loaded in Awake and counted so that only the last OnDestroy drops them.
 * InitSpot or InitShadow must be called after AddComponent, because LateUpdate reads the foot bone
 * they set.
 */
using UnityEngine;

public class LiveSpotAndShadow : MonoBehaviour {
    static private Texture ShadowTexture;
    static private Texture SpotTexture=null;
    /// <summary>
    /// Counts instances that have loaded the shared textures. InitTexture increments it and Remove
    /// decrements it.
    /// </summary>
    private static int count = 0;

    //---------------------------------------------------
    private void InitTexture() {
        count++;
        Debug.Log("Init Spot&Shadow Texture");
        ShadowTexture = Resources.Load("Shader/shadow") as Texture;
        SpotTexture = Resources.Load("Shader/spot") as Texture;
    }

    private void Remove() {
        // If both textures are already gone, the counter is reset rather than decremented, so it
        // cannot go negative.
        if (ShadowTexture == null && SpotTexture == null) {
            count = 0;
            return;
        }

        count--;
        // With three instances the count is 3. The first two destroys leave 2 and then 1, and only
        // the third reaches 0 and clears both references.
        if (count > 0) { return; }

        Debug.Log("Destroy Spot&Shadow Texture");
        SpotTexture = null;
        ShadowTexture = null;
    }

    //---------------------------------------------------
    private GameObject m_MeshObject;
    /// <summary>
    /// The mesh and renderer are added to this object itself, so the returned GameObject is always
    /// this component's own object.
    /// </summary>
    private GameObject InitMesh(bool shadow, float scale, Color col) {
        GameObject parent;
        parent = gameObject;

        MeshFilter meshFilter = parent.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = parent.AddComponent<MeshRenderer>();
        //頂点座標
        Vector3[] vertices = new Vector3[]{
            new Vector3(-1, 0.05f, -1),
            new Vector3( 1, 0.05f, -1),
            new Vector3( 1, 0.05f,  1),
            new Vector3(-1, 0.05f,  1)
        };
        //uv座標
        Vector2[] uv = new Vector2[]{
            new Vector3( 0, 0 ),
            new Vector3( 1, 0 ),
            new Vector3( 1, 1 ),
            new Vector3( 0, 1 )
        };
        //使用される三角形
        int[] triangles = new int[]{
            0, 2, 1,
            0, 3, 2
        };

        //メッシュ
        Mesh mesh = new Mesh();
        meshFilter.mesh = mesh;

        // The quad spans -1 to 1 in X and Z, sits 0.05 above y = 0 to stay just over the floor,
        // and uses two triangles sharing vertices 0 and 2.
        mesh.name = shadow ? "shadow" : "spot";
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        //マテリアル
        Material material = new Material(Shader.Find(shadow ? "Custom/shadow" : "Custom/spot"));
        meshRenderer.material = material;

        //位置とサイズ
        meshRenderer.material.mainTexture = shadow ? ShadowTexture : SpotTexture;
        // The texture comes from the static fields as they are at this moment, so Awake's load
        // must already have run.
        meshRenderer.material.color = col;

        parent.transform.position = Vector3.zero;
        // The quad turns 45 degrees about Y, and scale applies to X and Z only. A scale of 0.5
        // therefore gives a 1 by 1 square.
        parent.transform.localRotation = Quaternion.AngleAxis(45, new Vector3(0, 1, 0));
        parent.transform.localScale = new Vector3(scale, 1, scale);
        parent.layer = 0;

        return parent;
    }
    //---------------------------------------------------
    public Transform find(Transform root,string name) {
        if (root.name == name) { return root; }
        foreach (Transform ct in root) {
            Transform ret = find(ct, name);
            if (ret != null) { return ret; }
        }
        return null;
    }
    Transform foot, foot2;
    Vector3 footAddPos;
    /// <summary>
    /// A spot follows the midpoint of both feet and is offset by pos.
    /// </summary>
    public void InitSpot(Transform chrRoot, Vector3 pos, float scale) {
        foot = find(chrRoot, "Char_LeftFoot");
        foot2 = find(chrRoot, "Char_RightFoot");
        footAddPos = pos;
        m_MeshObject = InitMesh(false, scale, new Color(1, 1, 0.75f, 0.4f));
    }
    /// <summary>
    /// A shadow tracks a single named bone; foot2 is not set here.
    /// </summary>
    public void InitShadow(Transform chrRoot, string name, Vector3 pos, float scale) {
        foot = find(chrRoot, name);
        footAddPos = pos;
        m_MeshObject = InitMesh(true, scale, new Color(1, 1, 1, 0.25f));
    }
    //---------------------------------------------------
    private void Awake() {
        // Awake runs during AddComponent on an active object, before InitSpot or InitShadow can
        // assign m_MeshObject. The textures are therefore loaded before InitMesh reads them.
        if (m_MeshObject == null) { InitTexture(); }
    }
    private void LateUpdate() {
        // Runs after animation, so the feet are in their final pose. Feet at (0,0.1,0) and
        // (0.2,0.3,0) average to (0.1,0.2,0); y is flattened to 0 and footAddPos is added.
        Vector3 v = foot.transform.position;
        if (foot2 != null) {
            v = (v + foot2.transform.position) / 2;
        }
        v.y = 0;
        transform.position = v + footAddPos;
    }
    //---------------------------------------------------
    void OnDestroy() {
        Remove();
    }
}
