/*
 * Fills a row's avatar slots from a list of recipient ids. Every slot is hidden first. Each id is
 * then resolved to the player or a social friend and shown in the next free slot, and a +N counter
 * covers the ids that got no slot.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkRecipientsController
    {
        [Inject] public InjectionService InjectionService {private get; set;}
        [Inject] public SocialFriendsService SocialFriendsService {private get; set;}
        
        private readonly DrinkRecipientsView view;
        
        public DrinkRecipientsController(DrinkRecipientsView view)
        {
            this.view = view;
        }
        
        public void Init(List<string> recipients)
        {
            DisableAvatars();

            var avatarIndex = 0;
            var recipientIndex = 0;
            // Stops when either the ids or the slots run out; ids that resolve to no user are
            // skipped without using a slot.
            while (recipientIndex < recipients.Count && avatarIndex < view.ProfileAvatars.Length)
            {
                var sender = GetSocialUserOrPlayer(recipients[recipientIndex]);
                if (sender == null)
                {
                    recipientIndex++;
                    continue;
                }

                var avatarView = view.ProfileAvatars[avatarIndex];
                avatarView.gameObject.SetActive(true);
                
                var avatarController = InjectionService.Inject(new PlayerProfileAvatarViewController());
                avatarController.Init(avatarView, sender);

                avatarIndex++;
                recipientIndex++;
            }

            // Counts every id that did not fill a slot, including ones skipped as unresolved; 5
            // ids, 3 slots and all resolved gives +2. The text is set even when the counter is
            // hidden.
            var additionalUsersCount = recipients.Count - avatarIndex;
            view.AdditionalCounter.gameObject.SetActive(additionalUsersCount > 0);
            view.AdditionalCounter.text = $"+{additionalUsersCount}";
        }
        
        private ISocialUser GetSocialUserOrPlayer(string sbsId)
        {
            var me = SocialFriendsService.GetMeUser();
            // The player's own id is checked first, so the player is returned directly instead of
            // being looked up among friends.
            return sbsId == me.GetSbsUserId() ? me : SocialFriendsService.GetUserBySbsUserId(sbsId);
        }
        
        private void DisableAvatars()
        {
            foreach (var avatar in view.ProfileAvatars)
            {
                avatar.gameObject.SetActive(false);
            }
        }
    }
}
