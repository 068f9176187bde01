/*
 * Island notification button that, when clicked, starts the spot-the-difference scene using the
 * current scene id and tier from the state service.
 */
namespace Alsanor.Adv5.Island
{
    using Services;
    using Services.SpotTheDifference;
    using UnityEngine;
    using Alsanor.Adv5.IslandUI;

    // ReSharper disable once InconsistentNaming
    public class SpotTheDifferenceButtonViewController : NotificationIslandButtonController
    {
        [Inject] public SpotTheDifferenceStateService SpotTheDifferenceStateService { private get; set; }

        public override void Init(NotificationIslandButtonView view)
        {
            base.Init(view);
            Refresh();
        }

        /// <summary>
        /// Left empty, so the call from Init after base.Init changes nothing.
        /// </summary>
        public override void Refresh()
        {
        }

        protected override void OnButtonClicked()
        {
            var scene = SpotTheDifferenceStateService.GetCurrentSceneId();
            var tier = SpotTheDifferenceStateService.GetCurrentTier();

            // The command is injected before Execute so that its own dependencies are filled.
            InjectionService
               .Inject(new PlaySpotTheDifferenceSceneCommand(scene, tier))
               .Execute();
        }
    }
}
