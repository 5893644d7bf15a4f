/*
 * Builds one dynamic strip mesh of MAX quads (MAX + 1 rows of two vertices) on its own GameObject
 * and reshapes it into one of three forms. UpdateLong bends a long note along a quarter circle
 * from the tap position toward the line's start position. UpdateSlide tapers a slide strip and
 * rotates it toward an end point, and UpdateLink lays a fixed-width strip along x and rotates it
 * the same way. Init must run first, because it creates the mesh, the vertex and UV lists and the
 * triangle indices that every update reuses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Live
{
    /// <summary>
    /// ロングノートのメッシュ
    /// </summary>
    public class LongNoteMesh : LiveUIBase
    {
        /// <summary>
        /// MAX is the number of quad segments; there are MAX + 1 = LENGTH vertex rows, so the mesh
        /// has 2 * LENGTH = 22 vertices and MAX * 6 = 60 triangle indices.
        /// </summary>
        public const int MAX = 10;                 // 6のほうが綺麗かなー？ 10にしてもそんなんよくね
        private const int LENGTH = MAX + 1;
        /// <summary>
        /// MAX_CALC is 10 / 11 ≈ 0.909, which is the vertexY of the last row, because the update
        /// loops divide the row index by MAX + 1 rather than by MAX.
        /// </summary>
        public const float MAX_CALC = (float)MAX / LENGTH;
        private const float m_startTime = 0.0f;
        private const float m_endTime = 1.0f;

        private Mesh m_mesh;
        private Material m_material;
        /// <summary>
        /// Holds the texture height after Init rounds it up to a power of two; UpdateLink derives
        /// the strip thickness from it.
        /// </summary>
        private int m_height;

        /// <summary>
        /// Each list holds 2 * LENGTH entries, and row i uses indices 2i and 2i + 1; the update
        /// methods overwrite these entries in place before passing the lists to the mesh.
        /// </summary>
        private List<Vector3> m_vertices = null;
        private List<Vector2> m_uv = null;

        private GameObject m_parent;
        private Transform m_transform;

        // 使用しているか
        private bool m_isUse = true;
        public bool IsUse { get { return m_isUse; } private set { m_isUse = value; } }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="tex">テクスチャ</param>
        public static LongNoteMesh Create(Texture2D tex)
        {
            LongNoteMesh longNoteMesh = new LongNoteMesh();

            // 作成
            longNoteMesh.Init(tex);

            return longNoteMesh;
        }

        // GameObject の 初期化
        public void Init(Texture2D tex)
        {
            // The group object carries the MeshFilter and MeshRenderer, and its transform is what
            // the update methods move and rotate.
            m_parent = GraphicsControl.CreateGroup(GetType().Name);
            this.Add(m_parent);
            m_transform = m_parent.transform;
            m_parent.layer = LiveCommon.LayerIndex;

            // メッシュを作成
            m_mesh = new Mesh();
            m_mesh.name = GetType().Name;
            // Marked dynamic because every update call rewrites the vertices.
            m_mesh.MarkDynamic();
            MeshFilter meshFilter = m_parent.AddComponent<MeshFilter>();
            meshFilter.mesh = m_mesh;

            // マテリアル
            m_material = LiveSpriteShader.GetMaterial(LiveSpriteShader.Type.LongNoteLineMesh);

            // 2のべき乗に調整する
            int width = tex.width;
            // A side that is not a power of two is rounded up, so a 100 x 60 texture becomes 128 x
            // 64. The texture is rescaled only when either side changed; otherwise it is used as
            // is.
            if (!Mathf.IsPowerOfTwo(width))
            {
                width = Mathf.NextPowerOfTwo(width);
            }
            m_height = tex.height;
            if (!Mathf.IsPowerOfTwo(m_height))
            {
                m_height = Mathf.NextPowerOfTwo(m_height);
            }
            if (width != tex.width || m_height != tex.height)
            {
                m_material.mainTexture = GraphicsControl.ScaleTexture(tex, width, m_height);
            }
            else
            {
                m_material.mainTexture = tex;
            }

            // MeshRendererを設定
            MeshRenderer meshRenderer = m_parent.AddComponent<MeshRenderer>();
            meshRenderer.material = m_material;
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
            meshRenderer.useLightProbes = false;
            meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

            // 頂点
            int vertexMax = (MAX + 1) * 2;  
            // All 22 vertices and UVs start at zero so the mesh has its full size before the first
            // update; later calls only overwrite these entries and never add or remove any.
            m_vertices = new List<Vector3>(vertexMax);
            for (int index = 0; index < vertexMax; index++)
            {
                m_vertices.Add(Vector3.zero);
            }

            // UV
            m_uv = new List<Vector2>(vertexMax);
            for (int index = 0; index < vertexMax; index++)
            {
                m_uv.Add(Vector2.zero);
            }

            // 情報を設定
            m_mesh.SetVertices(m_vertices);
            m_mesh.SetUVs(0, m_uv);
            // Triangles are set only here, and the updates never call SetTriangles, so both lists
            // must keep exactly 22 entries.
            m_mesh.SetTriangles(CreateTriangles(), 0);

            // dataの更新を設定
            m_mesh.RecalculateBounds();
            m_mesh.RecalculateNormals();
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void UpdateLong(float startWidth, float endWidth, int line, float startTime, float endTime)
        {
            // pos is the tap position of the line and startPos its start position; row 0 of the
            // strip sits at the tap end.
            Vector3 pos = LiveCommon.TapPos[line];
            Vector3 startPos = LiveCommon.GetStartPos(line);
            float stageZ = LiveCommon.GetDistance(line);

            const float zVertex = -100.0f;
            // The half-width starts at startWidth / 2 and shrinks by wCalc each row, so after MAX
            // steps it reaches endWidth / 2. For example, widths 100 and 40 give wCalc 3 and
            // half-widths 50, 47 and so on down to 20 on row 10.
            float wCalc = (startWidth - endWidth) / MAX / 2.0f;
            float vertexX = startWidth / 2.0f;
            float xDiff = startPos.x - pos.x;
            float timeDiff = endTime - startTime; 
            for (int index = 0; index < LENGTH; index++)
            {
                // vertexY runs 0, 1/11, up to 10/11, and rad maps the span from startTime to
                // endTime onto 0 to π/2 times that fraction. With startTime 0 and endTime 1 the
                // last row has rad ≈ 1.428, cos ≈ 0.142 and sin ≈ 0.990.
                float vertexY = (float)index / (float)(MAX + 1);
                float rad = (timeDiff * vertexY + startTime) * Mathf.PI * 0.5f;
                float cos = Mathf.Cos(rad);
                // At rad 0 a row sits at z = -100 and y = 0; as rad nears π/2, z goes to 0 and y
                // goes to stageZ, which bends the strip along a quarter circle.
                float xv = cos * zVertex;
                float zv = Mathf.Sin(rad) * stageZ;

                // Each row is shifted by cos * xDiff. Because the transform is placed at
                // startPos.x, row 0 (cos 1) lands at the tap x, and rows with cos near 0 land near
                // the start x.
                float zWidth = cos * xDiff;
                float vertexX1 = vertexX - zWidth;
                float vertexX2 = (-vertexX) - zWidth;

                // 頂点座標計算
                int arrayIndex = index * 2;
                // The first vertex of each row gets u 0 and the second gets u 1. v is the row
                // fraction, so it never exceeds 10/11.
                Vector3 vertex = m_vertices[arrayIndex];
                vertex.x = vertexX1;
                vertex.y = zv;
                vertex.z = xv;
                m_vertices[arrayIndex] = vertex;

                // UV 計算
                Vector2 uv = m_uv[arrayIndex];
                uv.x = 0.0f;
                uv.y = vertexY;
                m_uv[arrayIndex] = uv;

                // 2頂点目 計算
                arrayIndex++;
                vertex.x = vertexX2;
                vertex.y = zv;
                vertex.z = xv;
                m_vertices[arrayIndex] = vertex;

                // 2頂点目 UV 計算
                uv.x = 1.0f;
                uv.y = vertexY;
                m_uv[arrayIndex] = uv;

                // 次の頂点の方向
                vertexX -= wCalc;
            }

            // 情報を設定
            m_mesh.SetVertices(m_vertices);
            m_mesh.SetUVs(0, m_uv);

            // 移動
            pos.z = 0.0f;
            pos.x = startPos.x;
            m_transform.localPosition = pos;
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void UpdateSlide(float startWidth, float endWidth, Vector3 startPos, Vector3 endPos)
        {
            // Uses the same taper as UpdateLong, but the strip runs straight up local y with y =
            // sin(rad) * distance and z = cos(rad) * diff. Row 0 therefore has z offset diff, and
            // the last row sits at about 0.99 * distance in y with z offset ≈ 0.142 * diff.
            float vertexX = startWidth / 2.0f;
            float distance = Vector3.Distance(startPos, endPos);
            float wCalc = (startWidth - endWidth) / MAX / 2.0f;
            float diff = startPos.z - endPos.z;
            const float TIME = 1.0f;

            for (int index = 0; index < LENGTH; index++)
            {
                float vertexY = (float)index / (float)(MAX + 1);
                float rad = TIME * vertexY * Mathf.PI * 0.5f;
                float offsetZ = Mathf.Cos(rad) * diff;
                float offsetY = Mathf.Sin(rad) * distance;

                // 頂点座標計算
                int arrayIndex = index * 2;
                Vector3 vertex = m_vertices[arrayIndex];
                vertex.x = vertexX;
                vertex.y = offsetY;
                vertex.z = offsetZ;
                m_vertices[arrayIndex] = vertex;

                // UV 計算
                Vector2 uv = m_uv[arrayIndex];
                uv.x = 0.0f;
                uv.y = vertexY;
                m_uv[arrayIndex] = uv;

                // 2頂点目 計算
                arrayIndex++;
                vertex.x = -vertexX;
                vertex.y = offsetY;
                vertex.z = offsetZ;
                m_vertices[arrayIndex] = vertex;

                // 2頂点目 UV 計算
                uv.x = 1.0f;
                uv.y = vertexY;
                m_uv[arrayIndex] = uv;

                // 次の頂点の方向
                vertexX -= wCalc;
            }

            // 情報を設定
            m_mesh.SetVertices(m_vertices);
            m_mesh.SetUVs(0, m_uv);

            // 移動
            float angle = GetAngle(startPos, endPos) - 90.0f;
            // The strip points along local +y, so 90 degrees is subtracted from the atan2 angle.
            // An end point straight to the right gives 0 - 90 = -90, which turns +y onto +x.
            Vector3 eulerAngle = m_transform.localEulerAngles;
            eulerAngle.z = angle;
            m_transform.localEulerAngles = eulerAngle;
            // The transform z becomes endPos.z, and row 0's vertex offset diff = startPos.z -
            // endPos.z brings the near end back to startPos.z.
            startPos.z = endPos.z;
            m_transform.localPosition = startPos;
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void UpdateLink(float startWidth, float endWidth, Vector3 startPos, Vector3 endPos)
        {
            // There is no taper here. The thickness is half the rounded texture height times the
            // narrower width divided by the button width 160. For example, widths 80 and 120 with
            // m_height 64 give scale 0.5 and halfHeight 32 * 0.5 = 16.
            float distance = Vector3.Distance(startPos, endPos);
            float diff = startPos.z - endPos.z;
            const float TIME = 1.0f;
            float scale = startWidth < endWidth ? startWidth / TapBtn.Size.x : endWidth / TapBtn.Size.x;
            float halfHeight = m_height / 2 * scale;

            for (int index = 0; index < LENGTH; index++)
            {
                float vertexY = (float)index / (float)(MAX + 1);
                float rad = TIME * vertexY * Mathf.PI * 0.5f;
                float cos = Mathf.Cos(rad);
                float offsetZ = cos * diff;
                float offsetY = Mathf.Sin(rad) * distance;

                // 頂点座標計算
                int arrayIndex = index * 2;
                // The length runs along local x and the thickness along y, so the UVs are swapped:
                // u follows the row fraction and v is 0 or 1 across the strip.
                Vector3 vertex = m_vertices[arrayIndex];
                vertex.x = offsetY;
                vertex.y = halfHeight;
                vertex.z = offsetZ;
                m_vertices[arrayIndex] = vertex;

                // UV 計算
                Vector2 uv = m_uv[arrayIndex];
                uv.x = vertexY;
                uv.y = 0.0f;
                m_uv[arrayIndex] = uv;

                // 2頂点目 計算
                arrayIndex++;
                vertex.x = offsetY;
                vertex.y = -halfHeight;
                vertex.z = offsetZ;
                m_vertices[arrayIndex] = vertex;

                // 2頂点目 UV 計算
                uv.x = vertexY;
                uv.y = 1.0f;
                m_uv[arrayIndex] = uv;
            }

            // 情報を設定
            m_mesh.SetVertices(m_vertices);
            m_mesh.SetUVs(0, m_uv);

            // 移動
            float angle = GetAngle(startPos, endPos);
            // No -90 correction is applied, because this strip already lies along +x.
            Vector3 eulerAngle = m_transform.localEulerAngles;
            eulerAngle.z = angle;
            m_transform.localEulerAngles = eulerAngle;
            startPos.z = endPos.z;
            m_transform.localPosition = startPos;
        }

        /// <summary>
        /// Returns the direction from startPos to endPos in degrees, counter-clockwise from +x in
        /// the range -180 to 180, using only x and y; a vector of (0, 1) gives 90.
        /// </summary>
        private float GetAngle(Vector3 startPos, Vector3 endPos)
        {
            // 角度を取得
            Vector3 vec = endPos - startPos;
            float rad = Mathf.Atan2(vec.y, vec.x);
            float angle = rad * Mathf.Rad2Deg;
            return angle;
        }

        /// <summary>
        /// 三角形情報を生成
        /// </summary>
        /// <returns>三角形情報</returns>
        private int[] CreateTriangles()
        {
            // Makes two triangles per segment, joining row l (vertices 2l and 2l+1) to row l+1
            // (vertices 2l+2 and 2l+3). Segment 0 gives 0,2,1 and 2,3,1, and segment 9 reaches
            // vertices 20 and 21, the last row.
            int[] triangles = new int[MAX * 6];
            int index = 0;

            for (int line = 0; line < MAX; line++)
            {
                triangles[index++] = line * 2;
                triangles[index++] = line * 2 + 2;
                triangles[index++] = line * 2 + 1;
                triangles[index++] = line * 2 + 2;
                triangles[index++] = line * 2 + 3;
                triangles[index++] = line * 2 + 1;
            }

            return triangles;
        }

        /// <summary>
        /// 名前を設定
        /// </summary>
        /// <param name="name">名前</param>
        public void SetName(string name)
        {
            m_parent.name = name;
        }

        /// <summary>
        /// 使用可否設定
        /// </summary>
        /// <param name="isUse">使用可否</param>
        public void SetUse(bool isUse)
        {
            // UpdateSlide and UpdateLink set the z rotation, but UpdateLong never touches
            // rotation, so without this reset a reused mesh would keep an earlier tilt.
            m_isUse = isUse;

            // recycleOnDespawnのとき自動で戻ってしまうため回転をリセット
            if (isUse)
            {
                m_transform.localEulerAngles = Vector3.zero;
            }

            ActiveControl(isUse);
        }

        /// <summary>
        /// 親設定
        /// </summary>
        /// <param name="obj">親オブジェクト</param>
        public void SetParent(GameObject obj)
        {
            m_transform.SetParent(obj.transform);
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public LongNoteMesh Clone()
        {
            GameObject go = new GameObject(m_parent.name);
            LongNoteMesh liveLine = new LongNoteMesh();
            liveLine.m_mesh = go.GetComponent<MeshFilter>().mesh;
            liveLine.ActiveControl(true);
            liveLine.SetParent(m_transform.parent.gameObject);
            liveLine.m_isUse = m_isUse;

            return liveLine;
        }

        public void SetColor(Color color)
        {
            m_material.color = color;
        }

    }
}
