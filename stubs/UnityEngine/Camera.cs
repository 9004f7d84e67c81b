// Stand-in for the Unity engine: only the members the game calls (see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderingPath
    {
        UsePlayerSettings = -1
    }

    /// <summary>
    /// Draws nothing. A perspective projection from its transform: it looks along its z axis, y up,
    /// viewport 0..1 across its rect, screen points in pixels with y up from the bottom and z the
    /// distance along the view.
    /// </summary>
    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();
        private float fixedAspect;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture { get; set; }
        /// <summary>Part of the screen it covers, 0..1, from the bottom left.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Camera() { all.Add(this); }

        /// <summary>The first enabled camera in the scene tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (Camera c in all)
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        /// <summary>Width over height of its pixel rect unless set.</summary>
        public float aspect
        {
            get { if (fixedAspect > 0f) return fixedAspect; Rect p = pixelRect; return p.width / p.height; }
            set { fixedAspect = value; }
        }

        internal float TanHalfFov { get { return System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = TanHalfFov;
            return new Vector3(0.5f + 0.5f * v.x / (v.z * t * aspect), 0.5f + 0.5f * v.y / (v.z * t), v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        /// <summary>From the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Rect p = pixelRect;
            float t = TanHalfFov;
            Vector3 local = new Vector3(((position.x - p.x) / p.width * 2f - 1f) * t * aspect, ((position.y - p.y) / p.height * 2f - 1f) * t, 1f);
            Vector3 dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }
}
