// Stands in for the Unity engine's Material, MaterialPropertyBlock and Shader: the properties and keywords
// the game sets are kept in dictionaries by property id; the stand-in shader accepts every property.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static readonly HashSet<string> globalKeywords = new HashSet<string>();
        static readonly MaterialPropertyBlock globals = new MaterialPropertyBlock();

        Shader() { }

        // Any shader name is found: one shared placeholder per name.
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name ?? "", out var shader) || shader == null) found[name ?? ""] = shader = new Shader { name = name };
            return shader;
        }

        // A stable id per name, the same in every run.
        public static int PropertyToID(string name) => Animator.StringToHash(name);

        public static void EnableKeyword(string keyword) => globalKeywords.Add(keyword);
        public static void DisableKeyword(string keyword) => globalKeywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => globalKeywords.Contains(keyword);
        public static void SetGlobalFloat(string name, float value) => globals.SetFloat(name, value);
        public static void SetGlobalFloat(int id, float value) => globals.SetFloat(id, value);
        public static float GetGlobalFloat(string name) => globals.GetFloat(name);
        public static void SetGlobalColor(string name, Color value) => globals.SetColor(name, value);
        public static void SetGlobalVector(string name, Vector4 value) => globals.SetVector(name, value);
        public static void SetGlobalTexture(string name, Texture value) => globals.SetTexture(name, value);
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globals.SetMatrix(name, value);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> values = new Dictionary<int, object>();

        public bool isEmpty => values.Count == 0;
        public void Clear() => values.Clear();
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            values.Clear();
            if (other != null) foreach (var kv in other.values) values[kv.Key] = kv.Value;
        }

        T Get<T>(int id) => values.TryGetValue(id, out var v) && v is T t ? t : default;

        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int id, float value) => values[id] = value;
        public float GetFloat(string name) => Get<float>(Shader.PropertyToID(name));
        public float GetFloat(int id) => Get<float>(id);
        public void SetInt(string name, int value) => SetFloat(name, value);
        public void SetInt(int id, int value) => SetFloat(id, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int id) => (int)GetFloat(id);
        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetColor(int id, Color value) => values[id] = value;
        public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));
        public Color GetColor(int id) => Get<Color>(id);
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(int id, Vector4 value) => values[id] = value;
        public Vector4 GetVector(string name) => Get<Vector4>(Shader.PropertyToID(name));
        public Vector4 GetVector(int id) => Get<Vector4>(id);
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int id, Texture value) => values[id] = value;
        public Texture GetTexture(string name) => Get<Texture>(Shader.PropertyToID(name));
        public Texture GetTexture(int id) => Get<Texture>(id);
        public void SetMatrix(string name, Matrix4x4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetMatrix(int id, Matrix4x4 value) => values[id] = value;
        public Matrix4x4 GetMatrix(string name) => Get<Matrix4x4>(Shader.PropertyToID(name));
        public Matrix4x4 GetMatrix(int id) => Get<Matrix4x4>(id);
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

        public bool HasProperty(string name) => true;
        public bool HasProperty(int id) => true;

        public void SetFloat(string name, float value) => props.SetFloat(name, value);
        public void SetFloat(int id, float value) => props.SetFloat(id, value);
        public float GetFloat(string name) => props.GetFloat(name);
        public float GetFloat(int id) => props.GetFloat(id);
        public void SetInt(string name, int value) => props.SetInt(name, value);
        public void SetInt(int id, int value) => props.SetInt(id, value);
        public int GetInt(string name) => props.GetInt(name);
        public int GetInt(int id) => props.GetInt(id);
        public void SetColor(string name, Color value) => props.SetColor(name, value);
        public void SetColor(int id, Color value) => props.SetColor(id, value);
        public Color GetColor(string name) => props.GetColor(name);
        public Color GetColor(int id) => props.GetColor(id);
        public void SetVector(string name, Vector4 value) => props.SetVector(name, value);
        public void SetVector(int id, Vector4 value) => props.SetVector(id, value);
        public Vector4 GetVector(string name) => props.GetVector(name);
        public Vector4 GetVector(int id) => props.GetVector(id);
        public void SetTexture(string name, Texture value) => props.SetTexture(name, value);
        public void SetTexture(int id, Texture value) => props.SetTexture(id, value);
        public Texture GetTexture(string name) => props.GetTexture(name);
        public Texture GetTexture(int id) => props.GetTexture(id);
        public void SetMatrix(string name, Matrix4x4 value) => props.SetMatrix(name, value);
        public void SetMatrix(int id, Matrix4x4 value) => props.SetMatrix(id, value);
        public Matrix4x4 GetMatrix(string name) => props.GetMatrix(name);
        public Matrix4x4 GetMatrix(int id) => props.GetMatrix(id);

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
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
        public static void Blit(Texture source, Material mat, int pass = -1) { }
    }
}
