/*
 * Tracked steps of the feedback funnel, from the enjoy popup to the feedback form.
 */
namespace Alsanor.Adv5.Services
{
    public enum FeedbackFunnelTrackingStep
    {
        PopupEnjoy,
        JuneLovesYou,
        RateGame,
        Submit,
        MaybeLater,
        ThankYou,
        WeAreSorry,
        FeedbackForm
    }
}
