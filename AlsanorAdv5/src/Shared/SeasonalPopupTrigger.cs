using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Shared
{
    /// <summary>
    /// The base of the triggers that open the seasonal popup on its overview of the current
    /// season; each subclass decides when. The popup opens out of the island's seasonal button.
    /// </summary>
    public abstract class SeasonalPopupTrigger : IFeatureTrigger
    {
        [Inject] public SeasonalDownloader SeasonalDownloader { protected get; set; }
        [Inject] public SeasonalStateService SeasonalStateService { protected get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public SceneLoader SceneLoader { private get; set; }

        public abstract bool CanTrigger();

        public virtual void Trigger()
        {
            var islandUIController = SceneLoader.GetLoadedController<IslandUIController>();
            RectTransform origin = islandUIController != null ? islandUIController.SceneRoot.SeasonalButton.ButtonTransform : null;
            PopupLoader.Load<SeasonalPopupRoot, SeasonalPopupController>(true, controller => controller.InitWithOverview(origin))
                .StartAndCatch();
        }
    }
}
