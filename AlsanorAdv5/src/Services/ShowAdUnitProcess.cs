/*
 * Shows a rewarded video under a fixed 5 second timeout, ignoring the base default, and yields
 * VideoTimeout when it expires.
 */
namespace Alsanor.Adv5.Services
{
  public class ShowAdUnitProcess : AdUnitProcess
  {
    protected override string processName => "Show";

    protected override float timeOutInSeconds => 5f;

    public ShowAdUnitProcess( string id ) : base( id, MediationResult.VideoTimeout ) { }

    protected override void AdUnitCall()
    {
      MoPubAndroid.ShowRewardedVideo( id, null );
    }
  }
}
