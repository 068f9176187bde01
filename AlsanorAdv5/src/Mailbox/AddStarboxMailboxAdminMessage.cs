/*
 * Turns an admin mailbox state that names a star box type and an amount into one star box reward,
 * plus localised letter and button texts, and reports the same box type and amount for tracking.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
    public class AddStarboxMailboxAdminMessage : MailboxAdminMessage
    {
        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);
            // The reward id is the box type's name in lower case, the same string the tracking
            // "reward" parameter reports below.
            Rewards = CreateReward(RewardType.Starbox, State.BoxType.ToString().ToLower(), State.Amount);

            var icon = State.BoxType.ToTextMeshProIcon();
            // The letter colourises the amount, while the button gets the plain int overload of
            // GetTextWithItem.
            LetterMessageText  = GetTextWithItem("message.admin.{0}.text", icon.ToColourisedString(State.Amount), icon.ToFormattedString());
            ConfirmButtonText = GetTextWithItem("message.admin.{0}.button", State.Amount, icon.ToFormattedString());
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("id", Id);
            parameters.SafeAdd("reward", State.BoxType.ToString().ToLower());
            parameters.SafeAdd("amount", State.Amount);
            return parameters;
        }
    }
}
