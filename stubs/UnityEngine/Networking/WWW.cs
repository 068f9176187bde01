// Stands in for the Unity engine's WWW: a UnityWebRequest underneath (HttpClient; file:// reads the file),
// waited on as a yield instruction; texture decodes a PNG body (other images give a blank 2x2 texture).
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;
        Texture2D madeTexture;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(),
                postData == null ? null : new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            if (headers != null) foreach (var h in headers) request.SetRequestHeader(h.Key, h.Value);
            request.SendWebRequest();
        }

        public override bool keepWaiting => !request.isDone;
        public bool isDone => request.isDone;
        public float progress => request.downloadProgress;
        // As the engine's WWW reports it: "404 Not Found" for an HTTP error.
        public string error => request.error == null ? null : request.result == UnityWebRequest.Result.ProtocolError ? request.error.Replace("HTTP/1.1 ", "") : request.error;
        public byte[] bytes => request.downloadHandler is DownloadHandlerAssetBundle ? new byte[0] : request.downloadHandler?.data ?? new byte[0];
        public string text => request.downloadHandler is DownloadHandlerAssetBundle ? "" : request.downloadHandler?.text ?? "";

        public Texture2D texture
        {
            get
            {
                if (!isDone) return null;
                if (madeTexture == null) { madeTexture = new Texture2D(2, 2); madeTexture.LoadImage(bytes); }
                return madeTexture;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (isDone && tex != null) tex.LoadImage(bytes);
        }

        public static string EscapeURL(string s) => UnityWebRequest.EscapeURL(s);

        public void Dispose() => request.Dispose();
    }
}
