using Newtonsoft.Json;

namespace Alsanor.PubSub.Core.Types
{
    /// <summary>
    /// Server reply envelope: a status string plus a typed response body.
    /// </summary>
    public class EventReply<T> where T : class
    {
        [JsonProperty("status")]
        public string Status;

        [JsonProperty("response")]
        public T Response;

        public override bool Equals(object obj)
        {
            return Equals(obj as EventReply<T>);
        }

        /// <summary>
        /// Throws NullReferenceException when Status or Response on this instance is null.
        /// </summary>
        public bool Equals(EventReply<T> other)
        {
            return other != null
                && Status.Equals(other.Status)
                && Response.Equals(other.Response);
        }

        public override int GetHashCode()
        {
            // Combines both fields into one string for hashing; equal replies give equal strings
            // when Response's ToString follows its Equals.
            return string.Concat(Status, Response).GetHashCode();
        }
    }
}
