/*
 * Builds a mailbox notification message whose texts are localized under keys made from the
 * lowercased state name, then fills the letter's greeting and years placeholders from the player
 * profile, meta state and scheduler. Init runs the base setup first, then SetRewards, then
 * SetLocalizedText. SetLocalizedText loads every text before it applies the letter and button
 * substitutions. Subclasses can change reward and letter handling through the two virtual hooks.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxNotificationMessage : MailboxAttachmentMessage
    {
        private Dictionary<string, Func<string>> replacements;

        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public MetaStateService MetaStateService { private get; set; }

        public override string Id => State.Id.ToLower();

        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);
            SetRewards();
            SetLocalizedText();
        }


        protected virtual void ReplaceLetterMessageText()
        {
            // Both replacement strings are computed before each Replace call, so the profile, meta
            // state and scheduler are read even when the letter has no placeholder. Replace swaps
            // every occurrence.
            LetterMessageText = LetterMessageText.Replace("[[greeting]]", GetGreetingReplacement());
            LetterMessageText = LetterMessageText.Replace("[[years]]", GetYearsReplacement());
        }

        private void SetLocalizedText()
        {
            var nameKey = State.Name.ToLower();

            EnvelopeTitleText = LocalisationService.GetText($"message.notification.{nameKey}.title");
            LetterSenderText = LocalisationService.GetText($"message.notification.{nameKey}.sender");
            EnvelopeAddressText = LocalisationService.GetText($"message.notification.{nameKey}.address");
            LetterMessageText = LocalisationService.GetText($"message.notification.{nameKey}.text");
            ConfirmButtonText = LocalisationService.GetText($"message.notification.{nameKey}.button");

            ReplaceLetterMessageText();
            ReplacePlaceholdersInConfirmButton();
        }


        private void ReplacePlaceholdersInConfirmButton()
        {
            // When both tokens are present, the whole localized button text is discarded and
            // replaced by the claim-reward text; the tokens are not filled in place. With only one
            // token, the text stays as localized.
            if (ConfirmButtonText.Contains("[[currency]]") && ConfirmButtonText.Contains("[[amount]]"))
            {
                ConfirmButtonText = GetClaimRewardText();
            }
        }

        private string GetGreetingReplacement()
        {
            // If JuneName equals APGName, the generic greeting is used; otherwise the named
            // greeting gets JuneName as its june_name parameter.
            return PlayerProfileStateService.State.JuneName == PlayerProfileStateService.State.APGName
                ? LocalisationService.GetText("message.default_player_greeting")
                : LocalisationService.GetText("message.named_player_greeting", "june_name",
                    PlayerProfileStateService.State.JuneName);
        }

        private string GetYearsReplacement()
        {
            // The config's day-range index starts at zero, so adding 1 turns index 0 into 1
            // (year_single) and index 2 into 3 (year_multi). Any result of 1 or less uses the
            // single key.
            var yearsSinceFirstLogin = Config.NotificationConfig.GetIndexOfDayRangeSinceFirstLogin(
                                           MetaStateService.CreatedTimestamp(),
                                           Scheduler.UtcNow) + 1;

            var singleOrMulti = yearsSinceFirstLogin <= 1 ? "year_single" : "year_multi";
            var key = $"message.yearlycelebration.{singleOrMulti}";
            return LocalisationService.GetText(key, "amount", yearsSinceFirstLogin);
        }

        protected virtual void SetRewards()
        {
            // A null reward leaves Rewards untouched; otherwise exactly one controller is
            // appended.
            if (Config.Reward == null) return;
            Rewards.Add(RewardControllerFactory.Create(Config.Reward));
        }
    }
}
