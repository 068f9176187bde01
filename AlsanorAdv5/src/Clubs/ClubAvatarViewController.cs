/*
 * Fills a club avatar view with the colour, logo, frame and frame mask fetched asynchronously for
 * a club avatar id. Each Init disposes the previous download before starting a new one, so a view
 * reused for another club shows only the last requested avatar.
 */
using Adv5.Alsanor.Clubs;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubAvatarViewController
    {
        [Inject]
        public ClubDetailsService ClubDetailsService { private get; set; }

        private readonly ClubAvatarView view;
        private readonly Log Log = Log.Logger<ClubAvatarViewController>();

        public ClubAvatarViewController(ClubAvatarView view)
        {
            this.view = view;
        }

        private Future<object> downloadLogoFuture;

        public void Init(ClubAvatarId avatarId)
        {
            downloadLogoFuture.SafeDispose();

            downloadLogoFuture = ClubDetailsService.GetAvatarAssetsAsync(avatarId)
                .ContinueWith(avatar =>
                {
                    // The download can finish after the view's GameObject is destroyed; Unity's
                    // overloaded null check skips the update then.
                    if (view != null)
                    {
                        view.ColoredBackground.color = avatar.Color;
                        PlayerProfileAvatarUtil.SetAvatarImage(view.Logo, avatar.Logo);
                        PlayerProfileAvatarUtil.SetAvatarImage(view.Frame, avatar.Frame);
                        PlayerProfileAvatarUtil.SetAvatarImage(view.FrameMask, avatar.FrameMask);
                    }
                })
               .Catch(e => { Log.Warn($"unable to load club logo {avatarId}\n{e.Message}");})
               .Start(GameObjectCancelation.CreateCancelationToken(view));
        }
    }
}
