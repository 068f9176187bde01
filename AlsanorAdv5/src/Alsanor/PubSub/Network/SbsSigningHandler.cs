namespace Alsanor.PubSub.Network
{
    using System;
    using System.Text;
    using CoreNetwork = Alsanor.Core.Network;

    /// <summary>
    /// This class manages the signing of SBS requests.
    /// </summary>
    public class SbsSigningHandler
    {
        /// <summary>
        /// Signs an unsigned SBS request. This function will generate the signature and build the authorization
        /// header on the client. The request must have a set UserContext and Path to succesfully sign it.
        /// </summary>
        /// <param name="request">The request to sign.</param>
        /// <param name="timeStamp">The timestamp to use as the current time. This should always be DateTime.UtcNow
        /// unless if there is a major need for this. Must be in GMT.</param>
        public static string SignRequest(
            CoreNetwork.SbsRequest request,
            DateTime timeStamp,
            string sbsId)
        {
            var contentType = "application/json";
            var requestPath = request.Path;
            if (request.IsUriEscaped)
            {
                // The signature is computed over the unescaped path, so an escaped and an
                // unescaped form of one path sign the same way.
                requestPath = Uri.UnescapeDataString(requestPath);
            }
            var stringToSign = CoreNetwork.SbsSigningHandler.BuildStringToSign(
                request.Method,
                null,
                contentType,
                sbsId,
                request.UserContext.user_id,
                requestPath,
                timeStamp);
            var signature = CoreNetwork.SbsSigningHandler.BuildSignature(request.UserContext.password, stringToSign);
            var authorizationHeader = CoreNetwork.SbsSigningHandler.BuildAuthorizationHeader(
                request.UserContext.device_id,
                signature
            );

            StringBuilder builder = new StringBuilder();
            // Flat key/value pairs; the array length must stay even or i + 1 runs out of range.
            var headerSequence = new string[]
            {
                "vsn","2.0.0",
                "authorization", authorizationHeader,
                "content-type", contentType,
                "x-sbs-date", timeStamp.ToString("R").Replace("GMT", "-0000"),
                "x-sbs-id", sbsId,
                "x-sbs-user-id", request.UserContext.user_id,
            };

            for (int i = 0; i < headerSequence.Length; i += 2)
            {
                builder.AppendFormat("{0}={1}&", headerSequence[i], UrlEncode(headerSequence[i + 1]));
            }

            if (builder.Length > 0)
            {
                // Remove the dangling '&'
                builder.Length -= 1;
            }

            return builder.ToString();
        }

        public static string UrlEncode(string data)
        {
            return Alsanor.Services.Tracking.Tools.HttpUtility.UrlEncode(data);
        }
    }
}
