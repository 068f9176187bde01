using Alsanor.Adv5.Feedback;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The rate-the-app flow of one store: the stars the player needs before being asked, and how
    /// far the flow has gone. A state never touched is empty and gets its start values by
    /// migration.
    /// </summary>
    public class FeedbackState
    {
        [JsonProperty("min_stars")]
        public int MinStars { get; set; }

        [JsonProperty("flow")]
        public FeedbackFlowState FlowState { get; set; }

        [JsonProperty("asked")]
        public int TimesAsked { get; set; }

        public bool IsEmpty()
        {
            return MinStars == 0 && FlowState == default(FeedbackFlowState) && TimesAsked == 0;
        }
    }
}
