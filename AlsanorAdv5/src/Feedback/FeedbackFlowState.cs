/*
 * Steps of the feedback flow, read from and written to JSON through EnumConverter; None is 0 and
 * ThankYou is 5.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Feedback
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    [JsonConverter(typeof(EnumConverter<FeedbackFlowState>))]
    public enum FeedbackFlowState   // Network-Json: [Core]
    {
        None,
        EnjoyPlaying,
        SimpleThankYou,
        Rating,
        HelpshiftFeedback,
        ThankYou
    }
}
