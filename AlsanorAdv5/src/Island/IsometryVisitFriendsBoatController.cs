using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The visit-friends boat at the island's pier: a static item whose flag shows while the shrub
    /// shop has shrubs to gift (taps go through SelectStaticIsoItemCommand like the other static
    /// items).
    /// </summary>
    public class IsometryVisitFriendsBoatController : StaticItemViewController
    {
        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        public void Init(IsometryVisitFriendsBoatView view, IsoItemState isoItem)
        {
            base.Init(view, isoItem);
            if (view.Flag != null)
            {
                view.Flag.enabled = VisitFriendsStateService.HasAvailableShrubs();
            }
        }
    }
}
