/*
 * Applies the same defaults, a MinStars of 40 and a None flow state, to the iOS and Android
 * feedback states separately, each only when IsEmpty reports it empty, so one platform can be
 * reset while the other keeps its values.
 */
using Alsanor.Adv5.Feedback;

namespace Alsanor.Adv5.Services
{
    public class MigrateInitialFeedbackState : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            MigrateFeedbackState(gameState.UserState.FeedbackStateIOS);
            MigrateFeedbackState(gameState.UserState.FeedbackStateAndroid);
        }

        private static void MigrateFeedbackState(FeedbackState state)
        {
            if (state.IsEmpty())
            {
                state.MinStars = 40;
                state.FlowState = FeedbackFlowState.None;
            }
        }
    }
}
