/*
 * Draws a Mesh as a maskable UI graphic. Each vertex rebuild maps every mesh vertex from the mesh
 * bounds into the pixel-adjusted rect, which can be shrunk to the mesh's aspect ratio. It takes
 * uv0 from the mesh and color from the mesh or the graphic. Layout sizes come from the mesh bounds
 * divided by a fixed pixelsPerUnit, and raycasts succeed only while a mesh is assigned. The
 * preserveAspect and usePivot setters mark vertices dirty so the next rebuild applies them.
 */
namespace Alsanor.Adv5.Core
{
    using UnityEngine;
    using UnityEngine.UI;

    [ExecuteInEditMode()]
    [AddComponentMenu("UI/Mesh", 12)]
    public class UIMesh : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        [SerializeField()]
        public Mesh mesh;

        [SerializeField()]
        bool PreserveAspect;

        [SerializeField()]
        bool UsePivot;

        public bool preserveAspect
        {
            get { return PreserveAspect; }
            set { PreserveAspect = value; SetVerticesDirty(); }
        }

        public bool usePivot
        {
            get { return UsePivot; }
            set { UsePivot = value; SetVerticesDirty(); }
        }

        protected override void Awake()
        {
            UpdateMaterial();
            base.Awake();
        }

        /// <summary>
        /// Fixed at 100, so a 3-unit-wide mesh reports a preferredWidth of 0.03.
        /// </summary>
        public float pixelsPerUnit
        {
            get
            {
                float scaleFactor = 100;

                return scaleFactor;
            }
        }

        protected Mesh sharedMesh
        {
            get
            {
                if (mesh == null) return null;
                return mesh;
            }
        }

        /// <summary>
        /// Returns x, y, width and height of the pixel-adjusted rect. With aspect preserved and a
        /// non-empty mesh, it shortens the overlong axis and shifts it by the pivot; a 2x1 mesh in
        /// a 100x100 rect with pivot y 0.5 gives height 50 and y raised by 25.
        /// </summary>
        Vector4 GetDrawingDimensions(bool shouldPreserveAspect)
        {
            var size = sharedMesh == null ? Vector2.zero : (Vector2)sharedMesh.bounds.size;
            var r = GetPixelAdjustedRect();

            if (shouldPreserveAspect && size.sqrMagnitude > 0.0f)
            {
                var spriteRatio = size.x / size.y;
                var rectRatio = r.width / r.height;

                if (spriteRatio > rectRatio)
                {
                    var oldHeight = r.height;
                    r.height = r.width * (1.0f / spriteRatio);
                    r.y += (oldHeight - r.height) * rectTransform.pivot.y;
                }
                else
                {
                    var oldWidth = r.width;
                    r.width = r.height * spriteRatio;
                    r.x += (oldWidth - r.width) * rectTransform.pivot.x;
                }
            }

            return new Vector4(r.x, r.y, r.width, r.height);
        }

        /// <summary>
        /// Bounds are scaled by 1000 and then divided by pixelsPerUnit, so a 0.5x0.25 mesh gets a
        /// 5x2.5 size. Setting anchorMax to anchorMin makes sizeDelta the absolute size.
        /// </summary>
        public override void SetNativeSize()
        {
            if (sharedMesh != null)
            {
                var meshBoundsSize = sharedMesh.bounds.size;
                meshBoundsSize *= 1000;
                Vector2 mesh = meshBoundsSize;

                var w = mesh.x / pixelsPerUnit;
                var h = mesh.y / pixelsPerUnit;
                rectTransform.anchorMax = rectTransform.anchorMin;
                rectTransform.sizeDelta = new Vector2(w, h);
                SetAllDirty();
            }
        }

        /// <summary>
        /// Gives value's unclamped fraction between from and to; for from 4, to 0 and value 1 it
        /// returns 1 - 1/4 = 0.75.
        /// </summary>
        protected float InverseLerp(float from, float to, float value)
        {
            if (from < to)
            {
                value -= from;
                value /= to - from;

                return value;
            }

            return 1.0f - ((value - to) / (from - to));
        }
        protected float Lerp(float from, float to, float value)
        {
            return from + value * (to - from);
        }

