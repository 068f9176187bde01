namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The config that the web landing page hosting the WebGL build hands to the game. Off the
    /// web there is no landing page, so every field keeps its default (empty, video off).
    /// </summary>
    public static class LandingPageUtil
    {
        public static LandingPageConfig LandingPageConfig()
        {
            return new LandingPageConfig();
        }
    }
}
