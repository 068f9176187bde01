// Stands in for the Unity engine's Sprite: a rectangle of a texture with a pivot; blank unless the game makes it from a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 textureRectOffset => Vector2.zero;
        // In pixels from the rect's bottom-left corner, as the engine reports it.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public bool packed => false;

        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                var center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }

        // The quad of the sprite's rect, in local units around the pivot.
        public Vector2[] vertices
        {
            get
            {
                float x0 = -pivot.x / pixelsPerUnit, y0 = -pivot.y / pixelsPerUnit;
                float x1 = x0 + rect.width / pixelsPerUnit, y1 = y0 + rect.height / pixelsPerUnit;
                return new[] { new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0), new Vector2(x0, y0) };
            }
        }

        public ushort[] triangles => new ushort[] { 0, 1, 2, 2, 3, 0 };

        public Vector2[] uv
        {
            get
            {
                float tw = texture != null && texture.width > 0 ? texture.width : 1f, th = texture != null && texture.height > 0 ? texture.height : 1f;
                float u0 = rect.x / tw, v0 = rect.y / th, u1 = rect.xMax / tw, v1 = rect.yMax / th;
                return new[] { new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0), new Vector2(u0, v0) };
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
        {
            return new Sprite
            {
                name = texture != null ? texture.name : "",
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                border = border,
            };
        }
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }
}
