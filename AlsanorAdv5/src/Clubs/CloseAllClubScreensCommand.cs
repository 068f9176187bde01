/*
 * Closes the club popups at the top of the popup stack, working downward: first the club profile
 * and club creation screens, then the club browser. Each screen is closed only when its controller
 * type is the current top popup. The top type comes from the popup loader, and the close goes
 * through the scene loader's loaded controller.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Clubs
{
    internal class CloseAllClubScreensCommand : ICommand
    {
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public SceneLoader SceneLoader { private get; set; }

        public void Execute()
        {
            CloseOtherPopups();
            CloseMainPopup();
        }

        /// <summary>
        /// The top type is re-read before every check, so closing one screen lets the next check
        /// see what lies beneath it. The order of the checks therefore decides which stacked
        /// screens close, and a screen listed before the one revealed is not checked again.
        /// </summary>
        private void CloseOtherPopups()
        {
            if (PopupLoader.GetTopControllerType() == typeof(ClubProfileController))
            {
                SceneLoader.GetLoadedController<ClubProfileController>().Close();
            }

            if(PopupLoader.GetTopControllerType() == typeof(ClubCreationInfoController))
            {
                SceneLoader.GetLoadedController<ClubCreationInfoController>().Close();
            }

            if (PopupLoader.GetTopControllerType() == typeof(ClubCreationEssentialsController))
            {
                SceneLoader.GetLoadedController<ClubCreationEssentialsController>().Close();
            }

            if (PopupLoader.GetTopControllerType() == typeof(ClubCreationAvatarController))
            {
                SceneLoader.GetLoadedController<ClubCreationAvatarController>().Close();
            }

            if (PopupLoader.GetTopControllerType() == typeof(ClubCreationDetailsController))
            {
                SceneLoader.GetLoadedController<ClubCreationDetailsController>().Close();
            }
            if (PopupLoader.GetTopControllerType() == typeof(ClubCreationConfirmationController))
            {
                SceneLoader.GetLoadedController<ClubCreationConfirmationController>().Close();
            }
        }

        /// <summary>
        /// Runs after CloseOtherPopups, so the browser closes only if the screens above it are
        /// gone.
        /// </summary>
        private void CloseMainPopup()
        {
            if (PopupLoader.GetTopControllerType() == typeof(ClubBrowserController))
            {
                SceneLoader.GetLoadedController<ClubBrowserController>().Close();
            }
        }
    }
}
