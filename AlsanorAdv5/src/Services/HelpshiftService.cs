using System;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Helpshift;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The Helpshift support SDK: FAQs, the support conversation and the campaign inbox. It keeps
    /// the inbox's removals, and hands the SDK's count of the support's unread messages on through
    /// OnDidReceiveNewNotification. Platform variants add their own campaign properties.
    /// </summary>
    public class HelpshiftService : IHelpshiftService, IHelpshiftEventsListener
    {
        const string DeleteCampaignMessagesKey = "helpshift_delete_campaign_messages";

        readonly NLog.Log Log = NLog.Log.Logger<HelpshiftService>();

        readonly List<HelpshiftInboxMessage> inbox = new List<HelpshiftInboxMessage>();

        bool initialized;

        public event Action<int> OnDidReceiveNewNotification;

        protected Dictionary<string, object> CampaignProperties { get; private set; }

        public void Init()
        {
            if (PlayerPrefs.GetInt(DeleteCampaignMessagesKey) == 1)
            {
                inbox.Clear();
                PlayerPrefs.DeleteKey(DeleteCampaignMessagesKey);
                PlayerPrefs.Save();
            }

            InitHelpshift();
            initialized = true;
        }

        protected virtual void InitHelpshift()
        {
            CampaignProperties = CreateCampaignProperties();
            HelpshiftSdk.GetInstance().SetHelpshiftEventsListener(this);
            Log.Debug("Helpshift initialised with {0} campaign properties", CampaignProperties.Count);
        }

        /// <summary>
        /// The details every campaign may target: the player's SBS id and language.
        /// </summary>
        protected virtual Dictionary<string, object> CreateCampaignProperties()
        {
            var properties = new Dictionary<string, object>();
            var authentication = Alsanor.Services.SBS.Authentication;
            properties.SafeAdd(key: "sbs_id", value: authentication != null ? authentication.GetUserContext().user_id : null);
            properties.SafeAdd(key: "language", value: Application.systemLanguage.ToString());
            return properties;
        }

        public void DisplayFAQ()
        {
            Log.Info("Helpshift FAQ requested");
            HelpshiftSdk.GetInstance().ShowFAQs(CampaignProperties);
        }

        public void DisplaySingleFAQ(HelpshiftConstants.Question question)
        {
            Log.Info("Helpshift FAQ requested: {0}", question);
        }

        public void DisplayConversation()
        {
            Log.Info("Helpshift conversation requested");
            HelpshiftSdk.GetInstance().ShowConversation(CampaignProperties);
        }

        /// <summary>
        /// Asks the SDK for the count of the support's unread messages, which it answers through
        /// HandleHelpshiftEvent; nothing before Init.
        /// </summary>
        public void RequestNotificationCountUpdate()
        {
            if (!initialized)
            {
                return;
            }

            HelpshiftSdk.GetInstance().RequestUnreadMessageCount(true);
        }

        public void HandleHelpshiftEvent(string eventName, Dictionary<string, object> eventData)
        {
            if (eventName == HelpshiftEvent.RECEIVED_UNREAD_MESSAGE_COUNT && OnDidReceiveNewNotification != null)
            {
                OnDidReceiveNewNotification(Convert.ToInt32(eventData[HelpshiftEvent.DATA_MESSAGE_COUNT]));
            }
        }

        public void MarkMessageAsSeen(string messageId)
        {
        }

        public void MarkMessageAsRead(string messageId)
        {
            RequestNotificationCountUpdate();
        }

        public void RemoveMessage(string messageId)
        {
            inbox.RemoveAll(message => message.GetIdentifier() == messageId);
            RequestNotificationCountUpdate();
        }

        /// <summary>
        /// The inbox is cleared at the next Init, so the admin tool can reset it for a running
        /// game.
        /// </summary>
        public void DeleteCampaignMessagesOnInit()
        {
            PlayerPrefs.SetInt(DeleteCampaignMessagesKey, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The campaign messages of the inbox, in the order they came.
        /// </summary>
        public List<HelpshiftInboxMessage> GetAllInboxMessages()
        {
            return new List<HelpshiftInboxMessage>(inbox);
        }

        public virtual void Dispose()
        {
            OnDidReceiveNewNotification = null;
            initialized = false;
        }
    }
}
