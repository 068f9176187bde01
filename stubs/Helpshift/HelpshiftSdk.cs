// Stand-in for the Helpshift Unity SDK: the support's screens (the FAQs, the conversation) and the count of the
// support's replies that the device has not read. Nothing reaches Helpshift and no screen shows. The support's replies to the device's conversation are kept in
// ADV5_DATA/helpshift/unread-replies.json (a JSON array of the replies' texts; the support adds one there); the
// player reads them in the support's screens, which the FAQs lead to, so opening either empties that list. A
// count asked for (RequestUnreadMessageCount) is answered through the events listener.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Helpshift
{
    public interface IHelpshiftEventsListener
    {
        void HandleHelpshiftEvent(string eventName, Dictionary<string, object> eventData);
    }

    public static class HelpshiftEvent
    {
        public const string RECEIVED_UNREAD_MESSAGE_COUNT = "receivedUnreadMessageCount";
        public const string DATA_MESSAGE_COUNT = "count";
    }

    public class HelpshiftSdk
    {
        private static readonly HelpshiftSdk instance = new HelpshiftSdk();

        private IHelpshiftEventsListener listener;

        public static HelpshiftSdk GetInstance()
        {
            return instance;
        }

        public void SetHelpshiftEventsListener(IHelpshiftEventsListener eventsListener)
        {
            listener = eventsListener;
        }

        public void ShowFAQs(Dictionary<string, object> configMap)
        {
            ReadReplies();
        }

        public void ShowConversation(Dictionary<string, object> configMap)
        {
            ReadReplies();
        }

        public void RequestUnreadMessageCount(bool shouldFetchFromServer)
        {
            listener?.HandleHelpshiftEvent(HelpshiftEvent.RECEIVED_UNREAD_MESSAGE_COUNT,
                new Dictionary<string, object> { { HelpshiftEvent.DATA_MESSAGE_COUNT, UnreadReplies().Count } });
        }

        private static string RepliesFile =>
            Path.Combine(UnityEngine.Application.persistentDataPath, "helpshift", "unread-replies.json");

        private static List<string> UnreadReplies()
        {
            return File.Exists(RepliesFile)
                ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(RepliesFile)) ?? new List<string>()
                : new List<string>();
        }

        private static void ReadReplies()
        {
            foreach (var reply in UnreadReplies())
            {
                UnityEngine.Debug.Log("[Helpshift] support: " + reply);
            }
            if (File.Exists(RepliesFile))
            {
                File.WriteAllText(RepliesFile, "[]");
            }
        }
    }
}
