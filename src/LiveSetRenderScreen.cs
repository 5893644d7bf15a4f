/*
 * Finds a camera that renders to a texture anywhere under the camera or stage hierarchy and puts
 * that texture on every stage material whose name starts with "RenderScreen". The texture passes
 * between the two passes through a static field. Because of that, the search must run before the
 * assignment, and the last camera found wins.
 */
using UnityEngine;

public class LiveSetRenderScreen {

    /// <summary>
    /// This field is not cleared between calls. If neither hierarchy has a target texture, the
    /// previous call's texture is reused, or null on the first call.
    /// </summary>
    private static RenderTexture m_RenderTexture;

    public static void SetModel(Transform camera, Transform stage) {
        CheckModel(camera);
        CheckModel(stage);
        SetModel(stage);
    }

    private static void CheckModel(Transform root) {

        Camera cam = root.GetComponent<Camera>();
        if (cam != null && cam.targetTexture != null) {
            m_RenderTexture = cam.targetTexture;
        }

        foreach (Transform t in root) {
            CheckModel(t);
        }
    }

    private static void SetModel(Transform root) {

        MeshRenderer mesh = root.GetComponent<MeshRenderer>();
        if (mesh != null) {
            foreach (var mat in mesh.materials) {
                if (mat == null) { continue; }
                if (mat.name.StartsWith("RenderScreen")) {
                    mat.mainTexture = m_RenderTexture;
                }
            }
        }

        foreach (Transform t in root) {
            SetModel(t);
        }
    }
}
