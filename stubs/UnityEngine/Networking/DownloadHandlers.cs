// Stands in for the Unity engine's download and upload handlers: the request hands each received chunk to
// ReceiveData (which keeps the bytes unless a subclass overrides it without calling the base), the length to
// ReceiveContentLengthHeader, and calls CompleteContent at the end; the typed handlers make their asset then.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        readonly MemoryStream received = new MemoryStream();
        protected ulong expectedLength;

        public bool isDone { get; private set; }
        public string error { get; protected set; }
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() => received.ToArray();
        protected virtual string GetText()
        {
            var bytes = GetData();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }
        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            received.Write(data, 0, dataLength);
            return true;
        }
        protected virtual void ReceiveContentLengthHeader(ulong contentLength) => ReceiveContentLength((int)contentLength);
        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }

        internal void ContentLength(long length) { expectedLength = (ulong)length; ReceiveContentLengthHeader((ulong)length); }
        internal bool Receive(byte[] chunk) => ReceiveData(chunk, chunk.Length);
        internal void Complete(bool success)
        {
            isDone = true;
            if (success) Made();
            CompleteContent();
        }
        // For the typed handlers: make the asset from the whole body.
        internal virtual void Made() { }
        internal byte[] Received => received.ToArray();

        public virtual void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerScript : DownloadHandler
    {
        public DownloadHandlerScript() { }
    }

    public class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;
        /// <summary>
        /// The audio type is ignored in this stub, while Unity uses it to choose how to decode the
        /// body.
        /// </summary>
        public DownloadHandlerAudioClip(string url, AudioType audioType) { this.url = url; }
        // A blank clip named after the file: no audio is decoded.
        public AudioClip audioClip { get; private set; }
        internal override void Made() => audioClip = AudioClip.Create(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), 0, 1, 44100, false);
        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string url;

        /// <summary>
        /// The crc is ignored in this stub, while Unity checks a nonzero crc against the downloaded
        /// bundle and fails the load on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { this.url = url; }

        public AssetBundle assetBundle { get; private set; }
        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;

        string BundleName => Caching.NameOf(url);

        internal override void Made()
        {
            byte[] bytes = Received;
            assetBundle = AssetBundle.LoadFromMemory(bytes);
            if (assetBundle == null) { error = "Failed to decompress data for the AssetBundle '" + url + "'."; return; }
            assetBundle.name = BundleName;
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        /// <summary>
        /// Upload progress stays 0 in this stub, while Unity reports how much of the body has been
        /// sent.
        /// </summary>
        public float progress => 0f;
        public virtual void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data ?? new byte[0]; }
    }
}
