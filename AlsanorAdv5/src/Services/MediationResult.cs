/*
 * Fixed set of outcomes for ad requests and playback, each carrying the string used for tracking;
 * only these static instances exist, so results are compared by reference.
 */
namespace Alsanor.Adv5.Services
{
  public class MediationResult
  {
    public string TrackingValue { get; private set; }

    /// <summary>
    /// Private so no code outside this class can add values; AdUnitProcess hands back these exact
    /// instances, including its timeout fallback.
    /// </summary>
    private MediationResult( string trackingValue )
    {
      TrackingValue = trackingValue;
    }

    public static readonly MediationResult SdkNotInitialisedYet = new MediationResult("sdk_not_initialised_yet");
    public static readonly MediationResult SdkInitialised = new MediationResult("sdk_initialised");
    public static readonly MediationResult RequestFilled = new MediationResult( "request_fill" );
    /// <summary>
    /// RequestAdUnitProcess returns this when no callback arrives in time.
    /// </summary>
    public static readonly MediationResult RequestTimedOut = new MediationResult( "request_timeout" );
    public static readonly MediationResult RequestNoInventory = new MediationResult( "request_no_inventory" );
    public static readonly MediationResult RequestFailed = new MediationResult( "request_failed" );
    public static readonly MediationResult VideoTimeout = new MediationResult( "video_timeout" );
    public static readonly MediationResult VideoExpired = new MediationResult( "video_expired" );
    public static readonly MediationResult VideoFailed = new MediationResult( "video_failed" );
    public static readonly MediationResult VideoEnd = new MediationResult( "video_end" );
    public static readonly MediationResult VideoEndWithoutRewardOrVideoCancelled = new MediationResult( "video_end_no_reward_or_cancelled" );
    public static readonly MediationResult UserCancelled = new MediationResult( "user_cancelled" );
  }
}
