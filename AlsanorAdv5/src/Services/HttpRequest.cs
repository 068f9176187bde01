/*
 * Runs an HTTP GET through UnityWebRequest as a coroutine, with a timeout on inactivity rather
 * than on total time. The LivelinessDownloadHandler stamps the real time of each received chunk
 * and buffers the bytes. Send polls every frame and aborts once no data has arrived for longer
 * than the timeout. Failures are thrown from the enumerator as WwwErrorException, and success is
 * the request yielded last.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Services
{
    //Based on https://stackoverflow.com/a/38629903
    public class HttpRequest
    {
        /// <summary>
        /// Seconds of silence allowed between data chunks, measured in real time and not in scaled
        /// game time.
        /// </summary>
        private readonly int timeout;
        private readonly UnityWebRequest request;

        private LivelinessDownloadHandler handler;

        public HttpRequest(string url, int timeout = 5)
        {
            this.timeout = timeout;
            request = CreateRequest(url);
        }

        public IEnumerator<UnityWebRequest> Send()
        {
            request.Send();
            while (request.isDone == false)
            {
                // Example with timeout 5: the last data arrived at 10.0 s and now is 15.5 s, so
                // 5.5 > 5 and the request is aborted; RequestTimeout is thrown to whatever drives
                // the enumerator.
                if (AssertLiveliness() == false)
                {
                    request.Abort();
                    throw new WwwErrorException(HttpStatusCode.RequestTimeout, request.error, request.url);
                }

                yield return null;
            }

            if (string.IsNullOrEmpty(request.error) == false)
            {
                throw new WwwErrorException((HttpStatusCode)request.responseCode, request.error, request.url);
            }

            // The finished request is the last element yielded, and callers read the response from
            // it.
            yield return request;
        }

        private UnityWebRequest CreateRequest(string url)
        {
            handler = new LivelinessDownloadHandler();
            UnityWebRequest req = new UnityWebRequest(url, "GET");
            req.disposeDownloadHandlerOnDispose = true;
            req.downloadHandler = handler;
            return req;
        }
        
        private bool AssertLiveliness()
        {
            var now = Time.realtimeSinceStartup;
            if (now - handler.LastResponseTime > timeout)
            {
                return false;
            }

            return true;
        }
    }

    public class LivelinessDownloadHandler : DownloadHandlerScript
    {
        public LivelinessDownloadHandler()
        {
            // The clock starts at construction, so the wait for the first byte counts toward the
            // timeout, including any time before Send.
            LastResponseTime = Time.realtimeSinceStartup;
        }
        
        public float LastResponseTime { get; private set; }

        private readonly List<byte> received = new List<byte>();
        
        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            LastResponseTime = Time.realtimeSinceStartup;
            if (data != null)
            {
                for (int i = 0; i < dataLength; i++)
                {
                    received.Add(data[i]);
                }
            }
            return base.ReceiveData(data, dataLength);
        }

        protected override byte[] GetData()
        {
            return received.ToArray();
        }

    }
}
