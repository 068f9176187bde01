using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.VideoAds
{
    /// <summary>
    /// Loads the rewarded videos the island may offer ahead of time, so they show without a wait:
    /// the energy discount's and the landmarks' always, the challenges' once when a task can be
    /// finished or skipped with a video. Nothing is loaded where ads are not supported.
    /// </summary>
    public class PreloadVideoAdsCommand : ICommand
    {
        [Inject]
        public IVideoAdsService VideoAdsService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        public void Execute()
        {
            if (!VideoAdsService.IsSupported())
            {
                return;
            }

            Preload(VideoAdsConstants.EnergyDiscountAdUnitId);
            Preload(VideoAdsConstants.LandmarkAdUnitId);
            if (InjectionService.Inject(new ShouldPreloadVideoAdsForChallengesCommand()).Execute())
            {
                Preload(VideoAdsConstants.ChallengesAdUnitId);
            }
        }

        private void Preload(string adUnitId)
        {
            VideoAdsService.Preload(adUnitId).StartAndCatch();
        }
    }
}
