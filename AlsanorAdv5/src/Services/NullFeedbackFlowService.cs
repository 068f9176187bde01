/*
 * Implements IFeedbackFlowService with no behaviour: feedback is always reported as disabled, and
 * Evaluate ignores its state and response.
 */
using Alsanor.Adv5.Feedback;

namespace Alsanor.Adv5.Services
{
    public class NullFeedbackFlowService : IFeedbackFlowService
    {
        public NullFeedbackFlowService()
        {
        }

        public bool IsFeedbackEnabled()
        {
            return false;
        }

        public void Evaluate(FeedbackFlowState state, FeedbackResponse response)
        {
        }
    }
}
