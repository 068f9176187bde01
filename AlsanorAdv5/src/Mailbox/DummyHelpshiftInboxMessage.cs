/*
 * A fixed-content Helpshift inbox message for feeding a fake campaign message through the mailbox
 * without real inbox data. The getters that MailboxCampaignMessage and the factory read return
 * canned values. The colour getters, goal completion and action execution throw
 * NotSupportedException.
 */
using System;
using Helpshift;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
    public class DummyHelpshiftInboxMessage : HelpshiftInboxMessage
    {
        /// <summary>
        /// The id only changes the title, so several dummies can be told apart.
        /// </summary>
        private readonly int id;

        public DummyHelpshiftInboxMessage(int id)
        {
            this.id = id;
        }

        public string GetIdentifier()
        {
            // Every instance returns the same identifier, including the trailing space.
            return "some identifier ";
        }

        public string GetCoverImageFilePath()
        {
            return "some file path";
        }

        public string GetIconImageFilePath()
        {
            return "some file path";
        }

        public string GetTitle()
        {
            return "some title #" + id;
        }

        public string GetTitleColor()
        {
            throw new NotSupportedException();
        }

        public string GetBody()
        {
            return "some body";
        }

        public string GetBodyColor()
        {
            throw new NotSupportedException();
        }

        public string GetBackgroundColor()
        {
            throw new NotSupportedException();
        }

        public double GetCreatedAt()
        {
            // Computed at call time, so repeated calls return different values.
            return DateTime.Now.ToUnixTimestamp();
        }

        public double GetExpiryTimeStamp()
        {
            // Expiry is three days after the moment of the call, so it always lies ahead of the
            // creation time.
            return DateTime.Now.Add(TimeSpan.FromDays(3)).ToUnixTimestamp();
        }

        public bool HasExpiryTimestamp()
        {
            return true;
        }

        public bool GetReadStatus()
        {
            return false;
        }

        public bool GetSeenStatus()
        {
            return false;
        }

        public int GetCountOfActions()
        {
            // With one action, MailboxCampaignMessage.GetOptionalButtonText never reads a second
            // title and falls back to its localised cancel text.
            return 1;
        }

        public string GetActionTitle(int index)
        {
            return "Button 1";
        }

        public string GetActionTitleColor(int index)
        {
            throw new NotSupportedException();
        }

        public bool IsActionGoalCompletion(int index)
        {
            throw new NotSupportedException();
        }

        public void ExecuteAction(int index, object activity)
        {
            throw new NotSupportedException();
        }

        public HelpshiftInboxMessageActionType GetActionType(int index)
        {
            return HelpshiftInboxMessageActionType.OPEN_DEEP_LINK;
        }

        public string GetActionData(int index)
        {
            // Contains the [sbs_id_value] placeholder, which
            // MailboxCampaignMessage.AddUrlParameters replaces with the escaped user id when the
            // link counts as external.
            return "https://game.example/page/[sbs_id_value]";
        }
    }
}
