/*
 * Parses a JSON blob of WebGL tracking parameters once, in the constructor, into a
 * TrackingParameters object that subclasses read through the protected field. The blob's
 * query_params entry is itself a JSON string, and a second parse turns it into a string
 * dictionary. The base AddParametersTo adds nothing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;
using Alsanor.Foundation.Json;
using System;
using NLog;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;

namespace Alsanor.Adv5.Services
{
    public class WebGLParameterProvider : IParameterProvider
    {
        public class TrackingParameters
        {
            [JsonProperty("facebook_id")]
            public string FacebookId;
            [JsonProperty("session_id")]
            public string SessionId;
            [JsonProperty("query_params")]
            public string QueryParameterString;
            [JsonIgnore]
            public Dictionary<string, string> QueryParameters;
        }

        protected readonly TrackingParameters parameters;

        public WebGLParameterProvider()
        {
            parameters = GetTrackingParameters();

            try
            {
                // Only this inner parse is guarded: any failure leaves an empty dictionary, so
                // subclasses can iterate it without a null check.
                parameters.QueryParameters = JSON.Deserialize<Dictionary<string, string>>(parameters.QueryParameterString);
            }
            catch (Exception)
            {
                parameters.QueryParameters = new Dictionary<string, string>();
            }
        }

        public virtual void AddParametersTo(Dictionary<string, object> data) {}

        private TrackingParameters GetTrackingParameters()
        {
            return JSON.Deserialize<TrackingParameters>(GetTrackingParams());
        }

        /// <summary>
        /// Called from the base constructor, so an override runs before the subclass constructor
        /// body and cannot rely on fields that body sets.
        /// </summary>
        protected virtual string GetTrackingParams()
        {
            return "{\"facebook_id\":\"abc123\",\"new_user\":false,\"session_id\":\"editor-uuid\", \"query_params\":\"{\\\"foo\\\":\\\"bar\\\"}\" }";
        }
    }
}
