/*
 * Reads a binary motion record and plays its frames back onto model hierarchies. The stream holds
 * a four-byte signature and version, three name lists for position bones, rotation bones and blend
 * shapes, then a frame count and per-frame values in the same list order. AddCtrlGameObject binds
 * those names to transforms and blend-shape indices found in a model. SetFrame writes one frame to
 * every bound model through those bindings, so a record must be read before models are added or
 * frames set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Record {

    /// <summary>
    /// One bound model. List positions line up with the record's name lists, and a null transform
    /// or an index of -1 marks a name with no match in the model.
    /// </summary>
    public class GameObjectSet {
        public GameObject root = null;
        public List<Transform> PosBones = new List<Transform>();
        public List<Transform> RotBones = new List<Transform>();
        public List<int> ShapeIdx = new List<int>();
        public SkinnedMeshRenderer ShapeSkin = null;
    }
    public class FrameShape {
        public float weight;
    }
    public class FrameData {
        public List<Vector3> pos = new List<Vector3>();
        public List<Quaternion> rot = new List<Quaternion>();
        public List<FrameShape> shapes = new List<FrameShape>();
    }
    //--------------------------------------------------------------

    public bool interpolation;
    public List<Transform> PosBones = new List<Transform>();
    public List<Transform> RotBones = new List<Transform>();

    private List<string> PosNames = new List<string>();
    private List<string> RotNames = new List<string>();
    private List<string> ShapeNames = new List<string>();
    private List<FrameData> record = new List<FrameData>();

    private List<GameObjectSet> objs = new List<GameObjectSet>();

    /// <summary>
    /// Four single bytes each become one char, followed by a little-endian Int32 version.
    /// </summary>
    static void ReadSignature(BinaryReader reader, out string name, out int ver) {
        name = string.Empty;
        for (int i = 0; i < 4; ++i) {
            name += (char)reader.ReadByte();
        }
        ver = reader.ReadInt32();
    }


    //--------------------------------------------------------------

    static float ReadPos(BinaryReader reader) {
        return reader.ReadSingle();
    }
    static Vector3 ReadVector3(BinaryReader reader) {
        float x = ReadPos(reader);
        float y = ReadPos(reader);
        float z = ReadPos(reader);
        return new Vector3(x, y, z);
    }

    static float ReadRot360(BinaryReader reader) {
        // An unsigned 16-bit value maps onto 0 to 360 degrees, so 16384 gives 90.
        float f = (float)(reader.ReadUInt16());
        return (f * 360) / 65536;
    }

    static float ReadQRot1(BinaryReader reader) {
        // Signed 16 bits are divided by 32767, so 32767 gives 1.0 and -16384 about -0.5. The
        // resulting quaternion is not normalised here.
        int v = (int)(reader.ReadInt16());
        float f = (float)(v);
        return f / 32767;
    }
    static Quaternion ReadQuaternion(BinaryReader reader) {
        float x = ReadQRot1(reader);
        float y = ReadQRot1(reader);
        float z = ReadQRot1(reader);
        float w = ReadQRot1(reader);
        return new Quaternion(x, y, z, w);
    }

    static float ReadWeight(BinaryReader reader) {
        // A byte maps onto 0 to 100, the range Unity uses for blend-shape weights. 255 gives 100
        // and 128 about 50.2.
        int v = (int)(reader.ReadByte()) & 255;
        return (float)(v * 100) / 255;
    }
    static FrameShape ReadShape(BinaryReader reader) {
        return new FrameShape() { weight = ReadWeight(reader) };
    }


    /// <summary>
    /// Each frame is packed as 12 bytes per position, 8 per rotation and 1 per shape. With 2, 3 and
    /// 1 entries, a frame is 24 + 24 + 1 = 49 bytes.
    /// </summary>
    static FrameData ReadFrame(BinaryReader reader,int posNum,int rotNum,int shapeNum) {
        FrameData ret = new FrameData();
        for (int i = 0; i < posNum; ++i) {
            ret.pos.Add(ReadVector3(reader));
        }
        for (int i = 0; i < rotNum; ++i) {
            ret.rot.Add(ReadQuaternion(reader));
        }
        for (int i = 0; i < shapeNum; ++i) {
            ret.shapes.Add(ReadShape(reader));
        }
        return ret;
    }
    static List<string> ReadStrings(BinaryReader reader) {
        List<string> list = new List<string>();
        int cnt = reader.ReadInt32();
        for (int i = 0; i < cnt; ++i) {
            // BinaryReader.ReadString reads a 7-bit-encoded length prefix followed by that many
            // encoded bytes.
            string s = reader.ReadString();
            list.Add(s);
        }
        return list;
    }
    //--------------------------------------------------------------
    public static Record ReadRecord(BinaryReader reader) {
        Record ret = new Record();

        string ext;
        int ver;

        //シグネチャ読み込み
        ReadSignature(reader, out ext, out ver);
        // A wrong signature or version returns null, while a truncated stream throws from the
        // reader instead.
        if (ext != "ICMT") {
            return null;
        }
        if (ver != 0x00010000) {
            return null; 
        }

        //登録ボーン名称類
        ret.PosNames = ReadStrings(reader);
        ret.RotNames = ReadStrings(reader);
        ret.ShapeNames = ReadStrings(reader);

        // A frame count of zero leaves record empty, and SetFrame then returns without touching
        // any model.
        int FrameNum = reader.ReadInt32();
        for (int i = 0; i < FrameNum; ++i) {
            FrameData frame = ReadFrame(reader, ret.PosNames.Count, ret.RotNames.Count, ret.ShapeNames.Count);
            ret.record.Add(frame);
        }

        return ret;
    }

    public static Record ReadRecord(byte[] binary) {
        if(binary==null) { return null; }
        Stream reader = new MemoryStream(binary);
        BinaryReader br = new BinaryReader(reader);

        Record ret = ReadRecord(br);

        br.Close();
        br = null;

        return ret;
    }

    public static Record ReadRecord(TextAsset asset) {
        if (asset == null) { return null; }
        return ReadRecord(asset.bytes);
    }
    //--------------------------------------------------------------
    public static void BoneSets(Transform root, List<string> nlist, ref List<Transform> tlist) {
        if(root==null) { return; }
        if(nlist==null) { return; }
        if(tlist==null) { tlist=new List<Transform>(); }
        while(tlist.Count<nlist.Count) { tlist.Add(null); }

        if (root.name == null) { return; }
        if (root.name.Length <= 0) { return; }

        for (int i = 0; i < nlist.Count; ++i) {
            if(nlist[i]==null) { continue; }
            if(nlist[i].Length<=0) { continue; }
            if(root.name!=nlist[i]) { continue; }
            tlist[i] = root;
            break;
        }

        foreach (Transform t in root) {
            BoneSets(t, nlist, ref tlist);
        }
    }
    //--------------------------------------------------------------
    public static void ShapeSets(Transform root, ref List<int> ilist, ref List<string> nlist, ref SkinnedMeshRenderer skin) {
        if (root == null) { return; }
        if (nlist == null) { return; }
        if (ilist == null) { ilist = new List<int>(); }
        while (ilist.Count < nlist.Count) { ilist.Add(-1); }

        if (root.name == null) { return; }
        if (root.name.Length <= 0) { return; }

        SkinnedMeshRenderer SMR = root.GetComponent<SkinnedMeshRenderer>();
        // Indexes are taken per mesh but only one skin is kept, so indexes from an earlier mesh
        // are cleared when a later mesh is kept.
        if (SMR != null && SMR.sharedMesh.blendShapeCount > 0) {
            if (skin != SMR) {
                for (int i = 0; i < ilist.Count; ++i) { ilist[i] = -1; }
            }
            for (int i = 0; i < nlist.Count; ++i) {
                if (nlist[i] == null) { continue; }
                if (nlist[i].Length <= 0) { continue; }
                for (int n = 0; n < SMR.sharedMesh.blendShapeCount; ++n) {
                    string sname = SMR.sharedMesh.GetBlendShapeName(n);
                    if (sname != nlist[i]) { continue; }
                    ilist[i] = n;
                    break;
                }
            }
            skin = SMR;
        }

        foreach (Transform t in root) {
            ShapeSets(t, ref ilist, ref nlist, ref skin);
        }
    }
    //--------------------------------------------------------------
    public void AddCtrlGameObject(GameObject modelRoot) {
        //重複登録チェック
        if (modelRoot == null) { return; }
        foreach (var p in objs) {
            if (p.root == modelRoot) { return; }
        }

        GameObjectSet set = new GameObjectSet();
        set.root = modelRoot;

        BoneSets(modelRoot.transform, PosNames, ref set.PosBones);
        BoneSets(modelRoot.transform, RotNames, ref set.RotBones);
        ShapeSets(modelRoot.transform, ref set.ShapeIdx, ref ShapeNames, ref set.ShapeSkin);

        objs.Add(set);
    }

    //--------------------------------------------------------------

    public void SetFrame(int frame,float xzMoveScale=1) {

        // With 100 frames, -5 clamps to 0 and 120 clamps to 99. An empty record gives -1 and the
        // method returns.
        if (frame < 0) { frame = 0; }
        if (frame >= record.Count) { frame = record.Count - 1; }

        if (frame < 0) { return; }

        FrameData data = record[frame];
        FrameData prev = data;
        // Interpolation blends only rotations, halfway toward the previous frame. Frame 0 blends
        // with itself.
        if (interpolation) {
            if (frame > 0) { prev = record[frame - 1]; }
        }

        foreach (var f in objs) {
            for (int i = 0; i < f.PosBones.Count; ++i) {
                Transform t = f.PosBones[i];
                if (t == null) { continue; }
                Vector3 v = data.pos[i];
                // Only horizontal motion is scaled. A scale of 0.5 turns (2,1,4) into (1,1,2).
                v.x *= xzMoveScale;
                v.z *= xzMoveScale;
                t.localPosition = v;
            }
            for (int i = 0; i < f.RotBones.Count; ++i) {
                Transform t = f.RotBones[i];
                if (t == null) { continue; }
                if (interpolation) {
                    t.localRotation = Quaternion.Lerp(data.rot[i], prev.rot[i], 0.5f);
                }
                else {
                    t.localRotation = data.rot[i];
                }

            }
            for (int i = 0; i < f.ShapeIdx.Count; ++i) {
                int idx = f.ShapeIdx[i];
                // An index of -1 means no blend shape matched that name. The weight goes to
                // ShapeSkin, the renderer the indexes were taken from.
                if (idx < 0) { continue; }
                f.ShapeSkin.SetBlendShapeWeight(idx, data.shapes[i].weight);

            }
        }
    }
}
