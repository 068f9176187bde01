/*
 * Wraps a UnityWebRequest with a liveliness timeout. The constructor builds the request with a
 * custom download handler. Send is iterated by a coroutine until it finishes. Each frame it checks
 * how long ago the handler last saw a response. A stalled request is aborted and reported as a
 * timeout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Alsanor.Adv5.Services{
    public class Request
    {
        private readonly int timeout;
        private readonly UnityWebRequest request;
        private LivelinessDownloadHandler handler;

        public Request(string url, RequestMethod method = RequestMethod.GET, int timeout = 5)
        {
            this.timeout = timeout;
            request = CreateRequest(url, method);
        }

        /// <summary>
        /// The iterator yields null each frame while the request is pending, then yields the
        /// finished request as its last element. Failures are thrown from MoveNext, so the consumer
        /// sees them while iterating.
        /// </summary>
        public IEnumerator<UnityWebRequest> Send()
        {
            request.Send();
            while (!request.isDone)
            {
                // A stall is reported with status 408, whatever the server sent.
                if (!AssertLiveliness())
                {
                    request.Abort();
                    throw new Alsanor.Services.AssetBundleManager.WwwErrorException((System.Net.HttpStatusCode) 408, request.error, request.url);
                }

                yield return null;
            }

            // Any non-empty error is thrown with the real response code, even after the transfer
            // completed.
            if (!string.IsNullOrEmpty(request.error))
            {
                throw new Alsanor.Services.AssetBundleManager.WwwErrorException((System.Net.HttpStatusCode) request.responseCode, request.error, request.url);
            }

            yield return request;
        }

        private UnityWebRequest CreateRequest(string url, RequestMethod method)
        {
            handler = new LivelinessDownloadHandler();
            return new UnityWebRequest(url, method.ToString()){
                disposeDownloadHandlerOnDispose = true,
                downloadHandler = handler
            };
        }

        private bool AssertLiveliness()
        {
            var now = UnityEngine.Time.realtimeSinceStartup;
            // Example: timeout 5, last response at 10.0, now 15.5 gives 5.5 > 5, so the request
            // counts as dead.
            if (now - handler.LastResponseTime > timeout)
                return false;
            return true;
        }
    }
}
