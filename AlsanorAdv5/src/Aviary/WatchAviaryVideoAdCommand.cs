/*
 * Adapts the generic video ad command to the aviary landmark by using the landmark ad unit and
 * fixed tracking data. Only a successful ad changes state: it saves the Watched ad state, which
 * HatchingIncreaseProgressCommand later turns into an extra shift and marks Claimed. Other results
 * leave the state unchanged.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.VideoAds;

namespace Alsanor.Adv5.Aviary
{
    public class WatchAviaryVideoAdCommand : WatchVideoAdCommand
    {
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public AviaryStateService AviaryStateService { private get; set; }
        
        public WatchAviaryVideoAdCommand(string videoId) : base(videoId)
        {
            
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
                GameStateService.Save(() => { AviaryStateService.SetVideoAdState(LandmarkVideoAdState.Watched); });
            }
        }
        
    }
}
