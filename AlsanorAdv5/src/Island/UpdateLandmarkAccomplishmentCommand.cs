/*
 * Recomputes the landmark accomplishment as the sum of the levels of all unlocked landmark items
 * the player owns.
 */
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using System.Linq;

namespace Alsanor.Adv5.Island
{
    public class UpdateLandmarkAccomplishmentCommand : ICommand
    {
        public UpdateLandmarkAccomplishmentCommand()
        {}

        [Inject]
        public AccomplishmentsStateService AccomplishmentsStateService { private get; set; }
        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        public void Execute()
        {
            var totalLandmarksLevel = 0;
            IsoItemStateService.PlayerIsoItems
                .FindWithCategory(IsoItemCategory.Landmark)
                .Where(landmark => SceneStateService.IsIsoItemUnlocked(landmark.Config))
                .ForEach(landmark => totalLandmarksLevel += landmark.Level);

            // The total is set outright, not added, so repeated runs give the same value.
            AccomplishmentsStateService.SetLandmarkLevel(totalLandmarksLevel);
        }
    }
}
