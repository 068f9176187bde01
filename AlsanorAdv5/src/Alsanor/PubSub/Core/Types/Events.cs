namespace Alsanor.PubSub.Core.Types
{
    /// <summary>
    /// Protocol event names for channel lifecycle frames.
    /// </summary>
    public class Events
    {
        public static string JOIN_EVENT = "phx_join";
        public static string REPLY_EVENT = "phx_reply";
        public static string CLOSE_EVENT = "phx_close";
        public static string ERROR_EVENT = "phx_error";
    }
}
