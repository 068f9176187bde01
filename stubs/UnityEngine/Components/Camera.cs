// Stands in for the Unity engine's Camera: holds its settings and converts points with plain
// orthographic (or perspective) maths over the Screen size; the camera looks along +z, its rotation is ignored.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Camera.main drops destroyed cameras from the list of all cameras made and returns the first
    /// active one tagged MainCamera. World and screen points pass through viewport coordinates, 0
    /// to 1 across the camera's rect.
    /// </summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (var c in all) if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras { get { all.RemoveAll(c => c == null); return all.FindAll(c => c.isActiveAndEnabled).ToArray(); } }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width);
        public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height);
        /// <summary>
        /// Setting aspect does nothing here, while Unity keeps a set aspect until ResetAspect; here
        /// the value is always pixel width over pixel height.
        /// </summary>
        public float aspect { get => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; set { } }

        // Half the height of the view in world units at the given distance in front of the camera.
        float HalfHeight(float distance) => orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = HalfHeight(p.z);
            return new Vector3(c.x + (p.x * 2f - 1f) * h * aspect, c.y + (p.y * 2f - 1f) * h, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float z = w.z - c.z, h = HalfHeight(z);
            if (h == 0f) return new Vector3(0.5f, 0.5f, z);
            return new Vector3((w.x - c.x) / (h * aspect) * 0.5f + 0.5f, (w.y - c.y) / h * 0.5f + 0.5f, z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) =>
            new Vector3((p.x - rect.x * Screen.width) / Mathf.Max(1, pixelWidth), (p.y - rect.y * Screen.height) / Mathf.Max(1, pixelHeight), p.z);

        public Vector3 ViewportToScreenPoint(Vector3 p) =>
            new Vector3(p.x * pixelWidth + rect.x * Screen.width, p.y * pixelHeight + rect.y * Screen.height, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            Vector3 direction = orthographic ? new Vector3(0f, 0f, 1f) : origin - transform.position;
            return new Ray(origin, direction);
        }
    }
}
