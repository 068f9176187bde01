/*
 * Facebook app event name for tutorial completion, exposed as FunnelCompleted.
 */
namespace Alsanor.Adv5.Services
{
    public static class FacebookEventConstants
    {
        public static readonly string FunnelCompleted = "fb_mobile_tutorial_completion";
    }
}
