/*
 * String keys passed as event names, one per tracked event: funnel completion, purchase, third
 * purchase, purchase popup opened, Facebook login and watched video ad.
 */
namespace Alsanor.Adv5.Services
{
    public static class AdjustEventConstants
    {
        public static readonly string FunnelCompleted = "ADJUST_EVENT_TOKEN_FUNNEL_COMPLETED";
        public static readonly string Purchase = "ADJUST_EVENT_TOKEN_PURCHASE";
        public static readonly string ThirdPurchase = "ADJUST_EVENT_TOKEN_THIRD_PURCHASE";
        public static readonly string PurchasePopupOpened = "ADJUST_EVENT_TOKEN_PURCHASE_POPUP_OPENED";
        public static readonly string FacebookLoginSuccess = "ADJUST_EVENT_TOKEN_FACEBOOK_LOGIN_SUCCESS";
        public static readonly string WatchVideoAd = "ADJUST_EVENT_TOKEN_WATCH_VIDEO_AD";
    }
}
