/*
 * Shows the daily login bonus truck in the isometric view only while the bonus service says a
 * truck is available.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class IsometryDailyLoginBonusTruckController : StaticItemViewController
    {
        [Inject]
        public DailyLoginBonusStateService DailyLoginBonusStateService { private get; set; }

        /// <summary>
        /// When no truck is available, the base setup is skipped and the view is hidden.
        /// </summary>
        protected override void Setup()
        {
            if (DailyLoginBonusStateService.IsTruckAvailable())
            {
                base.Setup();
            }
            else
            {
                View.gameObject.SetActive(false);
            }
        }
    }
}
