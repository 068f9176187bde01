/*
 * Specializes the Helpshift service for iOS by adding the value of IOSAdId.adId under the ad_id
 * key to the campaign properties that the base class builds.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services {
    public class iOSHelpshiftService : HelpshiftService {
        public iOSHelpshiftService() {
        }

        protected override void InitHelpshift() {
            base.InitHelpshift();
        }

        protected override Dictionary<string, object> CreateCampaignProperties() {
            var campaignProperties = base.CreateCampaignProperties();
            campaignProperties.SafeAdd(key: "ad_id", value: IOSAdId.adId);
            return campaignProperties;
        }
    }
}
