namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Names shared with the Helpshift support dashboard.
    /// </summary>
    public static class HelpshiftConstants
    {
        /// <summary>
        /// The single FAQs the game can open directly. None is published for this build, so the
        /// list is empty and DisplaySingleFAQ has nothing to open.
        /// </summary>
        public enum Question
        {
        }
    }
}
