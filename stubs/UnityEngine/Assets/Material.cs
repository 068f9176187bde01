// Stands in for the Unity engine's Material, MaterialPropertyBlock and Shader: the properties and keywords
// the game sets are kept in dictionaries by property id; the stand-in shader accepts every property.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each material keeps its values in its own property block, keyed by id; a name always goes
    /// through PropertyToID first, so a value set by name is found by id. Shader.Find, unlike
    /// Unity's, never returns null for a missing shader.
    /// </summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();

        Shader() { }

        // Any shader name is found: one shared placeholder per name.
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name ?? "", out var shader) || shader == null) found[name ?? ""] = shader = new Shader { name = name };
            return shader;
        }

        // A stable id per name, the same in every run.
        public static int PropertyToID(string name) => Animator.StringToHash(name);

        /// <summary>
        /// The keyword is only recorded here and nothing reads the set, whereas in Unity it turns
        /// the keyword on for every shader.
        /// </summary>
        public static void EnableKeyword(string keyword) => globalKeywords.Add(keyword);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> values = new Dictionary<int, object>();
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            values.Clear();
            if (other != null) foreach (var kv in other.values) values[kv.Key] = kv.Value;
        }

        T Get<T>(int id) => values.TryGetValue(id, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int id, float value) => values[id] = value;
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(int id, Color value) => values[id] = value;
        public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));
        public Color GetColor(int id) => Get<Color>(id);
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(int id, Vector4 value) => values[id] = value;
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int id, Texture value) => values[id] = value;
        public Texture GetTexture(int id) => Get<Texture>(id);
        public void SetMatrix(int id, Matrix4x4 value) => values[id] = value;
    }

    public class Material : Object
    {
        readonly MaterialPropertyBlock props = new MaterialPropertyBlock();
        readonly HashSet<string> keywords = new HashSet<string>();
        static readonly int ColorId = Shader.PropertyToID("_Color"), MainTexId = Shader.PropertyToID("_MainTex");

        Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get => props.values.ContainsKey(ColorId) ? props.GetColor(ColorId) : Color.white; set => props.SetColor(ColorId, value); }
        public Texture mainTexture { get => props.GetTexture(MainTexId); set => props.SetTexture(MainTexId, value); }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public void SetFloat(string name, float value) => props.SetFloat(name, value);
        public void SetFloat(int id, float value) => props.SetFloat(id, value);
        public void SetColor(string name, Color value) => props.SetColor(name, value);
        public Color GetColor(string name) => props.GetColor(name);
        public void SetVector(string name, Vector4 value) => props.SetVector(name, value);
        public void SetVector(int id, Vector4 value) => props.SetVector(id, value);
        public void SetTexture(string name, Texture value) => props.SetTexture(name, value);
        public void SetTexture(int id, Texture value) => props.SetTexture(id, value);
        public void SetMatrix(int id, Matrix4x4 value) => props.SetMatrix(id, value);

        public string[] shaderKeywords { get => new List<string>(keywords).ToArray(); set { keywords.Clear(); foreach (var k in value ?? new string[0]) keywords.Add(k); } }

        public void CopyPropertiesFromMaterial(Material source)
        {
            props.CopyFrom(source.props);
            shaderKeywords = source.shaderKeywords;
            renderQueue = source.renderQueue;
        }
    }

    public static class Graphics
    {
        // No shader runs: the source's pixels are copied to the destination (null: the screen, nothing to do).
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null, -1);
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            if (dest == null) return;
            dest.CopyPixels(source);
        }
    }
}
