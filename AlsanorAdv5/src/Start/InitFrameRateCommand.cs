/*
 * Command that sets Unity's target frame rate to the HD or SD feature switch value, chosen by the
 * client asset resolution. It also records the chosen rate as a breadcrumb.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitFrameRateCommand : ICommand
    {
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }
        [Inject] public FeatureSwitchesConfigService FeatureSwitchesConfigService { private get; set; }
        [Inject] public ClientConfigService ClientConfigService { private get; set; }

        public void Execute()
        {
            // The match is exact and case-sensitive: "hd" picks the HD rate, while "HD", "sd" or
            // null all fall through to the SD rate.
            var frameRate = ClientConfigService.GetClientAssetResolution() == "hd"
                ? FeatureSwitchesConfigService.TargetFrameRateHd()
                : FeatureSwitchesConfigService.TargetFrameRateSd();

            ErrorAnalyticsService.AddBreadcrumb("set fps to: " + frameRate);
            Application.targetFrameRate = frameRate;
        }
    }
}
