/*
 * Keeps the object on the ground under the average position of the transforms given to
 * SetTransforms. It can shrink as that average rises and can turn and stretch with its X and Z
 * position. Nothing happens until SetTransforms has been called.
 */
using UnityEngine;

public class LiveSpotAndShadow2 : MonoBehaviour {

    private Transform[] m_list = null;

    public bool isAutoRotate = false;
    public bool isFootScale = false;

    void Start() {

    }

    /// <summary>
    /// Linear falloff from 1 at y1 to 0 at y2, clamped. With y1 0.10 and y2 0.25, a height of 0.175
    /// gives 1 - 0.075/0.15 = 0.5.
    /// </summary>
    public float GetFootScale(float val, float y1, float y2) {
        val -= y1;
        y2 -= y1;
        return Mathf.Clamp(1 - (val / y2), 0, 1);
    }
    private float DegCheck(float degang) {
        //-180~180°に押し込め
        if (degang < -180) {
            degang = 360 + degang;
        }
        if (degang > 180) {
            degang = 180 - degang;
        }

        return degang;
    }
    void Update() {
        if (m_list == null) { return; }
        Vector3 v = Vector3.zero;
        int cnt = 0;
        foreach (var f in m_list) {
            if (f == null) { continue; }
            v += f.position;
            cnt++;
        }
        // Null entries are skipped. If none remain, v stays zero and the object moves to the
        // origin.
        if (cnt > 0) { v /= cnt; }

        float scalef = 1;
        if (isFootScale) {
            scalef = GetFootScale(v.y, 0.10f, 0.25f);
        }
        v.y = 0;

        transform.position = v;

        if (isAutoRotate) {
            // At x = 2 the yaw is -20 degrees, clamped to ±45. Only negative z stretches depth: z
            // = -10 gives zof 0.5, so the Z scale is 1.5 times the height factor, which is the
            // cap.
            float ang = -transform.position.x * 10;
            ang = DegCheck(ang);
            float zof = -transform.position.z / 20;
            if (zof < 0) { zof = 0; }

            transform.rotation = Quaternion.AngleAxis(Mathf.Clamp(ang, -45, 45), new Vector3(0, 1, 0));
            transform.localScale = new Vector3(scalef, scalef, scalef * Mathf.Clamp(1 + zof, 1, 1.5f));
        }
        else {

            transform.localScale = new Vector3(scalef, scalef, scalef);

        }

    }

    public void SetTransforms(params Transform[] list) {
        m_list = list;
    }

}
