// Stands in for the Unity engine's textures: Texture, Texture2D (a real pixel array; images decoded by StbImageSharp,
// PNG encoded by StbImageWriteSharp) and RenderTexture (pixels that Graphics.Blit copies); nothing is drawn.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Pixels lie in one array at index y * w + x, with row 0 at the bottom.
    /// </summary>
    public class Texture : Object
    {
        internal int w, h;
        internal Color32[] pixels = new Color32[0];

        public virtual int width { get => w; set => Resize(value, h); }
        public virtual int height { get => h; set => Resize(w, value); }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }

        internal void Resize(int width, int height)
        {
            w = Math.Max(0, width); h = Math.Max(0, height);
            if (pixels.Length != w * h) pixels = new Color32[w * h];
        }

        // Nearest-pixel copy from another texture's pixels.
        internal void CopyPixels(Texture source)
        {
            if (source == null || source.w == 0 || source.h == 0) return;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    pixels[y * w + x] = source.pixels[(y * source.h / h) * source.w + x * source.w / w];
        }
    }

    public class Texture2D : Texture
    {
        Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Resize(width, height); }

        public TextureFormat format { get; private set; }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();
        /// <summary>
        /// A colour array of the wrong length is copied as far as both arrays reach, where Unity
        /// rejects it with an error.
        /// </summary>
        public void SetPixels32(Color32[] colors) { for (int i = 0; i < pixels.Length && i < colors.Length; i++) pixels[i] = colors[i]; }

        // PNG and JPEG data are decoded; on other data the texture keeps its size and pixels and the call fails.
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(image.Width, image.Height);
            for (int i = 0; i < pixels.Length; i++)
            {
                int at = ((h - 1 - i / w) * w + i % w) * 4; // the image's rows top first, the engine's bottom first
                pixels[i] = new Color32(image.Data[at], image.Data[at + 1], image.Data[at + 2], image.Data[at + 3]);
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                var p = pixels[(h - 1 - i / w) * w + i % w];
                data[i * 4] = p.r; data[i * 4 + 1] = p.g; data[i * 4 + 2] = p.b; data[i * 4 + 3] = p.a;
            }
            var png = new MemoryStream();
            new ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        RenderTexture() : this(256, 256, 0) { }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.depth = depth; this.format = format; Resize(width, height); }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        bool created;

        public bool Create() { created = true; return true; }
        /// <summary>
        /// The pixels survive Release here, while Unity frees a render texture's contents.
        /// </summary>
        public void Release() { created = false; }
        public void DiscardContents() { }

        /// <summary>
        /// Each call makes a new texture here, while Unity hands back pooled ones where it can.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) =>
            new RenderTexture(width, height, depthBuffer, format) { created = true };

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null) return;
            if (active == temp) active = null;
            temp.Release();
        }
    }
}
