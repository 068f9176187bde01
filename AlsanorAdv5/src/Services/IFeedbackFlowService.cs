/*
 * Feedback flow entry: an enabled check, plus Evaluate on a flow step and the player's response.
 */
using Alsanor.Adv5.Feedback;

namespace Alsanor.Adv5.Services
{
    public interface IFeedbackFlowService
    {
        bool IsFeedbackEnabled();

        void Evaluate(FeedbackFlowState state, FeedbackResponse response);
    }
}
