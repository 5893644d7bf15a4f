// Stand-in for Unity's UnityEngine core: Camera projection, 2D colliders and point hit tests. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Cameras = new List<Camera>();

        public Camera() { s_Cameras.Add(this); }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // The enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                Camera first = null;
                foreach (var c in s_Cameras)
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Half the visible height, in world units, at depth z in front of the camera.
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        // Screen pixels (origin bottom left; z = distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float hw = pixelWidth * 0.5f, hh = pixelHeight * 0.5f, half = HalfHeight(position.z);
            var local = new Vector3((position.x - hw) / hh * half, (position.y - hh) / hh * half, position.z);
            return transform.position + transform.rotation * local;
        }

        // World space to screen pixels (origin bottom left; z = distance in front of the camera).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.rotation.Inverse() * (position - transform.position);
            float hw = pixelWidth * 0.5f, hh = pixelHeight * 0.5f, half = HalfHeight(local.z);
            if (half == 0f) return new Vector3(hw, hh, local.z);
            return new Vector3(hw + local.x / half * hh, hh + local.y / half * hh, local.z);
        }
    }

    public class Collider : Component { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        // World-space box (rotation ignored): centre = position + offset scaled, size scaled by lossyScale.
        internal bool ContainsWorldPoint(Vector2 point)
        {
            var t = transform;
            var scale = t.lossyScale;
            var center = t.position + Vector3.Scale(new Vector3(offset.x, offset.y, 0f), scale);
            float hx = Math.Abs(size.x * scale.x) * 0.5f, hy = Math.Abs(size.y * scale.y) * 0.5f;
            return point.x >= center.x - hx && point.x <= center.x + hx && point.y >= center.y - hy && point.y <= center.y + hy;
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            var hits = new List<Collider2D>();
            foreach (var go in EngineLoop.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is BoxCollider2D box && box.enabled && box.ContainsWorldPoint(point)) hits.Add(box);
            }
            return hits.ToArray();
        }
    }
}
