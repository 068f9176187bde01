/*
 * Shows a challenge reward in fullscreen: it keeps the generic texts, then replaces the claim
 * button text with a challenge key.
 */
namespace Alsanor.Adv5.FullscreenReward
{
    public class ChallengesFullscreenRewardController : GenericFullscreenRewardController
    {
        protected override void SetLocalisation()
        {
            base.SetLocalisation();
            view.FullscreenRewardButtonText.text = LocalisationService.GetText("challenges.reward.claim_button");
        }
    }
}
