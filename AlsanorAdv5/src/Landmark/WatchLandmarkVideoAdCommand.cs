using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.VideoAds;

namespace Alsanor.Adv5.Landmark
{
    /// <summary>
    /// A video ad for a landmark's cooldown, as WatchAviaryVideoAdCommand is for the aviary: a
    /// fully watched ad is saved as Watched until the next renovation step claims it.
    /// </summary>
    public class WatchLandmarkVideoAdCommand : WatchVideoAdCommand
    {
        private readonly IsoItemState isoItem;

        [Inject] public IGameStateService GameStateService { private get; set; }

        public WatchLandmarkVideoAdCommand(IsoItemState isoItem, string videoId) : base(videoId)
        {
            this.isoItem = isoItem;
        }

        protected override string GetAdUnitId()
        {
            return VideoAdsConstants.LandmarkAdUnitId;
        }

        protected override Dictionary<string, object> GetTrackingData()
        {
            return new Dictionary<string, object>
            {
                {"currentviewcap", 0},
                {"dailyviewcap", 1},
                {"orgn", "landmark"}
            };
        }

        protected override void HandleResult(VideoAdResult result)
        {
            if (result == VideoAdResult.Success)
            {
                GameStateService.Save(() => { isoItem.VideoAdState = LandmarkVideoAdState.Watched; });
            }
        }
    }
}
