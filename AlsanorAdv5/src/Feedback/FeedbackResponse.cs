/*
 * Answers a player can give at a feedback step, including back-button and tap-out dismissals.
 */
namespace Alsanor.Adv5.Feedback
{
#pragma warning disable SA1503, SA1500, SA1512, SA1502
    public enum FeedbackResponse
    {
        Yes,
        No,
        Maybe,
        BackButton,
        TapOut
    }
}