        /// <summary>
        /// Scratch arrays kept between rebuilds. vertexStream is reallocated only when the vertex
        /// count changes, and the others are reassigned from the mesh on every rebuild.
        /// </summary>
        int tempVBOLength;
        UIVertex[] vertexStream;
        Vector3[] vertices;
        int[] triangles;
        Vector2[] uv;
        Color32[] colors;


        /// <summary>
        /// Rebuilds the UI geometry from the mesh every time vertices are dirty. The mesh must
        /// provide uv for every vertex, or indexing fails.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Without a canvas the rebuild stops before touching vh.
            if (canvas == null)
            {
                Debug.LogWarning("No Canvas found! Use this component in UI Canvas");
                return;
            }

            // With no mesh, the base Graphic fills vh with its default rect quad.
            if (sharedMesh == null)
            {
                base.OnPopulateMesh(vh);
                return;
            }

            vh.Clear();



            var m = sharedMesh;

            tempVBOLength = m.vertexCount;
            vertices = m.vertices;
            triangles = m.triangles;
            uv = m.uv;
            colors = m.colors32;

            if (vertexStream == null || vertexStream.Length != tempVBOLength)
                vertexStream = new UIVertex[tempVBOLength];

            // Enables two extra texcoord channels on the canvas on every rebuild; the vertices
            // below fill only uv0.
            canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.TexCoord1 | AdditionalCanvasShaderChannels.TexCoord2;


            //Calculate meshes BB from all vertices, else meshes offset might move it out of frame
            var preAdjustedBB = sharedMesh.bounds;
            // With UsePivot, x bounds of -1..1 become -2..0, so a vertex at x -1 maps to half the
            // width and one at 1 maps to 1.5 widths; y shifts the opposite way.
            if (UsePivot)
            {
                preAdjustedBB.center += new Vector3(-0.5f * preAdjustedBB.size.x, 0.5f * preAdjustedBB.size.y, 0.0f);
            }

            Vector4 outer = GetDrawingDimensions(preserveAspect);

            // Positions come from bounds fractions scaled into the rect and z is dropped; for
            // bounds x -1..1, vertex 0 and a rect at x -50 with width 100, the result is 0.
            for (int i = 0; i < tempVBOLength; i++)
            {
                vertexStream[i].position.x = outer.x + InverseLerp(preAdjustedBB.min.x, preAdjustedBB.max.x, vertices[i].x) * outer.z;
                vertexStream[i].position.y = outer.y + InverseLerp(preAdjustedBB.min.y, preAdjustedBB.max.y, vertices[i].y) * outer.w;

                // Vertices past the end of the mesh color array, or every vertex when it is empty,
                // use the graphic's color.
                vertexStream[i].color = i < colors.Length ? colors[i] : (Color32)color;
                vertexStream[i].uv0 = uv[i];
            }

            vh.AddUIVertexStream(new System.Collections.Generic.List<UIVertex>(vertexStream), new System.Collections.Generic.List<int>(triangles));
        }

        /// <summary>
        /// Tints the mask material when one exists, then gives the CanvasRenderer a single slot
        /// holding materialForRendering.
        /// </summary>
        protected override void UpdateMaterial()
        {
            if (m_MaskMaterial != null) { m_MaskMaterial.SetColor("_Color", color); }

            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(materialForRendering, 0);
        }


        #region ILayoutElement Interface
        #region ILayoutElement Interface

        /// <summary>
        /// Minimum sizes of 0 and flexible sizes of -1 leave layout groups to size this element
        /// only from its preferred sizes.
        /// </summary>
        public virtual float minWidth { get { return 0; } }

        public virtual float preferredWidth
        {
            get
            {
                if (sharedMesh == null)
                    return 0;
                var meshBoundsSize = sharedMesh.bounds.size;
                Vector2 mesh = meshBoundsSize;

                return (mesh.x) / pixelsPerUnit;
            }
        }

        public virtual float flexibleWidth { get { return -1; } }

        public virtual float minHeight { get { return 0; } }

        public virtual float preferredHeight
        {
            get
            {
                if (sharedMesh == null)
                    return 0;
                var meshBoundsSize = sharedMesh.bounds.size;
                Vector2 mesh = meshBoundsSize;

                return (mesh.y) / pixelsPerUnit;
            }
        }

        public virtual float flexibleHeight { get { return -1; } }

        public virtual int layoutPriority { get { return 0; } }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return sharedMesh != null;
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        #endregion ILayoutElement Interface

        #endregion ILayoutElement Interface
    }
}
