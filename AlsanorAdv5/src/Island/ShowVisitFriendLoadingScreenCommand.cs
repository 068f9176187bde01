/*
 * Shows the loading screen for visiting a friend or returning home, as an asynchronous command.
 * Execute blurs the isometry camera and looks up the visited friend's name. It then returns the
 * loading display routine, which finishes by placing the blur just below the loading canvas.
 */
using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Loading;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class ShowVisitFriendLoadingScreenCommand : ICommandAsync
    {
        private readonly bool goingHome;

        public ShowVisitFriendLoadingScreenCommand(bool goingHome = false)
        {
            this.goingHome = goingHome;
        }

        [Inject]
        public LoadingController LoadingController { private get; set; }
        [Inject]
        public BlurController BlurController { private get; set; }
        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        public IEnumerator Execute()
        {
            // An active blur is left as is, so repeated calls don't stack a second blur.
            if (!BlurController.IsActive())
            {
                BlurController.Blur(BlurCamera.Isometry);
            }

            var user = SocialFriendsService.GetUserBySbsUserId(VisitFriendsStateService.FriendSbsId);

            // A friend that can't be found yields an empty name instead of a null.
            return LoadingController.DisplayVisitFriendLoading(goingHome, user == null ? string.Empty : user.GetName())
                .ContinueWith(controller =>
                {
                    // Puts the blur one below the loading canvas, e.g. canvas order 10 puts the
                    // blur at 9.
                    BlurController.SetSortingOrder(controller.SceneRoot.Canvas.sortingOrder - 1);
                });
        }
    }
}
