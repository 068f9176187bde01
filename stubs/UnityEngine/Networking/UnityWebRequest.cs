// Stands in for the Unity engine's UnityWebRequest: the request goes out through HttpClient when sent and
// completes on a later frame of the engine loop (the next one for a quick answer), handing the body to its
// download handler as it arrives; file:// URLs read the file.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";

        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        WebTransfer transfer;
        UnityWebRequestAsyncOperation operation;
        bool lengthGiven;

        public UnityWebRequest() : this(null, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public bool isDone { get; private set; }
        public bool isModifiable => transfer == null && !isDone;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public ulong downloadedBytes { get; private set; }
        public float downloadProgress => isDone ? 1f : transfer != null && transfer.contentLength > 0 ? Mathf.Clamp01((float)downloadedBytes / transfer.contentLength) : 0f;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");

        public void SetRequestHeader(string name, string value)
        {
            if (!isModifiable) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            requestHeaders[name] = value;
        }

        public Dictionary<string, string> GetResponseHeaders() => transfer != null && isDone ? new Dictionary<string, string>(transfer.responseHeaders) : null;

        public AsyncOperation Send() => SendWebRequest();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (transfer != null || isDone) throw new InvalidOperationException("UnityWebRequest has already been sent. You cannot send another request with the same UnityWebRequest.");
            operation = new UnityWebRequestAsyncOperation(this);
            result = Result.InProgress;
            transfer = WebTransfer.Start(method, url, requestHeaders, uploadHandler?.data, uploadHandler?.contentType, timeout);
            Engine.pending.Add(Step);
            return operation;
        }

        // Once a frame: hands on what has arrived; true when the request is over.
        bool Step()
        {
            if (isDone) return true;
            bool ended = transfer.Wait(1000);
            if (!lengthGiven && transfer.status != 0)
            {
                lengthGiven = true;
                if (transfer.contentLength >= 0) downloadHandler?.ContentLength(transfer.contentLength);
            }
            while (transfer.chunks.TryDequeue(out var chunk))
            {
                downloadedBytes += (ulong)chunk.Length;
                if (downloadHandler != null && !downloadHandler.Receive(chunk))
                {
                    transfer.Abort();
                    Finish(0, "Download handler stopped the transfer", Result.DataProcessingError);
                    return true;
                }
            }
            if (!ended) return false;
            if (transfer.error != null) Finish(0, transfer.error, Result.ConnectionError);
            else if (transfer.status >= 400) Finish(transfer.status, "HTTP/1.1 " + transfer.status + " " + transfer.reason, Result.ProtocolError);
            else Finish(transfer.status, null, Result.Success);
            return true;
        }

        void Finish(long code, string error, Result result)
        {
            responseCode = code;
            this.error = error;
            this.result = result;
            if (result == Result.Success || result == Result.ProtocolError) downloadHandler?.Complete(result == Result.Success);
            isDone = true;
            operation?.Complete();
        }

        public void Abort()
        {
            if (isDone) return;
            transfer?.Abort();
            Finish(0, "Request aborted", Result.ConnectionError);
        }

        public void Dispose()
        {
            if (!isDone) transfer?.Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc = 0) => Make(uri, new DownloadHandlerAssetBundle(uri, crc));
        static UnityWebRequest Make(string uri, DownloadHandler handler) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, handler, null);
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
    }
}
