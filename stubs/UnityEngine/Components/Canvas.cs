// Stands in for the Unity engine's Canvas, CanvasGroup, CanvasRenderer and ICanvasRaycastFilter: they hold the settings
// the game and the UI stand-in set and read; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Canvas, CanvasGroup and CanvasRenderer keep whatever values are set and return them;
    /// rootCanvas is the outermost Canvas found among the transform's ancestors.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        /// <summary>
        /// Empty in this stub, so nothing is rebuilt, unlike Unity, where this forces every canvas
        /// to update its content.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    // A UI element that decides whether a raycast at a screen point hits it.
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class CanvasRenderer : Component
    {
        Color color = Color.white;
        Material[] materials = new Material[0];
        public int materialCount { get => materials.Length; set => System.Array.Resize(ref materials, value); }
        public void SetMaterial(Material material, int index) => materials[index] = material;
        public void SetAlpha(float alpha) => color.a = alpha;
        public float GetAlpha() => color.a;
    }
}
